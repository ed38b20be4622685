// Stands in for the NativeShare plugin (the phone's share sheet), used by csShare: it prints the
// text it was handed.
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    public void ShareScreenshotWithText(string _text)
    {
        Debug.Log("Shared a screenshot with the text: " + _text);
    }
}
