/*
 * Represents one level on the map. It counts as unlocked when the saved "levels_active" count
 * exceeds its id, and it shows its active or inactive object to match. Playing it starts its
 * context through csContexts. Only an unlocked level can become current.
 */
using UnityEngine;

public class csLevel : csComponent {
	
	public int _id;
	public bool _isActive {
		get {
			// Ids count from zero: with the default count of 1 only id 0 is unlocked, and a count
			// of 3 unlocks ids 0, 1 and 2.
			return PlayerPrefs.GetInt("levels_active", 1) > this._id;
		}
	}
	public csContext _context;
	public GameObject _gameObjectActive;
	public GameObject _gameObjectInactive;
	csContexts _contexts;
	csContexts _Contexts {
		get {
			return this._contexts ?? (this._contexts = csClassFetcher<csContexts>.GetInstance());
		}
	}
	csLevels _levels;
	csLevels _Levels {
		get {
			return this._levels ?? (this._levels = csClassFetcher<csLevels>.GetInstance());
		}
	}

	protected void
	OnEnable() {
		this.Reset();
	}
	
	public void
	PlayLevel() {
		if (this._Contexts) {
			this._Contexts.ActivateContext(this._context);
		}
	}
	
	public void
	SetAsCurrent() {
		if (this._isActive && this._Levels) {
			this._Levels.SetCurrentLevel(this._id);
		}
	}
	
	public void
	CompleteLevel() {
	}

	public void
	Reset() {
		// Both objects are switched off first, so only the one matching the unlocked state ends up
		// visible.
		if (this._gameObjectActive) {
			this._gameObjectActive.SetActive(false);
		}
		if (this._gameObjectInactive) {
			this._gameObjectInactive.SetActive(false);
		}
		if (this._isActive) {
			if (this._gameObjectActive) {
				this._gameObjectActive.SetActive(true);
			}
		}
		else {
			if (this._gameObjectInactive) {
				this._gameObjectInactive.SetActive(true);
			}
		}
	}
}
