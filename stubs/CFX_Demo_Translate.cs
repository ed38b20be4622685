// Stands in for CFX_Demo_Translate, the effect mover of the Cartoon FX demo, which
// CFX_AutoStopLoopedEffect disables: a plain component that can be disabled.
public class CFX_Demo_Translate : UnityEngine.MonoBehaviour
{
}
