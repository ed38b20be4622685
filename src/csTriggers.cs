/*
 * Places _triggerFinish at _distanceVector times the distance: vector (0,0,2) and distance 5 give
 * local (0,0,10).
 */
using UnityEngine;
using UnityEngine.UI;

public class csTriggers : csComponent
{
    public Transform _triggerFinish = null;

    public Vector3 _distanceVector = Vector3.zero;

    public void SetTriggerFinish(float _distance)
    {
        if (_triggerFinish)
        {
            _triggerFinish.localPosition = _distanceVector * _distance;
        }
    }
}
