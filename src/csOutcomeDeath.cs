/*
 * Death outcome that adds a camera shake with chromatic aberration through the main camera's
 * csCamera, and restores the camera's earlier values when deactivated.
 */
using UnityEngine;

public class csOutcomeDeath : csOutcome
{
	private float _initialCameraShakeIntensity = 0.0f;
	private float _initialCameraChromaticAberration = 0.0f;

	public float _cameraShakeIntensity = 0.01f;
	public float _cameraChromaticAbberation = 32.0f;

	private csCamera _camera
	{
		get { return Camera.main != null ? Camera.main.GetComponent<csCamera>() : null; }
	}

	public override void ActivateOutcome()
	{
		base.ActivateOutcome();
		
		csCamera camera = _camera;

		if (camera)
		{
			// Only the latest activation's values are kept, so deactivating an instance that was
			// never activated sets both values to zero.
			_initialCameraShakeIntensity = camera.GetShakeIntensity();
			_initialCameraChromaticAberration = camera.GetChromaticAberration();

			camera.SetShakeIntensity(_cameraShakeIntensity);
			camera.SetChromaticAberration(_cameraChromaticAbberation);
			camera.StartShake();
		}
	}

	public override void DeactivateOutcome()
	{
		base.DeactivateOutcome();
		
		csCamera camera = _camera;

		if (camera)
		{
			camera.SetShakeIntensity(_initialCameraShakeIntensity);
			camera.SetChromaticAberration(_initialCameraChromaticAberration);
			camera.StopShake();
		}
	}
};
