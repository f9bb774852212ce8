/*
 * Keeps progress and settings in PlayerPrefs under fixed keys, and each write method ends with
 * PlayerPrefs.Save. Progress is a set of flags stored as 1 (previous data, item pickups and
 * cutscenes by name, whale completed) plus a scene index and a load index. Settings are keyboard
 * input, quality, full screen and the two volumes. ClearData wipes everything but carries the
 * settings across.
 */
using UnityEngine;

public static class SaveManager {
	
	private const string previousDataKey = "PreviousData";
	/// <summary>
	/// The name is appended to the prefix, so two pickups with the same name share one flag.
	/// </summary>
	private const string itemPickUpKey = "ItemPickUp_";
	private const string cutSceneKey = "CutScene_";
	private const string sceneIndexKey = "SceneIndex";
	private const string loadIndexKey = "LoadIndex";
	private const string whaleCompletedKey = "WhaleCompleted";
	
	private const string keyboardInputKey = "KeyboardInput";
	private const string qualityKey = "Quality";
	private const string fullScreenKey = "FullScreen";
	private const string musicVolumeKey = "MusicVolume";
	private const string sfxVolumeKey = "SFXVolume";
	
	public static bool CheckPreviousData () {
		// Only a stored 1 counts; a missing key reads as 0, which gives false.
		return PlayerPrefs.GetInt(previousDataKey, 0) == 1;
	}
	
	public static void SetPreviousData () {
		PlayerPrefs.SetInt(previousDataKey, 1);
		PlayerPrefs.Save();
	}
	
	// Progress only: the settings are put back after everything else is deleted
	public static void ClearData () {
		// The five settings are judged present together by the keyboard key alone, since
		// SaveSettings writes all five at once. They are read before DeleteAll because afterwards
		// they would be gone.
		bool hasSettings = PlayerPrefs.HasKey(keyboardInputKey);
		int keyboardInput = PlayerPrefs.GetInt(keyboardInputKey);
		int quality = PlayerPrefs.GetInt(qualityKey);
		int fullScreen = PlayerPrefs.GetInt(fullScreenKey);
		float musicVolume = PlayerPrefs.GetFloat(musicVolumeKey);
		float sfxVolume = PlayerPrefs.GetFloat(sfxVolumeKey);
		
		PlayerPrefs.DeleteAll();
		
		if (hasSettings) {
			PlayerPrefs.SetInt(keyboardInputKey, keyboardInput);
			PlayerPrefs.SetInt(qualityKey, quality);
			PlayerPrefs.SetInt(fullScreenKey, fullScreen);
			PlayerPrefs.SetFloat(musicVolumeKey, musicVolume);
			PlayerPrefs.SetFloat(sfxVolumeKey, sfxVolume);
		}
		PlayerPrefs.Save();
	}
	
	public static void ItemPickUpTriggered (string name) {
		PlayerPrefs.SetInt(itemPickUpKey + name, 1);
		PlayerPrefs.Save();
	}
	
	public static bool CheckItemPickedUp (string name) {
		return PlayerPrefs.GetInt(itemPickUpKey + name, 0) == 1;
	}
	
	public static void CutSceneTriggered (string name) {
		PlayerPrefs.SetInt(cutSceneKey + name, 1);
		PlayerPrefs.Save();
	}
	
	public static bool CheckCutscene (string name) {
		return PlayerPrefs.GetInt(cutSceneKey + name, 0) == 1;
	}
	
	public static void SaveLoadLocation (int sceneIndex, int loadIndex) {
		PlayerPrefs.SetInt(sceneIndexKey, sceneIndex);
		PlayerPrefs.SetInt(loadIndexKey, loadIndex);
		PlayerPrefs.Save();
	}
	
	public static int GetSceneIndex () {
		// With no saved location this gives scene 0 and load index −1, so callers can tell
		// "nothing saved" by the load index.
		return PlayerPrefs.GetInt(sceneIndexKey, 0);
	}
	
	public static int GetLoadIndex () {
		return PlayerPrefs.GetInt(loadIndexKey, -1);
	}
	
	public static void SetWhaleCompleted () {
		PlayerPrefs.SetInt(whaleCompletedKey, 1);
		PlayerPrefs.Save();
	}
	
	public static bool CheckWhaleCompleted () {
		return PlayerPrefs.GetInt(whaleCompletedKey, 0) == 1;
	}
	
	public static void SaveSettings () {
		PlayerPrefs.SetInt(keyboardInputKey, InputManager.UseKeyboardInput ? 1 : 0);
		// Stored as the enum's integer value and cast back in LoadSettings.
		PlayerPrefs.SetInt(qualityKey, (int)QualitySettings.currentLevel);
		PlayerPrefs.SetInt(fullScreenKey, Screen.fullScreen ? 1 : 0);
		PlayerPrefs.SetFloat(musicVolumeKey, PauseMenu.MusicVolume);
		PlayerPrefs.SetFloat(sfxVolumeKey, PauseMenu.SFXVolume);
		PlayerPrefs.Save();
	}
	
	// Leaves the current values where nothing was saved
	public static void LoadSettings () {
		if (PlayerPrefs.HasKey(keyboardInputKey)) InputManager.UseKeyboardInput = PlayerPrefs.GetInt(keyboardInputKey) == 1;
		if (PlayerPrefs.HasKey(qualityKey)) QualitySettings.currentLevel = (QualityLevel)PlayerPrefs.GetInt(qualityKey);
		if (PlayerPrefs.HasKey(fullScreenKey)) Screen.fullScreen = PlayerPrefs.GetInt(fullScreenKey) == 1;
		if (PlayerPrefs.HasKey(musicVolumeKey)) PauseMenu.MusicVolume = PlayerPrefs.GetFloat(musicVolumeKey);
		if (PlayerPrefs.HasKey(sfxVolumeKey)) PauseMenu.SFXVolume = PlayerPrefs.GetFloat(sfxVolumeKey);
	}
}
