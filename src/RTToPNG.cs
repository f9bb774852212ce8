/*
 * On pressing I, saves the target render texture as imageName.png in the persistent data folder,
 * replacing any file of that name.
 */
using UnityEngine;
using System.IO;

public class RTToPNG : MonoBehaviour {
	public RenderTexture targetTexture;
	public string imageName;
	
	void Start () {
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.I))
		{
			// ReadPixels reads from the active render texture, so it is set first and cleared
			// afterwards.
			RenderTexture.active = targetTexture;
			
			Texture2D pngReader = new Texture2D(targetTexture.width, targetTexture.height);
			pngReader.ReadPixels(new Rect(0, 0, targetTexture.width, targetTexture.height), 0, 0);
			pngReader.Apply();
			
			byte[] bytes = pngReader.EncodeToPNG();
			Destroy(pngReader);
			File.WriteAllBytes(Application.persistentDataPath + "/" + imageName + ".png", bytes);
			
			Debug.Log(Application.persistentDataPath + "/" + imageName + ".png");
			
			RenderTexture.active = null;
		}
	}
}
