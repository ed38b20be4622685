/*
 * Moves its own transform to the screen position of each pan or tap that the input sensor reports,
 * and can put it back where it started. Start registers it with csInput. The first Reset call
 * records the starting position. Later calls restore it and move the finger rect there too.
 */
using UnityEngine;

public class csFingerTracker : csListener {

	public RectTransform _finger;
	Vector3 _initialPosition = Vector3.zero;
	bool _initialPositionRegistered;

	void
	Start() {
		csInput _inputManager = csClassFetcher<csInput>.GetInstance();
		if (_inputManager) {
			_inputManager.AddListener(this);
		}
	}
	
	void
	RegisterInitialPosition() {
		this._initialPosition = this.transform ? this.transform.position : Vector3.zero;
		this._initialPositionRegistered = true;
	}

	/// <summary>
	/// The listener stays registered while the object is inactive or disabled, so those messages
	/// are dropped here.
	/// </summary>
	public override void
	UpdateListener(object[] _arguments) {
		if (!this.isActiveAndEnabled) {
			return;
		}
		csArgumentsReader _argumentsReader = new csArgumentsReader(_arguments);
		if (_argumentsReader != null) {
			if (_argumentsReader.HasKey(csInput.ARGUMENT_PANPOSITION2D)) {
				Vector2 _panPosition2D = (Vector2)_argumentsReader.GetValue(csInput.ARGUMENT_PANPOSITION2D);
				if (this.transform) {
					// The 2D touch location becomes x and y, with z set to zero.
					this.transform.position = _panPosition2D.x * Vector3.right + _panPosition2D.y * Vector3.up;
				}
			}
			// A message carrying both keys would end at the tap position, since it is applied
			// last.
			if (_argumentsReader.HasKey(csInput.ARGUMENT_TAPPOSITION2D)) {
				Vector2 _tapPosition2D = (Vector2)_argumentsReader.GetValue(csInput.ARGUMENT_TAPPOSITION2D);
				if (this.transform) {
					this.transform.position = _tapPosition2D.x * Vector3.right + _tapPosition2D.y * Vector3.up;
				}
			}
		}
	}
	
	public void
	Reset() {
		// The first call only records the position and moves nothing, so it must come while the
		// object is still at its starting place, before any input moves it.
		if (!this._initialPositionRegistered) {
			this.RegisterInitialPosition();
			return;
		}
		if (this.transform) {
			this.transform.position = this._initialPosition;
		}
		if (this._finger) {
			this._finger.position = this._initialPosition;
		}
	}
}
