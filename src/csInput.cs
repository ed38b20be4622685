/*
 * Turns TouchKit gestures into listener notifications. Start registers pinch, pan and tap
 * recognizers, and each recognized gesture sends the listeners an argument list keyed by the
 * constants here. A pinch sends its scale change, and a pan sends its translation and touch
 * position. A tap sends the collider, world point and screen position of whatever the main
 * camera's ray hits.
 */
using UnityEngine;

public class csInput : csSensor {
	
	/// <summary>
	/// These are the keys that listeners such as csMap and csFingerTracker look up, so changing a
	/// value changes what they receive.
	/// </summary>
	public const string ARGUMENT_PINCH = "pinch";
	public const string ARGUMENT_PAN = "pan";
	public const string ARGUMENT_PANPOSITION2D = "panposition2d";
	public const string ARGUMENT_TAPCOLLIDER = "tapcollider";
	public const string ARGUMENT_TAPPOSITION = "tapposition";
	public const string ARGUMENT_TAPPOSITION2D = "tapposition2d";
	
	void
	Start() {
		this.AddRecognizers();
	}

	protected void
	AddRecognizers() {
		TKPinchRecognizer _pinchRecognizer = new TKPinchRecognizer();
		_pinchRecognizer.gestureRecognizedEvent += (TKPinchRecognizer r) => {
			this.NotifyListeners(new csArgumentsBuilder().Add(csInput.ARGUMENT_PINCH, _pinchRecognizer.deltaScale).Build());
		};
		TouchKit.addGestureRecognizer(_pinchRecognizer);
		
		TKPanRecognizer _panRecognizer = new TKPanRecognizer(0.5f);
		// On iOS a pan needs two touches; on other platforms the recognizer's own default applies.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_panRecognizer.minimumNumberOfTouches = 2;
		}
		_panRecognizer.gestureRecognizedEvent += (TKPanRecognizer r) => {			
			this.NotifyListeners(new csArgumentsBuilder().Add(csInput.ARGUMENT_PAN, _panRecognizer.deltaTranslation).Add(csInput.ARGUMENT_PANPOSITION2D, _panRecognizer.touchLocation()).Build());
		};
		TouchKit.addGestureRecognizer(_panRecognizer);
		
		TKTapRecognizer _tapRecognizer = new TKTapRecognizer();
		_tapRecognizer.gestureRecognizedEvent += (TKTapRecognizer r) => {
			Vector2 _tapPosition = _tapRecognizer.startTouchLocation();
			Ray _tapRay = Camera.main.ScreenPointToRay(new Vector3(_tapPosition.x, _tapPosition.y, 0f));
			RaycastHit _tapRayHit;
			// A tap that hits no collider within 1000 units sends nothing, so listeners never get
			// a tap position over empty space.
			if (Physics.Raycast(_tapRay, out _tapRayHit, 1000f)) {
				this.NotifyListeners(new csArgumentsBuilder().Add(csInput.ARGUMENT_TAPCOLLIDER, _tapRayHit.collider).Add(csInput.ARGUMENT_TAPPOSITION, _tapRayHit.point).Add(ARGUMENT_TAPPOSITION2D, _tapRecognizer.touchLocation()).Build());
			}
		};
		TouchKit.addGestureRecognizer(_tapRecognizer);
	}
}
