/*
 * Drives the screen-level interface: a stack of activities where the top one is shown, curtain
 * fades, a short flash, a debug text and an FPS readout. Start pushes the initial activities in
 * array order and then opens the top one, which pushes it a second time. Opening pushes and swaps
 * visibility; closing pops and shows what lies beneath. The curtain and flash animate image alpha
 * in coroutines paced by csApplication.WaitForRealSeconds. The flash setting lives in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class csGUI : csComponent {
	
	public const int CURTAIN_MAX_STEP = 10;
	public const float CURTAIN_DELAY = 0.05f;
	public const int FLASH_MAX_STEP = 10;
	public const float FLASH_DELAY = 0.02f;
	public csActivity[] _activities;
	public csActivity[] _activitiesStackInitial;
	public Image _curtain;
	public Image _flash;
	public Text _debug;
	public Text _fps;
	Stack<csActivity> _activitiesStack = new Stack<csActivity>();
	Coroutine _flashCoroutine;

	public bool
	_useFlash {
		get {
			// Defaults to on when the key was never saved; any stored value above zero counts as
			// on.
			return PlayerPrefs.GetInt("flashes", 1) > 0;
		}
		set {
			PlayerPrefs.SetInt("flashes", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	void
	Start() {
		if (this._activitiesStackInitial != null && this._activitiesStack != null) {
			for (int i = 0; i < this._activitiesStackInitial.Length; ++i) {
				this._activitiesStack.Push(this._activitiesStackInitial[i]);
			}
		}
		if (this._activitiesStack != null && this._activitiesStack.Count > 0) {
			this.OpenActivity(this._activitiesStack.Peek());
		}			
	}

	public void
	OpenActivity(csActivity _activity) {
		csActivity _activityLast = this.GetCurrentActivity();
		this.PushActivityToStack(_activity);
		// The previous activity is hidden before the new one is shown, so reopening the activity
		// already on top leaves it visible.
		this.SetActivityActive(_activityLast, false);
		this.SetActivityActive(this.GetCurrentActivity(), true);
	}
	
	public void
	OpenActivity(string _activityName) {
		this.OpenActivity(this.GetActivityByName(_activityName));
	}

	public void
	CloseActivity() {
		csActivity _activityLast = this.GetCurrentActivity();
		// Popping an empty stack returns null, and hiding or showing null does nothing, so closing
		// with nothing open has no effect.
		this.PopActivityFromStack();
		this.SetActivityActive(_activityLast, false);
		this.SetActivityActive(this.GetCurrentActivity(), true);
	}

	public void
	CloseActivity(csActivity _activity) {
		// Closes only when the given activity is the top one; an activity deeper in the stack is
		// ignored.
		if (this.GetCurrentActivity() != null && this.GetCurrentActivity().Equals(_activity)) {
			this.CloseActivity();
		}
	}
	
	public void
	CloseActivity(string _activityName) {
		this.CloseActivity(this.GetActivityByName(_activityName));
	}

	public void
	CloseAllActivities() {
		// Hides each activity as it is popped without showing the next one, leaving the stack
		// empty and nothing visible.
		while (this.GetCurrentActivity() != null) {
			csActivity _activityLast = this.GetCurrentActivity();
			this.PopActivityFromStack();
			this.SetActivityActive(_activityLast, false);
		}
	}

	void
	SetActivityActive(csActivity _activity, bool _value) {
		if (_activity) {
			_activity.SetActive(_value);
		}
	}

	void
	PushActivityToStack(csActivity _activity) {
		this._activitiesStack.Push(_activity);
	}

	csActivity
	PopActivityFromStack() {
		return (this._activitiesStack.Count > 0) ? this._activitiesStack.Pop() : null;
	}

	public csActivity
	GetCurrentActivity() {
		return (this._activitiesStack.Count > 0) ? this._activitiesStack.Peek() : null;
	}

	public string
	GetCurrentActivityName() {
		csActivity _activityCurrent = this.GetCurrentActivity();
		return (_activityCurrent != null) ? _activityCurrent.GetName() : string.Empty;
	}

	public csActivity
	GetActivityByName(string _activityName) {
		if (this._activities != null) {
			for (int i = 0; i < this._activities.Length; ++i) {
				// Every array entry must be non-null, since GetName is called on each one in turn.
				// An unknown name yields null.
				if (this._activities[i].GetName().Equals(_activityName)) {
					return this._activities[i];
				}
			}
		}
		return null;
	}

	public void
	Curtain(bool _show) {
		StartCoroutine(this.CurtainHelper(_show));
	}

	IEnumerator
	CurtainHelper(bool _show) {
		if (this._curtain) {
			// Showing counts alpha up from 0 and hiding counts down from 10, one step per
			// CURTAIN_DELAY. With 10 steps of 0.05 s a fade takes about half a second. The loop
			// stops before the final value, which is set after it.
			int _step = _show ? 0 : csGUI.CURTAIN_MAX_STEP;			
			this._curtain.gameObject.SetActive(true);
			while (_step != (_show ? csGUI.CURTAIN_MAX_STEP : 0)) {
				this._curtain.color = new Color(this._curtain.color.r, this._curtain.color.g, this._curtain.color.b, _step / (float)csGUI.CURTAIN_MAX_STEP);
				_step += _show ? 1 : -1;
				yield return StartCoroutine(csApplication.WaitForRealSeconds(csGUI.CURTAIN_DELAY));
			}
			this._curtain.color = new Color(this._curtain.color.r, this._curtain.color.g, this._curtain.color.b, _show ? 1f : 0f);
			if (!_show) {
				// The curtain object is switched off only after hiding, once its alpha has reached
				// zero.
				this._curtain.gameObject.SetActive(false);
			}
		}
	}
	
	public static float
	GetCurtainTransitionTime() {
		return 1f;
	}

	public void
	Flash() {
		if (!this._useFlash) {
			return;
		}
		// Stopping a running flash first makes a new flash restart from full alpha instead of two
		// coroutines writing the same image.
		if (this._flashCoroutine != null) {
			this.StopCoroutine(this._flashCoroutine);
		}
		this._flashCoroutine = this.StartCoroutine(this.FlashHelper());
	}

	IEnumerator
	FlashHelper() {
		if (this._flash) {
			this._flash.gameObject.SetActive(true);
			for (int i = 0; i < csGUI.FLASH_MAX_STEP; ++i) {
				// Alpha steps 1.0, 0.9, … 0.1 over 10 waits of 0.02 s, about 0.2 s in all; it is
				// then set to 0 and the image is hidden.
				this._flash.color = new Color(this._flash.color.r, this._flash.color.g, this._flash.color.b, (csGUI.FLASH_MAX_STEP - i) / (float)csGUI.FLASH_MAX_STEP);
				yield return StartCoroutine(csApplication.WaitForRealSeconds(csGUI.FLASH_DELAY));
			}
			this._flash.color = new Color(this._flash.color.r, this._flash.color.g, this._flash.color.b, 0f);
			this._flash.gameObject.SetActive(false);
		}
	}

	public void
	InvokeOnClick(Button _button) {
		if (_button) {
			_button.onClick.Invoke();
		}
	}
	
	public void
	SetUseFlash(bool _state) {
		this._useFlash = _state;
	}

	public void
	Log(string _text) {
		if (this._debug) {
			this._debug.text = _text;
		}
	}

	public void
	SetFrameratePerSecond(float _value) {
		if (this._fps) {
			this._fps.text = string.Format("{0:0.}", _value);
			// At or above 40 it shows green, 20 up to 40 yellow, and below 20 red. The format
			// rounds to a whole number, so 39.6 shows as "40" but is colored yellow.
			this._fps.color = (_value >= 40) ? Color.green : ((_value >= 20) ? Color.yellow : Color.red);
		}
	}
}
