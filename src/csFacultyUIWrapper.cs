/*
 * Each time the object is enabled, shows the current faculty from csFaculties. The text gets its
 * localized name and color, and the image gets its sprite. Nothing is reset on disable, so the
 * last values stay until the next enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class csFacultyUIWrapper : csComponent
{
    public Text _textFaculty;
    public Image _imageFaculty;
    
    private csFaculties _faculties;
    
    /// <summary>
    /// Gets the _faculties.
    /// </summary>
    /// <value>The _faculties._faculties.</value>
    private csFaculties _Faculties
    {
        get
        {
            return this._faculties ?? (this._faculties = csClassFetcher<csFaculties>.GetInstance());
        }
    }
    
    /// <summary>
    /// Executed before the first frame.
    /// </summary>
    protected void OnEnable()
    {
        if(this._Faculties)
        {
            csFaculties.csFaculty _faculty = this._Faculties.GetCurrentFaculty();
            
            // With no current faculty, the text and image keep whatever they showed before.
            if(_faculty != null)
            {
                csLocalization _localization = csClassFetcher<csLocalization>.GetInstance();
                
                // With no localization object, the translation is null, and a null translation
                // falls back to the raw faculty name below.
                string _translation = _localization ? _localization.GetTranslation(_faculty._name) : null;
                
                if(this._textFaculty)
                {
                    this._textFaculty.text = _translation ?? _faculty._name;
                    this._textFaculty.color = _faculty._color;
                }
                
                if(this._imageFaculty)
                {
                    this._imageFaculty.sprite = _faculty._image;
                }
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
