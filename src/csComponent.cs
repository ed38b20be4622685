using UnityEngine;

/// <summary>
/// Base of the game's components, with Awake and OnDestroy for subclasses to extend.
/// </summary>
public class csComponent : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void OnDestroy()
    {
    }
}
