// Stand-in for the Standard Assets image effect BlurEffect, which UI_script switches off on the
// main camera: a MonoBehaviour with nothing of its own.
public class BlurEffect : UnityEngine.MonoBehaviour
{
}
