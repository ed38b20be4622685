/*
 * Lets the player scroll the map sideways and pick levels. As an input listener, a pan moves the
 * camera target along its local x axis within limits. A tap on any collider plays a button sound
 * and, if that collider carries csLevel, makes that level current. csLevels calls
 * SetCameraMapToCurrentLevel after each change, which moves the target to the current level's x
 * within the same limits.
 */
using UnityEngine;

public class csMap : csListener {
	
	public Transform _cameraMapTarget;
	/// <summary>
	/// Negative by default, so a pan with positive x moves the target toward negative x.
	/// </summary>
	public float _cameraMapTargetSpeed = -1f;
	public Vector2 _cameraMapTargetMinMax = Vector2.zero;
	csLevels _levels;
	csLevels _Levels {
		get {
			return this._levels ?? (this._levels = csClassFetcher<csLevels>.GetInstance());
		}
	}
	csSoundsPlaybackController _sounds;
	csSoundsPlaybackController _Sounds {
		get {
			return this._sounds ?? (this._sounds = csClassFetcher<csSoundsPlaybackController>.GetInstance());
		}
	}

	void
	Start() {
		csInput _inputManager = csClassFetcher<csInput>.GetInstance();
		if (_inputManager) {
			_inputManager.AddListener(this);
		}
	}

	public override void
	UpdateListener(object[] _arguments) {
		if (!this.isActiveAndEnabled) {
			return;
		}
		csArgumentsReader _argumentsReader = new csArgumentsReader(_arguments);
		if (_argumentsReader != null) {
			if (_argumentsReader.HasKey(csInput.ARGUMENT_PAN)) {
				Vector2 _pan = (Vector2)_argumentsReader.GetValue(csInput.ARGUMENT_PAN);
				if (this._cameraMapTarget) {
					// Scaled by Time.deltaTime, so the distance depends on frame time and panning
					// does nothing while time scale is zero.
					this._cameraMapTarget.Translate(Vector3.right * _pan.x * this._cameraMapTargetSpeed * Time.deltaTime);
					this.NormalizeCameraMapPosition();
				}
			}
			if (_argumentsReader.HasKey(csInput.ARGUMENT_TAPCOLLIDER)) {
				Collider _tapCollider = _argumentsReader.GetValue(csInput.ARGUMENT_TAPCOLLIDER) as Collider;
				if (_tapCollider) {
					csLevel _level = _tapCollider.GetComponent<csLevel>();
					if (_level) {
						_level.SetAsCurrent();
					}
					if (this._Sounds) {
						this._Sounds.PlaySound("soundButton");
					}
				}
			}
		}
	}

	public void
	SetCameraMapToCurrentLevel() {
		if (this._cameraMapTarget && this._Levels && this._Levels.GetCurrentLevel()) {
			// Only x follows the level; y and z keep the target's current values.
			this._cameraMapTarget.position = new Vector3((this._Levels.GetCurrentLevel()).transform.position.x, this._cameraMapTarget.position.y, this._cameraMapTarget.position.z);
			this.NormalizeCameraMapPosition();
		}
	}
	
	public void
	NormalizeCameraMapPosition() {
		if (this._cameraMapTarget) {
			// Clamps local x between _cameraMapTargetMinMax.x as minimum and .y as maximum, while
			// SetCameraMapToCurrentLevel sets world x. With the default zero range the target is
			// held at local x 0.
			this._cameraMapTarget.localPosition = (new Vector3(Mathf.Clamp(this._cameraMapTarget.localPosition.x, this._cameraMapTargetMinMax.x, this._cameraMapTargetMinMax.y), this._cameraMapTarget.localPosition.y, this._cameraMapTarget.localPosition.z));
		}
	}
}
