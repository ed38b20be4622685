/*
 * On enable, writes the current patronus name into a text, translated when a translation exists
 * and upper-cased. Disable does nothing, so the text keeps its last value.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPatronusUIWrapper : csComponent
{
    public Text _textPatronus;
    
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
    
    /// <summary>
    /// Executed before the first frame.
    /// </summary>
    protected void OnEnable()
    {
        if(this._SpellPatronus)
        {
            csOutcome _patronus = this._SpellPatronus.GetCurrentPatronus();
            
            // When no outcome matches the stored patronus name, or no text is assigned, the text
            // is left as it was.
            if(_patronus != null 
                && this._textPatronus)
            {
                csLocalization _localization = csClassFetcher<csLocalization>.GetInstance();
                
                string _translation = _localization ? _localization.GetTranslation(_patronus._name) : null;
                
                // With no translation, the raw name is used, so the default "deer" shows as
                // "DEER". ToUpper follows the current culture.
                this._textPatronus.text = (_translation != null ? _translation : _patronus._name).ToUpper();
            }
        }
    }
    
    /// <summary>
    /// Executed after the last frame.
    /// </summary>
    protected void OnDisable()
    {
    }
}
