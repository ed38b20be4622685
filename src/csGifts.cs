/*
 * Checks a code typed into an input field. For the one code it knows, it sets a patronus through
 * the csSpellPatronus instance, and then shows either the correct or the incorrect indicator. Both
 * indicators are hidden each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class csGifts : csComponent {
	
	public GameObject _indicatorCorrect;
	public GameObject _indicatorIncorrect;
	public InputField _inputFieldCode;
	
	void
	OnEnable() {
		if (this._indicatorCorrect) {
			this._indicatorCorrect.SetActive(false);
		}
		if (this._indicatorIncorrect) {
			this._indicatorIncorrect.SetActive(false);
		}
	}

	public void
	ActivateGift() {
		if (this._inputFieldCode) {
			string _giftCode = this._inputFieldCode.text;
			bool _correctGiftCode = false;
			switch (_giftCode.ToLower()) {
				case "omts": {
					csSpellPatronus _spellPatronus = csClassFetcher<csSpellPatronus>.GetInstance();
					if (_spellPatronus) {
						_spellPatronus.SetPatronus("omts");
					}
					// The code counts as correct even when no csSpellPatronus instance is found.
					_correctGiftCode = true;
					break;
				}
			}
			if (this._indicatorCorrect) {
				this._indicatorCorrect.SetActive(_correctGiftCode);
			}
			if (this._indicatorIncorrect) {
				this._indicatorIncorrect.SetActive(!_correctGiftCode);
			}
		}
	}
}
