/*
 * Switches the result screen's objects on and off: SetResultObjects hides the objects of the
 * previous list, keeps the new list and shows its objects.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The quiz result screen: shows the result objects of the quiz just completed.
/// </summary>
public class csActivityResult : csActivity
{
    private List<GameObject> _resultObjects;

    public override string GetName()
    {
        return "activityResult";
    }

    public override void UpdateUI(object[] _arguments)
    {
    }

    public void SetResultObjects(List<GameObject> _resultObjects)
    {
        // The old list is hidden before the field is replaced, or it would stay visible. Passing
        // the same list again hides it and then shows it. A null list shows nothing, and destroyed
        // entries are skipped.
        SetResultObjectsActive(false);
        this._resultObjects = _resultObjects;
        SetResultObjectsActive(true);
    }

    private void SetResultObjectsActive(bool _value)
    {
        if (_resultObjects != null)
        {
            foreach (GameObject _resultObject in _resultObjects)
            {
                if (_resultObject)
                {
                    _resultObject.SetActive(_value);
                }
            }
        }
    }
}
