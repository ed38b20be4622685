/// <summary>
/// Reads the key, value pairs made by csArgumentsBuilder.
/// </summary>
public class csArgumentsReader {

	object[] _arguments;

	public
	csArgumentsReader(object[] _arguments) {
		this._arguments = _arguments;
	}

	int
	IndexOf(string _key) {
		// Keys sit at even indexes with their value right after. The i + 1 bound skips a trailing
		// key that has no value, and the first of duplicate keys wins.
		for (int i = 0; i + 1 < this._arguments.Length; i += 2) {
			if (_key.Equals(this._arguments[i])) {
				return i;
			}
		}
		return -1;
	}

	public bool
	HasKey(string _key) {
		return this.IndexOf(_key) >= 0;
	}

	public object
	GetValue(string _key) {
		int _index = this.IndexOf(_key);
		// A missing key and a key stored with a null value both give null; HasKey tells them
		// apart.
		return (_index >= 0) ? this._arguments[_index + 1] : null;
	}
}
