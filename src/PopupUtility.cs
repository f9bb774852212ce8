/*
 * Spawns animated popups from AnimatedTexture assets in the Resources folder PopupItems. Each call
 * creates a new GameObject carrying either a TimedPopupObject, which destroys itself after a set
 * time, or a PersistentPopupObject, which is returned so the caller can hide or remove it. The
 * name-to-asset dictionary is built once, lazily, by Init. An unknown name logs an error; timed
 * calls then spawn nothing and persistent calls return null.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupUtility : MonoBehaviour {
	
	/// <summary>
	/// The dictionary is static, so it survives scene loads; null means Init has not run yet.
	/// </summary>
	private static Dictionary<string, AnimatedTexture> textureDictionary;
	private static string folderPath = "PopupItems";
	
	public static void Init () {
		if (textureDictionary == null) {
			// The dictionary is assigned before the loop, so if filling it fails, Init never
			// retries.
			textureDictionary = new Dictionary<string, AnimatedTexture>();
			
			Object[] textureArray = Resources.LoadAll(folderPath, typeof(AnimatedTexture));
			for (int i = 0; i < textureArray.Length; ++i) {
				// Dictionary.Add throws on a duplicate asset name, which stops the loading loop
				// early.
				textureDictionary.Add(textureArray[i].name, (AnimatedTexture) textureArray[i]);
			}
		}
	}
	
	public static AnimatedTexture GetPopup(string assetName) {
		// This loads directly and bypasses the dictionary; the as-cast yields null on a type
		// mismatch.
		return (Resources.Load(folderPath + "/" + assetName, typeof(AnimatedTexture)) as AnimatedTexture);
	}
	
	public static bool CheckTextureDictionary(string assetName) {
		// Before Init this reports false, even for assets that exist, because it never loads
		// anything.
		if (textureDictionary == null) return false;
		if (textureDictionary.ContainsKey(assetName)) return true;
		return false;
	}
	
	public static void DisplayTimedPopup(Rect pos, string assetName, float displayTime) {
		if (textureDictionary == null) Init();
		
		AnimatedTexture tempTexture;
		if (textureDictionary.TryGetValue(assetName, out tempTexture)) {
			GameObject go = new GameObject("TimedPopup_" + assetName);
			TimedPopupObject tpo = go.AddComponent<TimedPopupObject>();
			// The popup's GameObject lives in the current scene; its own timer destroys it.
			tpo.DisplayTimedPopup(pos, tempTexture, displayTime);
		} else {
			Debug.LogError(assetName + " loaded to null!");
		}
	}
	
	public static void DisplayTimedPopup(Rect pos, string assetName, float displayTime, int guiDepth) {
		if (textureDictionary == null) Init();
		
		AnimatedTexture tempTexture;
		if (textureDictionary.TryGetValue(assetName, out tempTexture)) {
			GameObject go = new GameObject("TimedPopup_" + assetName);
			TimedPopupObject tpo = go.AddComponent<TimedPopupObject>();
			// Same as the overload above, but this one also sets the GUI draw depth.
			tpo.DisplayTimedPopup(pos, tempTexture, displayTime, guiDepth);
		} else {
			Debug.LogError(assetName + " loaded to null!");
		}
	}
	
	public static void DisplayTimedPopup(Rect pos, string assetName, float displayTime, int guiDepth, float animationSpeed) {
		if (textureDictionary == null) Init();
		
		AnimatedTexture tempTexture;
		if (textureDictionary.TryGetValue(assetName, out tempTexture)) {
			GameObject go = new GameObject("TimedPopup_" + assetName);
			TimedPopupObject tpo = go.AddComponent<TimedPopupObject>();
			// The given speed replaces the texture's defaultSpeed.
			tpo.DisplayTimedPopup(pos, tempTexture, displayTime, guiDepth, animationSpeed);
		} else {
			Debug.LogError(assetName + " loaded to null!");
		}
	}
	
	public static PersistentPopupObject DisplayPersistentPopup(Rect pos, string assetName) {
		if (textureDictionary == null) Init();
		
		AnimatedTexture tempTexture;
		if (textureDictionary.TryGetValue(assetName, out tempTexture)) {
			GameObject go = new GameObject("PersistentPopup_" + assetName);
			PersistentPopupObject ppo = go.AddComponent<PersistentPopupObject>();
			ppo.DisplayPersistentPopup(pos, tempTexture);
			// The caller owns this handle and should call Remove() to destroy it.
			return ppo;
		} else {
			Debug.LogError(assetName + " loaded to null!");
		}
		// This return is reached only when the name lookup fails.
		return null;
	}
	
	public static PersistentPopupObject DisplayPersistentPopup(Rect pos, string assetName, int guiDepth) {
		if (textureDictionary == null) Init();
		
		AnimatedTexture tempTexture;
		if (textureDictionary.TryGetValue(assetName, out tempTexture)) {
			GameObject go = new GameObject("PersistentPopup_" + assetName);
			PersistentPopupObject ppo = go.AddComponent<PersistentPopupObject>();
			ppo.DisplayPersistentPopup(pos, tempTexture, guiDepth);
			return ppo;
		} else {
			Debug.LogError(assetName + " loaded to null!");
		}
		return null;
	}
	
	public static PersistentPopupObject DisplayPersistentPopup(Rect pos, string assetName, int guiDepth, float animationSpeed) {
		if (textureDictionary == null) Init();
		
		AnimatedTexture tempTexture;
		if (textureDictionary.TryGetValue(assetName, out tempTexture)) {
			GameObject go = new GameObject("PersistentPopup_" + assetName);
			PersistentPopupObject ppo = go.AddComponent<PersistentPopupObject>();
			ppo.DisplayPersistentPopup(pos, tempTexture, guiDepth, animationSpeed);
			return ppo;
		} else {
			Debug.LogError(assetName + " loaded to null!");
		}
		return null;
	}
	
	
}
