using UnityEngine;

/// <summary>
/// Holds life and combat power and reports life changes to the controller on _controllerObject.
/// </summary>
public class csCharacter : csComponent
{
    /// <summary>
    /// The _controller object.
    /// </summary>
    public GameObject _controllerObject;
    
    /// <summary>
    /// The _controller.
    /// </summary>
    private csICharacterController _controller;
    
    /// <summary>
    /// Gets the _controller.
    /// </summary>
    /// <value>The _controller.</value>
    public csICharacterController _Controller
    {
        get
        {
            // Looked up on first use; _controllerObject must be assigned by then.
            return this._controller ?? (this._controller = this._controllerObject.GetComponent<csICharacterController>());
        }
    }
    
    /// <summary>
    /// The _life amount.
    /// </summary>
    private float _lifeAmount = 100f;
    
    /// <summary>
    /// The _maximum life amount.
    /// </summary>
    public float _maximumLifeAmount = 100f;
    
    /// <summary>
    /// The _combat power.
    /// </summary>
    public float _combatPower = 50f;
    
    /// <summary>
    /// Gets the _life amount.
    /// </summary>
    /// <returns>The _life amount.</returns>
    public float GetLifeAmount()
    {
        return this._lifeAmount;
    }
    
    /// <summary>
    /// Sets the _life amount.
    /// </summary>
    /// <param name="_value">_value.</param>
    public void SetLifeAmount(float _value)
    {
        // No clamping here; Heal and Hurt clamp to 0..maximum before calling this.
        this._lifeAmount = _value;
        
        if(this._Controller != null)
        {
            this._Controller.OnLifeAmountChanged(this._lifeAmount, this._maximumLifeAmount);
        }
    }
    
    /// <summary>
    /// Heal the specified _value.
    /// </summary>
    /// <param name="_value">_value.</param>
    public void Heal(float _value)
    {
        // Heal with no argument adds the full maximum, which the clamp turns into a full refill.
        this.SetLifeAmount(Mathf.Clamp(this._lifeAmount + _value, 0f, this._maximumLifeAmount));
    }
    
    /// <summary>
    /// Heal this instance.
    /// </summary>
    public void Heal()
    {
        this.Heal(this._maximumLifeAmount);
    }
    
    /// <summary>
    /// Hurt the specified _value.
    /// </summary>
    /// <param name="_value">_value.</param>
    public void Hurt(float _value)
    {
        // Life never goes below 0, and reaching 0 does not call Die by itself.
        this.SetLifeAmount(Mathf.Clamp(this._lifeAmount - _value, 0f, this._maximumLifeAmount));
    }
    
    /// <summary>
    /// Die this instance.
    /// </summary>
    public void Die()
    {
        if(this._Controller != null)
        {
            this._Controller.Die();
        }
    }
    
    /// <summary>
    /// Gets the _combat power.
    /// </summary>
    /// <returns>The _combat power.</returns>
    public float GetCombatPower()
    {
        return this._combatPower;
    }
}
