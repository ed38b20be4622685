/*
 * Invokes the button's click handlers on the frame the named input button, "Cancel" by default,
 * goes down.
 */
using UnityEngine;
using UnityEngine.UI;

public class csHotkey : csComponent {
	
	public string _hotkey = "Cancel";
	public Button _button;
	
	void
	Update() {
		if (Input.GetButtonDown(this._hotkey)) {
			if (this._button) {
				this._button.onClick.Invoke();
			}
		}
	}
}
