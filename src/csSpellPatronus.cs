using UnityEngine;

/// <summary>
/// Spell whose positive outcome is the player's saved guardian animal rather than a randomly
/// generated one.
/// </summary>
public class csSpellPatronus : csSpell
{
    /// <summary>
    /// The default _patronus.
    /// </summary>
    private string _patronusDefault = "deer";
    
    /// <summary>
    /// Gets or sets the _patronus.
    /// </summary>
    private string _patronus
    {
        // Read from PlayerPrefs on every access, so a value saved elsewhere under "patronus" shows
        // up at once. The default is used only when the key is absent.
        get
        {
            return UnityEngine.PlayerPrefs.GetString("patronus", this._patronusDefault);
        }
        // Saved at once so the choice survives the app being killed.
        set
        {
            UnityEngine.PlayerPrefs.SetString("patronus", value);
            UnityEngine.PlayerPrefs.Save();
        }
    }
    
    /// <summary>
    /// Gets the _patronus.
    /// </summary>
    /// <returns>The csOutcome named _name.</returns>
    /// <param name="_name">_name</param>
    public csOutcome GetPatronus(string _name)
    {
        // Exact, case-sensitive name match over the positive prefabs. Returns null when nothing
        // matches or the outcomes are unset.
        if(this._outcomes != null 
            && this._outcomes._positiveOutcomesPrefabs != null)
        {
            foreach(csOutcome _positivePatronus in this._outcomes._positiveOutcomesPrefabs)
            {
                if(_positivePatronus != null && _positivePatronus._name.Equals(_name))
                {
                    return _positivePatronus;
                }
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// Gets the current _patronus.
    /// </summary>
    /// <returns>The current _patronus.</returns>
    public csOutcome GetCurrentPatronus()
    {
        return GetPatronus(this._patronus);
    }
    
    /// <summary>
    /// Generates the outcome; a positive outcome is the current _patronus.
    /// </summary>
    protected override void GenerateOutcome(csOutcomes.OutcomeType _outcomeType)
    {
        // Negative results keep the base behaviour; every other type yields the saved patronus.
        if(_outcomeType == csOutcomes.OutcomeType.Negative)
        {
            base.GenerateOutcome(_outcomeType);
        }
        
        else if(this._outcomes != null)
        {
            this._outcomes.Generate(this.GetCurrentPatronus());
        }
    }
    
    /// <summary>
    /// Determines whether this instance is _patronus unlocked the specified _name.
    /// </summary>
    /// <returns><c>true</c> if this instance is _patronus unlocked the specified _name; otherwise, <c>false</c>.</returns>
    /// <param name="_name">_name.</param>
    public bool IsPatronusUnlocked(string _name)
    {
        // Each name has its own key; any stored value above zero counts as unlocked.
        return PlayerPrefs.GetInt("patronusunlocked_" + _name, 0) > 0;
    }
    
    /// <summary>
    /// Unlocks the _patronus.
    /// </summary>
    public void UnlockPatronus(string _name)
    {
        // Not saved here; it reaches disk at the next PlayerPrefs.Save or on a normal quit.
        PlayerPrefs.SetInt("patronusunlocked_" + _name, 1);
    }
    
    /// <summary>
    /// Sets the _patronus.
    /// </summary>
    /// <param name="_value">_value.</param>
    public void SetPatronus(string _value)
    {
        this._patronus = _value;
    }
}
