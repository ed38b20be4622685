using System.Collections.Generic;

/// <summary>
/// Hands the arguments it is given to every registered listener.
/// </summary>
public class csSensor : csComponent {

	List<csListener> _listeners = new List<csListener>();

	public void
	AddListener(csListener _listener) {
		if (!this._listeners.Contains(_listener)) {
			this._listeners.Add(_listener);
		}
	}

	public void
	NotifyListeners(object[] _arguments) {
		foreach (var i in this._listeners.ToArray()) {
			if (i) {
				i.UpdateListener(_arguments);
			}
		}
	}
}
