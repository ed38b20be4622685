/*
 * Tracks the current level and how many levels are unlocked, both stored in PlayerPrefs, over the
 * enabled csLevel children gathered in OnEnable. Setting the current level clamps it to the list
 * and unlocks up to it. Through OnCurrentLevelChanged, it then moves the marker, refreshes every
 * level's visuals and recenters the map. The stored value is matched against level ids, not list
 * positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class csLevels : csComponent {
	
	List<csLevel> _levels = new List<csLevel>();
	public int _levelCurrent {
		get {
			return PlayerPrefs.GetInt("level_current", 0);
		}
		set {
			// With 5 levels, setting 7 stores 4 and setting -2 stores 0.
			int _newCurrentLevel = Mathf.Clamp(value, 0, this._levels.Count - 1);
			if (this._levels != null && this._levels.Count > 0) {
				PlayerPrefs.SetInt("level_current", _newCurrentLevel);
				PlayerPrefs.Save();
			}
			// Moving past the unlocked range unlocks through the new level: with 2 unlocked,
			// making level 3 current raises the count to 4.
			if (_newCurrentLevel > (this._levelsActive - 1)) {
				this._levelsActive = _newCurrentLevel + 1;
			}
			this.OnCurrentLevelChanged();
		}
	}
	public int _levelsActive {
		get {
			return PlayerPrefs.GetInt("levels_active", 1);
		}
		set {
			if (this._levels != null && this._levels.Count > 0) {
				// Clamped between 1 and the level count, so the first level stays unlocked.
				PlayerPrefs.SetInt("levels_active", Mathf.Clamp(value, 1, this._levels.Count));
				PlayerPrefs.Save();
			}
		}
	}
	public csMap _map;
	public csAttachToTransform _markerCurrent;
	
	csLevel
	GetLevel(int _index) {
		return (this._levels != null && _index >= 0 && _index < this._levels.Count) ? this._levels[_index] : null;
	}

	csLevel
	GetLevelById(int _id) {
		if (this._levels != null) {
			foreach (var i in this._levels) {
				if (i && i._id.Equals(_id)) {
					return i;
				}
			}
		}
		return null;
	}

	public csLevel
	GetCurrentLevel() {
		// The stored value is used as an id, not as an index into the list.
		return this.GetLevelById(this._levelCurrent);
	}

	public void
	SetCurrentLevel(int _value) {
		this._levelCurrent = _value;
	}
	
	public void
	PlayCurrentLevel() {
		csLevel _level = this.GetCurrentLevel();
		if (_level) {
			_level.PlayLevel();
		}
	}
	
	public void
	CompleteCurrentLevel() {
		csLevel _level = this.GetCurrentLevel();
		if (_level) {
			_level.CompleteLevel();
		}
		// Advances only while the value is below the last list position, so completing the final
		// level keeps it current.
		if (this._levels != null && this._levelCurrent < (this._levels.Count - 1)) {
			this._levelCurrent++;
		}
	}

	protected void
	OnEnable() {
		if (this._levels != null) {
			this._levels.Clear();
			// The list is rebuilt on every enable from enabled child levels, so changes made while
			// this object stays enabled are not picked up until it is enabled again.
			var _childLevels = base.transform.GetComponentsInChildren<csLevel>();
			if (_childLevels != null) {
				foreach (var i in _childLevels) {
					if (i && i.enabled) {
						this._levels.Add(i);
					}
				}
			}
		}
		this.OnCurrentLevelChanged();
	}
	
	public void
	OnCurrentLevelChanged() {
		csLevel _level = this.GetCurrentLevel();
		if (_level && this._markerCurrent) {
			this._markerCurrent._target = _level.transform;
		}
		if (this._levels != null) {
			foreach (var i in this._levels) {
				if (i) {
					i.Reset();
				}
			}
		}
		if (this._map) {
			this._map.SetCameraMapToCurrentLevel();
		}
	}
}
