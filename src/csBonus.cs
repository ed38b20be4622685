using UnityEngine;

/// <summary>
/// Pickup shown at a random spot in the upper half of the screen and collected when the spell
/// finger touches it.
/// </summary>
public abstract class csBonus : csComponent
{
    public string _name = string.Empty;
    
    /// <summary>
    /// The _graphics.
    /// </summary>
    public RectTransform _graphics;
    
    protected csBonuses _bonuses;
    
    /// <summary>
    /// Gets the _bonuses.
    /// </summary>
    /// <value>The _bonuses._bonuses.</value>
    protected csBonuses _Bonuses
    {
        get
        {
            return this._bonuses ?? (this._bonuses = csClassFetcher<csBonuses>.GetInstance());
        }
    }
    
    protected csGUI _gui;
    
    /// <summary>
    /// Gets the _gui.
    /// </summary>
    /// <value>The _gui._gui.</value>
    protected csGUI _GUI
    {
        get
        {
            return this._gui ?? (this._gui = csClassFetcher<csGUI>.GetInstance());
        }
    }
    
    protected csActivitySpell _activitySpell;
    
    /// <summary>
    /// Gets the _activity spell.
    /// </summary>
    /// <value>The _activity spell.</value>
    protected csActivitySpell _ActivitySpell
    {
        get
        {
            return this._activitySpell ?? (this._activitySpell = this._GUI ? this._GUI.GetActivityByName("activitySpell") as csActivitySpell : null);
        }
    }
    
    private csAttachToTransform _finger;
    
    /// <summary>
    /// Gets the _finger.
    /// </summary>
    /// <value>The _finger.</value>
    private csAttachToTransform _Finger
    {
        get
        {
            // Cached after first lookup; the finger comes from the activity registered as
            // "activitySpell".
            return this._finger ?? (this._finger = this._ActivitySpell ? this._ActivitySpell._finger : null);
        }
    }
    
    private RectTransform _rectFinger;
    
    /// <summary>
    /// Gets the _rect _finger.
    /// </summary>
    /// <value>The _rect _finger.</value>
    private RectTransform _RectFinger
    {
        get
        {
            return this._rectFinger ?? (this._rectFinger = this._Finger ? this._Finger.GetComponent<RectTransform>() : null);
        }
    }
    
    /// <summary>
    /// Gets the minimum _distance to _finger _to _interact.
    /// </summary>
    /// <value>The minimum _distance to _finger _to _interact.</value>
    private float _minDistanceToFingerToInteract
    {
        get
        {
            // Touch distance is half the summed widths times the GUI's x scale; widths 100 and 60
            // at scale 0.5 give 40. It is 0 when the GUI is missing.
            return this._RectFinger && this._graphics && this._GUI ? 
                (this._RectFinger.rect.width + this._graphics.rect.width) / 2f * this._GUI.transform.localScale.x : 0f;
        }
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="csBonus"/> has _interacted.
    /// </summary>
    /// <value><c>true</c> if _interacted; otherwise, <c>false</c>.</value>
    private bool _interacted;
    
    /// <summary>
    /// Activate this instance.
    /// </summary>
    public void Activate()
    {
        // Cleared so a reused bonus does not stop an effect it has not started.
        this._interacted = false;
        
        if(this._graphics)
        {
            this._graphics.position = this.GetRandomPointOnScreen();
            this._graphics.gameObject.SetActive(true);   
        }
    }
    
    /// <summary>
    /// Deactivate this instance.
    /// </summary>
    public void Deactivate()
    {
        if(this._graphics)
        {
            this._graphics.gameObject.SetActive(false);   
        }
    }
    
    /// <summary>
    /// Determines whether this instance is active.
    /// </summary>
    /// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
    public bool IsActive()
    {
        return this._graphics ? this._graphics.gameObject.activeSelf : false;
    }
    
    /// <summary>
    /// Stops the interaction effect.
    /// </summary>
    public abstract void StopInteractionEffect();
    
    /// <summary>
    /// Interacts the with _finger.
    /// </summary>
    public virtual void InteractWithFinger()
    {
        this._interacted = true;
        
        this.Deactivate();
    }
    
    /// <summary>
    /// Update this instance.
    /// </summary>
    protected void Update()
    {
        // Checked every frame while visible; collection happens once, because InteractWithFinger
        // hides the graphics.
        if(this._graphics 
            && this._graphics.gameObject.activeSelf
            && this._RectFinger
            && Vector2.Distance(this._RectFinger.position, this._graphics.position) <= this._minDistanceToFingerToInteract)
        {
            this.InteractWithFinger();
        }
    }
    
    /// <summary>
    /// Gets the random _point on _screen.
    /// </summary>
    /// <returns>The random _point on _screen.</returns>
    private Vector3 GetRandomPointOnScreen()
    {
        // x spans the full width and y only the upper half, in screen pixels.
        return Vector3.right * UnityEngine.Random.Range(0f, Screen.width) 
            + Vector3.up * UnityEngine.Random.Range(Screen.height / 2f, Screen.height);
    }
    
    protected void OnDisable()
    {
        // Effects are stopped on disable only for a bonus that was collected.
        if(this._interacted)
        {
            this.StopInteractionEffect();
        }
    }
}
