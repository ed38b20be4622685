/*
 * Applies a translation and a language font to the first Text and the first TextMesh on this
 * object or its children, fetching csLocalization on each call. Start translates only when a name
 * is set, but always updates the font.
 */
using UnityEngine;
using UnityEngine.UI;

public class csLocalize : csComponent {
	
	public string _name = string.Empty;

	void
	Start() {
		if (!string.IsNullOrEmpty(this._name)) {
			this.Localize();
		}
		this.LocalizeFont();
	}
	
	public void
	Localize() {
		this.Localize(this._name);
	}
	
	public void
	Localize(string _name) {
		csLocalization _localization = csClassFetcher<csLocalization>.GetInstance();
		if (_localization) {
			// When no entity matches, the translation is null and the existing text is left as it
			// is.
			string _translation = _localization ? _localization.GetTranslation(_name) : string.Empty;
			if (_translation != null) {
				// GetComponentInChildren checks this object first and then its children, returning
				// one component, so only one Text and one TextMesh are updated.
				Text _textUI = base.GetComponentInChildren<Text>();
				if (_textUI) {
					_textUI.text = _translation;
				}
				TextMesh _textMesh = base.GetComponentInChildren<TextMesh>();
				if (_textMesh) {
					_textMesh.text = _translation;
				}
			}
		}
	}

	public void
	LocalizeFont() {
		csLocalization _localization = csClassFetcher<csLocalization>.GetInstance();
		if (_localization) {
			Text _textUI = base.GetComponentInChildren<Text>();
			if (_textUI) {
				_textUI.font = _localization.GetFont();
			}
			TextMesh _textMesh = base.GetComponentInChildren<TextMesh>();
			if (_textMesh) {
				_textMesh.font = _localization.GetFont();
			}
		}
	}
}
