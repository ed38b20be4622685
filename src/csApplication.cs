using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Global app state: pause through time scale, scene loading behind a curtain, optional frame-rate
/// readout and saved-data reset.
/// </summary>
public class csApplication : csComponent
{
    /// <summary>
    /// If <c>true</c> _erase player prefs on awake.
    /// </summary>
    public bool _erasePlayerPrefsOnAwake;
    
    /// <summary>
    /// If <c>true</c> _frame rate per second is displayed.
    /// </summary>
    public bool _fpsDisplay;
    
    /// <summary>
    /// The _paused.
    /// </summary>
    private bool _paused;
    
    /// <summary>
    /// The _cached _time _scale.
    /// </summary>
    private float _cachedTimeScale = 1f;
    
    /// <summary>
    /// The _fps _delta _time.
    /// </summary>
    private float _fpsDeltaTime;
    
    /// <summary>
    /// The _time _scale _change _delta.
    /// </summary>
    private float _timeScaleChangeDelta = 0.1f;
    
    private csGUI _gui;
    
    /// <summary>
    /// Gets the index of the _screenshot.
    /// </summary>
    /// <value>The index of the _screenshot.</value>
    private int _screenshotIndex
    {
        // Each read increments and saves the counter, so the first read returns 1 and no two reads
        // return the same index.
        get
        {
            int _index = PlayerPrefs.GetInt("_scrind", 0);
            
            PlayerPrefs.SetInt("_scrind", ++_index);
            PlayerPrefs.Save();
            
            return _index;
        }
    }
    
    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        
        // Done in Awake so stored data is gone before any Start in the scene reads it.
        if(this._erasePlayerPrefsOnAwake)
        {
            this.EraseData();
        }
    }
    
    /// <summary>
    /// Executed before the first frame.
    /// </summary>
    protected void Start()
    {
        this._gui = csClassFetcher<csGUI>.GetInstance();
        
        if(this._gui)
        {
            this._gui.Curtain(false);
        }
    }
    
    /// <summary>
    /// Quit this instance.
    /// </summary>
    public void Quit()
    {
        Application.Quit();
        
        // Application.Quit is ignored in the editor, so this log is the only sign there.
        Debug.Log("" + Time.time + ": Quit the application");
    }
    
    /// <summary>
    /// Pause this instance.
    /// </summary>
    public void Pause()
    {
        // Only a nonzero scale is cached, so calling Pause twice does not overwrite the scale to
        // restore with 0.
        this._cachedTimeScale = !Mathf.Approximately(Time.timeScale, 0f) ? Time.timeScale : this._cachedTimeScale;
        
        Time.timeScale = 0f;
        this._paused = true;
    }
    
    /// <summary>
    /// Unpause this instance.
    /// </summary>
    public void Unpause()
    {
        // Restores the cached scale directly; Update takes over once _paused is false.
        Time.timeScale = this._cachedTimeScale;
        this._paused = false;
    }
    
    /// <summary>
    /// Gets the _cached _time _scale.
    /// </summary>
    /// <returns>The _cached _time _scale.</returns>
    public float GetCachedTimeScale()
    {
        return this._cachedTimeScale;
    }
    
    /// <summary>
    /// Determines whether this instance is paused.
    /// </summary>
    /// <returns><c>true</c> if this instance is paused; otherwise, <c>false</c>.</returns>
    public bool IsPaused()
    {
        return this._paused;
    }
    
    /// <summary>
    /// Sets the _cached _time _scale.
    /// </summary>
    /// <param name="_cachedTimeScale">_cached _time _scale.</param>
    public void SetCachedTimeScale(float _cachedTimeScale)
    {
        this._cachedTimeScale = _cachedTimeScale;
    }
    
    /// <summary>
    /// Function is called when the application is to quit.
    /// </summary>
    protected void OnApplicationQuit()
    {        
    }
    
    /// <summary>
    /// Loads the _level.
    /// </summary>
    /// <param name="_name">_name.</param>
    public void LoadLevel(string _name)
    {
        StartCoroutine(this.LoadLevelHelper(_name));
    }
    
    /// <summary>
    /// Loads the _level helper.
    /// </summary>
    /// <returns>The _level helper.</returns>
    /// <param name="_name">_name.</param>
    private IEnumerator LoadLevelHelper(string _name)
    {
        if(this._gui)
        {
            this._gui.Curtain(true);
        }
        
        // Real time is used because the time scale may be 0 while paused. The scene loads only
        // after the curtain has closed.
        yield return StartCoroutine(WaitForRealSeconds(csGUI.GetCurtainTransitionTime()));
        
        SceneManager.LoadSceneAsync(_name);
    }
    
    /// <summary>
    /// Waits for real seconds.
    /// </summary>
    /// <returns>The for real seconds.</returns>
    /// <param name="_time">_time.</param>
    public static IEnumerator WaitForRealSeconds(float _time)
    {
        float _start = Time.realtimeSinceStartup;
        
        // Counts unscaled time, so it finishes even when Time.timeScale is 0.
        while(Time.realtimeSinceStartup < _start + _time)
        {
            yield return null;
        }
    }
    
    /// <summary>
    /// Activate the specified _gameObject.
    /// </summary>
    /// <param name="_gameObject">_game Object.</param>
    public void Activate(GameObject _gameObject)
    {
        if(_gameObject)
        {
            _gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Deactivate the specified _gameObject.
    /// </summary>
    /// <param name="_gameObject">_game Object.</param>
    public void Deactivate(GameObject _gameObject)
    {
        if(_gameObject)
        {
            _gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Sets the active after.
    /// </summary>
    /// <param name="_gameObject">_game Object.</param>
    /// <param name="_active">_active.</param>
    /// <param name="_time">_time.</param>
    public void SetActiveAfter(GameObject _gameObject, bool _active, float _time)
    {
        StartCoroutine(this.SetActiveAfterHelper(_gameObject, _active, _time));
    }
    
    /// <summary>
    /// Sets the active after helper.
    /// </summary>
    /// <returns>The active after helper.</returns>
    /// <param name="_gameObject">_game Object.</param>
    /// <param name="_active">_active.</param>
    /// <param name="_time">_time.</param>
    public IEnumerator SetActiveAfterHelper(GameObject _gameObject, bool _active, float _time)
    {
        // Scaled wait: while the time scale is 0 this does not finish until unpaused.
        yield return new WaitForSeconds(_time);
        
        if(_gameObject)
        {
            _gameObject.SetActive(_active);
        }
    }
    
    /// <summary>
    /// Opens the UR.
    /// </summary>
    /// <param name="_url">_url.</param>
    public void OpenURL(string _url)
    {
        Application.OpenURL(_url);
    }
    
    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    protected void Update()
    {
        if(!this._paused)
        {
            // Each frame the time scale moves 10% of the remaining gap toward the cached value,
            // e.g. 0.5 toward 1 gives 0.55, then 0.595. Any scale set elsewhere drifts back.
            Time.timeScale = Mathf.Lerp(Time.timeScale, this._cachedTimeScale, this._timeScaleChangeDelta);
        }
        
        if(this._fpsDisplay)
        {
            // Exponential moving average of real frame time with weight 0.1; a steady 0.016 s frame
            // settles near 62.5 fps, whatever the time scale.
            this._fpsDeltaTime += ((Time.unscaledDeltaTime - this._fpsDeltaTime) * 0.1f);

            if(this._gui)
            {
                this._gui.SetFrameratePerSecond(1f / this._fpsDeltaTime);
            }
        }
    }
    
    /// <summary>
    /// Erases the data.
    /// </summary>
    public void EraseData()
    {
        // Removes every saved key, including settings, quiz results and the screenshot counter.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }
}
