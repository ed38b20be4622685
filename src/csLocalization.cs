/*
 * Supplies translated strings and fonts for the current language. Awake loads a JSON text resource
 * named "localization" into named entities, each holding one text per language. A lookup picks the
 * entity by exact name, then the text for the language, falling back to the entity's first
 * translation. The language is either the fixed default or the system language. The font is the
 * one listed for that language, or else the default font.
 */
using UnityEngine;
using System.Collections.Generic;

public class csLocalization : csComponent {

	[System.Serializable]
	public class csLocalizationEntityTranslation {
		[SerializeField]
		public SystemLanguage _language = SystemLanguage.English;
		[SerializeField]
		public string _text = string.Empty;
	}

	[System.Serializable]
	public class csLocalizationEntity {
		[SerializeField]
		public string _name = string.Empty;
		[SerializeField]
		public List<csLocalizationEntityTranslation> _translations = new List<csLocalizationEntityTranslation>();

		public string
		GetTranslation(SystemLanguage _language) {
			// The first exact language match wins. Otherwise the first listed translation is
			// returned, so a French system gets the English text when English is listed first.
			foreach (var i in this._translations) {
				if (i != null && i._language.Equals(_language)) {
					return i._text;
				}
			}
			if ((this._translations != null && this._translations.Count > 0) && this._translations[0] != null) {
				return this._translations[0]._text;
			}
			// Null here or from GetTranslation below makes csLocalize leave the existing text
			// unchanged.
			return null;
		}
	}
	
	[System.Serializable]
	public class csLocalizationEntities {
		[SerializeField]
		public List<csLocalizationEntity> _entities = new List<csLocalizationEntity>();

		public
		csLocalizationEntities() {
		}

		public
		csLocalizationEntities(List<csLocalizationEntity> _entities) {
			// Copies the given entries into the owned list rather than keeping the caller's list.
			if (_entities != null && this._entities != null) {
				this._entities.Clear();
				this._entities.AddRange(_entities);
			}
		}
	}
	
	[System.Serializable]
	public class csLocalizationFont {
		public Font _font;
		public SystemLanguage _language = SystemLanguage.English;
	}
	
	public bool _useOnlyDefaultLanguage;
	/// <summary>
	/// Hidden from the Inspector because Awake replaces it with the loaded resource.
	/// </summary>
	[HideInInspector]
	public csLocalizationEntities _localizationEntities;
	public SystemLanguage _defaultLanguage = SystemLanguage.English;
	public Font _defaultFont;
	public List<csLocalizationFont> _fonts = new List<csLocalizationFont>();

	public string
	GetTranslation(string _name) {
		if (this._localizationEntities != null) {
			foreach (var i in this._localizationEntities._entities) {
				if (i != null && (i._name != null && i._name.Equals(_name))) {
					return i.GetTranslation(this.GetLanguage());
				}
			}
		}
		return null;
	}

	public csLocalizationEntities
	LoadLocalizationEntities() {
		csLocalizationEntities _localizationEntities = null;
		// Resources.Load looks for a TextAsset named localization in a Resources folder. If none
		// is found, the result stays null and every GetTranslation call returns null.
		TextAsset _textAssetLocalizationJSON = Resources.Load<TextAsset>("localization");
		if (_textAssetLocalizationJSON != null) {
			// JsonUtility fills the public serialized fields, so the JSON needs an _entities array
			// of objects with _name and _translations. Each translation holds _language, stored as
			// the enum's integer value, and _text.
			_localizationEntities = JsonUtility.FromJson<csLocalizationEntities>(_textAssetLocalizationJSON.ToString());
		}
		return _localizationEntities;
	}
	
	protected override void
	Awake() {
		base.Awake();
		this._localizationEntities = this.LoadLocalizationEntities();
	}

	public Font
	GetFont() {
		if (this._fonts != null) {
			foreach (var i in this._fonts) {
				if (i != null && i._language.Equals(this.GetLanguage())) {
					return i._font;
				}
			}
		}
		return this._defaultFont;
	}

	public SystemLanguage
	GetLanguage() {
		// With _useOnlyDefaultLanguage set, the system language is ignored for both text and
		// fonts.
		return (this._useOnlyDefaultLanguage ? this._defaultLanguage : Application.systemLanguage);
	}
}
