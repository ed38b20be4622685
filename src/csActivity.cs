using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for a screen that toggles a list of related objects as it is shown and hidden.
/// </summary>
public abstract class csActivity : csComponent
{
    /// <summary>
    /// _dependentObjects
    /// </summary>
    public List<GameObject> _dependentObjects = new List<GameObject>();
    
    /// <summary>
    /// _dependentObjectsValues
    /// </summary>
    public List<bool> _dependentObjectsValues = new List<bool>();
    
    /// <summary>
    /// Gets the _name.
    /// </summary>
    /// <returns>The _name.</returns>
    public abstract string GetName();
    
    /// <summary>
    /// Updates the UI.
    /// </summary>
    /// <param name="_arguments">_arguments.</param>
    public abstract void UpdateUI(object[] _arguments);
    
    /// <summary>
    /// Sets the active.
    /// </summary>
    /// <param name="_value">If set to <c>true</c> _value.</param>
    public void SetActive(bool _value)
    {
        if(this.gameObject)
        {
            // Deactivating the object fires OnDisable, which inverts the dependent objects.
            this.gameObject.SetActive(_value);
        }
    }
    
    /// <summary>
    /// Executed before the first frame.
    /// </summary>
    protected virtual void OnEnable()
    {
        // Object i is set to value i on enable and to its opposite on disable. If the two lists
        // differ in length, nothing is toggled.
        if(this._dependentObjects != null 
            && this._dependentObjectsValues != null
            && this._dependentObjects.Count == this._dependentObjectsValues.Count)
        {
            for(int _index = 0; _index < this._dependentObjects.Count; _index++)
            {
                if(this._dependentObjects[_index])
                {
                    this._dependentObjects[_index].SetActive(this._dependentObjectsValues[_index]);
                }
            }
        }
    }
    
    /// <summary>
    /// Executed after the last frame.
    /// </summary>
    protected virtual void OnDisable()
    {
        if(this._dependentObjects != null 
            && this._dependentObjectsValues != null
            && this._dependentObjects.Count == this._dependentObjectsValues.Count)
        {
            for(int _index = 0; _index < this._dependentObjects.Count; _index++)
            {
                if(this._dependentObjects[_index])
                {
                    this._dependentObjects[_index].SetActive(!this._dependentObjectsValues[_index]);
                }
            }
        }
    }
}
