using UnityEngine;

public static class Inventory {
	
	// Kept in PlayerPrefs, so the counts are part of the save and go with SaveManager.ClearData
	private const string itemKey = "Inventory_";
	
	public static void AddItem (ItemType itemType) {
		PlayerPrefs.SetInt(itemKey + itemType, GetItemCount(itemType) + 1);
		PlayerPrefs.Save();
	}
	
	public static int GetItemCount (ItemType itemType) {
		return PlayerPrefs.GetInt(itemKey + itemType, 0);
	}
}
