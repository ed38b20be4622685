/*
 * Holds faculties, each with an image, a name and a color. It finds the one whose name matches the
 * string stored in PlayerPrefs under "faculty". With nothing stored, only a faculty with an empty
 * name matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class csFaculties : csComponent {

	[System.Serializable]
	public class csFaculty {
		public Sprite _image;
		public string _name = string.Empty;
		public Color _color = Color.white;

	}

	public List<csFaculty> _faculties = new List<csFaculty>();

	string
	_currentFacultyName {
		get {
			return PlayerPrefs.GetString("faculty", string.Empty);
		}
	}
	
	csFaculty
	GetFaculty(int _index) {
		return (this._faculties != null && _index >= 0 && _index < this._faculties.Count) ? this._faculties[_index] : null;
	}

	public csFaculty
	GetFacultyByName(string _name) {
		if (this._faculties != null) {
			foreach (var i in this._faculties) {
				// The first exact, case-sensitive match is returned, so later entries with the
				// same name are never found.
				if (i != null && i._name.Equals(_name)) {
					return i;
				}
			}
		}
		return null;
	}

	public csFaculty
	GetCurrentFaculty() {
		return this.GetFacultyByName(this._currentFacultyName);
	}
}
