/*
 * On enable, removes every child and spawns a copy of the current patronus prefab from
 * csSpellPatronus as a child, at this transform's position and rotation. On disable, destroys that
 * copy, so each enable shows a fresh copy for the patronus stored at that moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPatronusCurrentWrapper : csComponent
{
    private csSpellPatronus _spellPatronus;
    
    /// <summary>
    /// Gets the _patronus.
    /// </summary>
    /// <value>The _patronus._patronus.</value>
    private csSpellPatronus _SpellPatronus
    {
        get
        {
            return this._spellPatronus ?? (this._spellPatronus = csClassFetcher<csSpellPatronus>.GetInstance());
        }
    }
    
    private csOutcome _patronusOutcome;
    
    private csApplication _application;
    
    /// <summary>
    /// Gets the _application.
    /// </summary>
    /// <value>The _application._patronus.</value>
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
    protected void OnEnable()
    {
        // Destroy is deferred to the end of the frame, so childCount does not shrink during the
        // loop and every child present at enable is removed. This also covers copies added by
        // other code.
        for(int _index = 0; _index < transform.childCount; _index++)
        {
            if(this.transform.GetChild(_index))
            {
                Destroy(this.transform.GetChild(_index).gameObject);
            }
        }
        
        if(this._SpellPatronus)
        {
            csOutcome _patronusCurrent = this._SpellPatronus.GetCurrentPatronus();
            
            if(_patronusCurrent)
            {
                // The copy is spawned at this transform's world pose and parented afterwards.
                this._patronusOutcome = Instantiate(_patronusCurrent, transform.position, transform.rotation);
                
                if(this._patronusOutcome)
                {
                    // SetParent keeps the world pose by default and adjusts local scale to match.
                    // Local scale is therefore reset to one afterwards, so the copy takes on the
                    // parent's scale.
                    this._patronusOutcome.transform.SetParent(this.transform);
                    this._patronusOutcome.transform.localScale = Vector3.one;
                }
            }
        }
    }
    
    /// <summary>
    /// Executed after the last frame.
    /// </summary>
    protected void OnDisable()
    {
        if(this._patronusOutcome)
        {
            Destroy(this._patronusOutcome.gameObject);
            // Clearing the reference keeps a later disable from acting on the destroyed copy.
            this._patronusOutcome = null;
        }
    }
}
