// Stands in for Unity's Standard Assets image effect VignetteAndChromaticAberration, used by
// csCamera and csOutcomeDeath: it only holds the value; nothing is rendered.
namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour
    {
        public float chromaticAberration;
    }
}
