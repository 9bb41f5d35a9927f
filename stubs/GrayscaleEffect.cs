// Stand-in for GrayscaleEffect, the image effect that turns the picture grey while it is enabled;
// nothing is drawn here, so its enabled state is all there is.
public class GrayscaleEffect : UnityEngine.MonoBehaviour
{
}
