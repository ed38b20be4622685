using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns bonuses at random, less often the more have appeared since this was enabled.
/// </summary>
public class csBonuses : csComponent
{
    public List<csBonus> _bonuses = new List<csBonus>();
    
    /// <summary>
    /// Starts at negative infinity so the very first Update already rolls.
    /// </summary>
    private float _timeLastUpdate = Mathf.NegativeInfinity;
    
    public float _timeUpdateDelay = 1f;
    
    public float _bonusActivationProbability = 0.2f;
    
    private int _activatedBonusesNumber;
    
    /// <summary>
    /// Gets the _bonus.
    /// </summary>
    /// <returns>The _bonus.</returns>
    /// <param name="_index">_index.</param>
    private csBonus GetBonus(int _index)
    {
        return this._bonuses != null && _index >= 0 && _index < this._bonuses.Count ? _bonuses[_index] : null;
    }
    
    /// <summary>
    /// Gets the bonus by _name.
    /// </summary>
    /// <returns>The bonus by _name.</returns>
    /// <param name="_name">_name.</param>
    private csBonus GetBonusByName(string _name)
    {
        if(this._bonuses != null)
        {
            foreach(csBonus _bonus in this._bonuses)
            {
                if(_bonus != null && _bonus._name.Equals(_name))
                {
                    return _bonus;
                }
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// Activate the specified _name.
    /// </summary>
    /// <param name="_name">_name.</param>
    public void Activate(string _name)
    {
        this.Activate(this.GetBonusByName(_name));
    }
    
    /// <summary>
    /// Activate the specified _bonus.
    /// </summary>
    /// <param name="_bonus">_bonus.</param>
    public void Activate(csBonus _bonus)
    {
        if(_bonus)
        {
            _bonus.Activate();
            // Every activation counts, even of bonuses later collected, so the chance does not
            // recover until this is re-enabled.
            this._activatedBonusesNumber++;
        }
    }
    
    /// <summary>
    /// Deactivate the specified _bonus.
    /// </summary>
    /// <param name="_bonus">_bonus.</param>
    public void Deactivate(csBonus _bonus)
    {
        if(_bonus)
        {
            _bonus.Deactivate();
        }
    }
    
    /// <summary>
    /// Activates the random inactive _bonus.
    /// </summary>
    public void ActivateRandomInactiveBonus()
    {
        if(this._bonuses != null 
            && this._bonuses.Count > 0)
        {
            // Picks one slot; if it is empty or already active, this roll is lost rather than
            // retried.
            int _randomIndex = Random.Range(0, this._bonuses.Count);
            
            if(this._bonuses[_randomIndex] 
                && !this._bonuses[_randomIndex].IsActive())
            {
                this.Activate(this._bonuses[_randomIndex]);
            }
        }
    }
    
    /// <summary>
    /// Deactivates all _bonuses.
    /// </summary>
    public void DeactivateAllBonuses()
    {
        if(this._bonuses != null)
        {
            foreach(csBonus _bonus in this._bonuses)
            {
                if(_bonus)
                {
                    this.Deactivate(_bonus);
                    // Stops effects even for bonuses that were never collected, unlike
                    // csBonus.OnDisable.
                    _bonus.StopInteractionEffect();
                }
            }
        }
    }
    
    /// <summary>
    /// Executed before the first frame.
    /// </summary>
    protected void OnEnable()
    {
        // Resets the count so the full chance applies again each time this is enabled.
        this._activatedBonusesNumber = 0;
    }
    
    /// <summary>
    /// Executed after the last frame.
    /// </summary>
    protected void OnDisable()
    {
        this.DeactivateAllBonuses();
    }
    
    protected void Update()
    {
        if(this.isActiveAndEnabled && (Time.time - this._timeLastUpdate > this._timeUpdateDelay))
        {
            this._timeLastUpdate = Time.time;
            
            // The chance falls with each bonus activated: 0.2 with none, 0.1 after one, about
            // 0.067 after two. It is rolled once per delay.
            if((Random.Range(0f, 1f) < this._bonusActivationProbability / (this._activatedBonusesNumber + 1)))
            {
                this.ActivateRandomInactiveBonus();
            }
        }
    }
}
