/*
 * Stops this object's looping particle effect effectDuration seconds after each enable, including
 * child systems, and disables any CFX_Demo_Translate on the same object; re-enabling restarts the
 * countdown.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
#region Variables
	public float effectDuration = 2.5f;
	
	float durationTimer;
#endregion

#region Messages
	void OnEnable()
	{
		durationTimer = effectDuration;
	}

	void Update()
	{
		if(durationTimer > 0)
		{
			durationTimer -= Time.deltaTime;
			if( durationTimer <= 0.0f )
			{
				GetComponent<ParticleSystem>().Stop(true);
				CFX_Demo_Translate re = gameObject.GetComponent<CFX_Demo_Translate>();
				if(re != null) re.enabled = false;
			}
		}
	}
#endregion	
}
