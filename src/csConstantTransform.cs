using UnityEngine;

/// <summary>
/// Moves and/or rotates this object at a constant rate per second, either directly on the transform
/// or through the rigidbody.
/// </summary>
public class csConstantTransform : csComponent {

	public bool _usePositionTransformation;
	public bool _useRotationTransformation;
	public Vector3 _positionTransformation;
	public Vector3 _rotationTransformation;
	public bool _useTimeScale = true;
	public bool _useRigidbodyMovement;
	Transform _transform;
	Rigidbody _rigidbody;
	float _updateLast;

	void
	Start() {
		this._transform = this.transform;
		this._rigidbody = this.GetComponent<Rigidbody>();
	}

	void
	OnEnable() {
		// The unscaled path measures from when the object was enabled, not from startup.
		this._updateLast = Time.realtimeSinceStartup;
	}

	void
	FixedUpdate() {
		if (!this._useRigidbodyMovement) {
			this.UpdateTransform();
		}
		else {
			this.UpdateRigidbody();
		}
		// Recorded after every step so the unscaled path measures real seconds since the previous
		// FixedUpdate; the first step after an enable measures from OnEnable.
		this._updateLast = Time.realtimeSinceStartup;
	}

	void
	UpdateTransform() {
		if (this._transform) {
			if (this._usePositionTransformation) {
				// With _useTimeScale off, motion follows wall-clock time and continues while
				// Time.timeScale is zero.
				this._transform.position += this._useTimeScale ? this._positionTransformation * Time.deltaTime : this._positionTransformation * (Time.realtimeSinceStartup - this._updateLast);
			}
			if (this._useRotationTransformation) {
				this._transform.eulerAngles += this._useTimeScale ? this._rotationTransformation * Time.deltaTime : this._rotationTransformation * (Time.realtimeSinceStartup - this._updateLast);
			}
		}
	}

	void
	UpdateRigidbody() {
		if (this._rigidbody) {
			if (this._usePositionTransformation) {
				this._rigidbody.MovePosition(this._rigidbody.position + this._positionTransformation * (this._useTimeScale ? Time.deltaTime : (Time.realtimeSinceStartup - this._updateLast)));
			}
			if (this._useRotationTransformation) {
				this._rigidbody.MoveRotation(this._rigidbody.rotation * Quaternion.Euler(this._rotationTransformation * (this._useTimeScale ? Time.deltaTime : (Time.realtimeSinceStartup - this._updateLast))));
			}
		}
	}
}
