using System.Collections.Generic;

/// <summary>
/// Builds an object[] of key, value pairs for csSensor.NotifyListeners.
/// </summary>
public class csArgumentsBuilder {

	List<object> _arguments = new List<object>();

	public csArgumentsBuilder
	Add(string _key, object _value) {
		this._arguments.Add(_key);
		this._arguments.Add(_value);
		return this;
	}

	public object[]
	Build() {
		return this._arguments.ToArray();
	}
}
