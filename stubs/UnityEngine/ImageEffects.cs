// Plain stand-ins for the image-effect scripts the camera carries: they hold their settings, no pixels are touched.

public class MinimalistVignetting : UnityEngine.MonoBehaviour
{
	public static MinimalistVignetting cameraFadeSingleton;

	public float vignetteIntensity, whiteOutIntensity, whiteOutOffset, blackOutIntensity;

	void Awake() { cameraFadeSingleton = this; }

	internal static void ResetState() { cameraFadeSingleton = null; }
}

public class BlurEffect : UnityEngine.MonoBehaviour
{
}
