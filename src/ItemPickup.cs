/*
 * Lets the on-foot player pick up an item by pressing X inside its trigger. Collecting adds it to
 * the inventory, plays two sounds, shows the message, records pickupName in the save and destroys
 * the pickup. On later loads Awake removes it at once if the save already lists that name.
 */
using UnityEngine;

// Handles the behavior of item pickups, and what triggers that behavior
[RequireComponent(typeof(Collider))]
public class ItemPickup : MonoBehaviour
{
    public ItemType itemType;

    protected bool inZone;

    const string sfxName = "ItemRustle";
    const string chimeName = "Item Jingle - Harp";

    /// <summary>
    /// This is the key stored in the save, so each pickup needs its own value, or collecting one
    /// also removes the others that share it.
    /// </summary>
    public string pickupName = "PLEASE CHANGE ME OR DIE";
    public string message = string.Empty;

    protected void Awake()
    {
        if (SaveManager.CheckItemPickedUp(pickupName))
        {
            Destroy(gameObject);
        }
    }

    protected void Update()
    {
        if (inZone && InputManager.GetButtonDown(Button.X))
        {
            Collect();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Entry counts only while the on-foot controller is present, but exit clears the zone
        // regardless of controller.
        if(other.tag == "OnFootPlayer" && ControllerSwitcher.controllerSwitcherSingleton.onFootController)
        {
            inZone = true;
            HelpPopups.popupSingleton.ShowPersistentInstruction("Pickup Item", "PressX", 400);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag == "OnFootPlayer")
        {
            inZone = false;
            HelpPopups.popupSingleton.RemovePersistentInstructions();
        }
    }

    public void Collect()
    {
        HelpPopups.popupSingleton.RemovePersistentInstructions();

        AudioManager.PlayClipAtPoint(OnFootController.onFootSingleton.myTransform.position, sfxName);
        AudioManager.PlayClipAtPoint(OnFootController.onFootSingleton.myTransform.position, chimeName);

        Inventory.AddItem(itemType);

        HelpPopups.popupSingleton.DisplayItemCollected(message);

        // Recorded before the destroy so the Awake check skips this pickup the next time the scene
        // loads.
        SaveManager.ItemPickUpTriggered(pickupName);

        Destroy(gameObject);
    }
}
