using UnityEngine;

/// <summary>
/// Fetches the active T in the loaded scene, or null when there is none.
/// </summary>
public static class csClassFetcher<T> where T : Object
{
    public static T GetInstance()
    {
        return Object.FindObjectOfType<T>();
    }
}
