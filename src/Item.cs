/*
 * Describes a collectible by name and sprite; when enabled with PickUpOnlyOnce set, it hides
 * itself if the inventory already holds an item of the same name.
 */
using UnityEngine;

[System.Serializable]
public class Item : MonoBehaviour
{
    public string itemName;
    public Sprite itemSprite;
    [Tooltip("If true and the inventory manager already has this item, it will disable itself")]
    public bool PickUpOnlyOnce = true;
    


    private void OnEnable()
    {
        if (PickUpOnlyOnce && InventoryManager.Instance.HasItemInInventory(this))
        {
            gameObject.SetActive(false);
        }
    }

}
