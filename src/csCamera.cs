using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Shakes the camera by jittering the displacement of the csAttachToTransform it follows.
/// </summary>
public class csCamera : csComponent
{
    /// <summary>
    /// The initial attach position.
    /// </summary>
    private Vector3 _initialAttachPosition = Vector3.zero;
    
    /// <summary>
    /// The initial attach displacement.
    /// </summary>
    private Vector3 _initialAttachDisplacement = Vector3.zero;
    
    /// <summary>
    /// The _attach.
    /// </summary>
    public csAttachToTransform _attach;
    
    /// <summary>
    /// If set to <c>true</c> _auto _shake.
    /// </summary>
    public bool _autoShake;
    
    /// <summary>
    /// If <c>true</c> _unlimited shakes.
    /// </summary>
    public bool _unlimitedShakes;
    
    /// <summary>
    /// The _shake _iterations.
    /// </summary>
    public int _shakeIterations = 10;
    
    /// <summary>
    /// The _shake _intensity.
    /// </summary>
    public float _shakeIntensity = 0.1f;
    
    /// <summary>
    /// The _shake _delay.
    /// </summary>
    public float _shakeDelay = 0.05f;
    
    /// <summary>
    /// The _shake coroutine.
    /// </summary>
    private Coroutine _shakeCoroutine;
    
    /// <summary>
    /// The _is shaking.
    /// </summary>
    private bool _isShaking;
    
    /// <summary>
    /// The _vignette and _chromatic aberration.
    /// </summary>
    public VignetteAndChromaticAberration _vignetteAndChromaticAberration;
    
    private csApplication _application;
    
    /// <summary>
    /// Gets the _application.
    /// </summary>
    /// <value>The _application._application.</value>
    private csApplication _Application
    {
        get
        {
            return this._application ?? (this._application = csClassFetcher<csApplication>.GetInstance());
        }
    }
    
    /// <summary>
    /// Executed before the first frame.
    /// </summary>
    protected void Awake()
    {
        // Saves the resting displacement before OnEnable can start a shake; each shake returns to
        // it when it ends.
        if(this._attach && this._attach.transform)
        {
            this._initialAttachPosition = this._attach.transform.position;
        }
        
        if(this._attach)
        {
            this._initialAttachDisplacement = this._attach._displacement;   
        }
    }
    
    /// <summary>
    /// Starts the _shake.
    /// </summary>
    public void StartShake()
    {
        // The coroutine runs on csApplication, so it must be stopped through that object. Shaking
        // also continues after this component is disabled.
        if(this._shakeCoroutine != null && this._Application)
        {
            this._Application.StopCoroutine(this._shakeCoroutine);
        }
        
        this._isShaking = true;
        this._shakeCoroutine = this._Application ? this._Application.StartCoroutine(this.ShakeHelper()) : null;
    }
    
    /// <summary>
    /// Stops the _shake.
    /// </summary>
    public void StopShake()
    {
        this._isShaking = false;
    }
    
    /// <summary>
    /// Shakes the helper.
    /// </summary>
    /// <returns>The helper.</returns>
    private IEnumerator ShakeHelper()
    {
        // With the defaults, 10 steps of 0.05 s shake for about half a second; _unlimitedShakes
        // runs until StopShake.
        for(int _i = 0; _i < this._shakeIterations || this._unlimitedShakes; _i++)
        {
            // The offset has a fixed length equal to the intensity, in a random x/y direction,
            // e.g. 0.1 units.
            this._attach._displacement = this._initialAttachDisplacement 
                + this._shakeIntensity * (Random.Range(-1f, 1f) * Vector3.right + Random.Range(-1f, 1f) * Vector3.up).normalized;
        
            // Scaled wait, so the shake freezes while the time scale is 0.
            yield return new WaitForSeconds(this._shakeDelay);
            
            // StopShake takes effect only after the current delay ends.
            if(this._isShaking)
            {
                continue;
            }
            
            else
            {
                break;
            }
        }
        
        this._attach._displacement = this._initialAttachDisplacement;
    }
    
    /// <summary>
    /// Sets the _shake _intensity.
    /// </summary>
    /// <param name="_value">_value.</param>
    public void SetShakeIntensity(float _value)
    {
        this._shakeIntensity = _value;
    }
    
    /// <summary>
    /// Gets the _shake _intensity.
    /// </summary>
    /// <returns>The _shake _intensity.</returns>
    public float GetShakeIntensity()
    {
        return this._shakeIntensity;
    }
    
    /// <summary>
    /// Sets the chromatic aberration.
    /// </summary>
    /// <param name="_value">The _value.</param>
    public void SetChromaticAberration(float _value)
    {
        if(this._vignetteAndChromaticAberration)
        {
            this._vignetteAndChromaticAberration.chromaticAberration = _value;
        }
    }
    
    /// <summary>
    /// Gets the chromatic aberration.
    /// </summary>
    /// <returns>The chromatic aberration.</returns>
    public float GetChromaticAberration()
    {
        return this._vignetteAndChromaticAberration != null ? this._vignetteAndChromaticAberration.chromaticAberration : 0f;
    }
    
    /// <summary>
    /// Executed before the first frame.
    /// </summary>
    protected void OnEnable()
    {
        // Awake runs before OnEnable, so a first shake here already returns to the real displacement.
        if(this._autoShake)
        {
            this.StartShake();
        }
    }
    
    /// <summary>
    /// Executed after the last frame.
    /// </summary>
    protected void OnDisable()
    {
        if(this._autoShake)
        {
            this.StopShake();
        }
    }
}
