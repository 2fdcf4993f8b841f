/*
 * Keeps item counts keyed by item name, shows one icon per entry in a layout group, and saves the
 * whole list as JSON in PlayerPrefs after each add or remove. Entries store the sprite's name, and
 * icons load the sprite from Resources under Inventory/, so sprite assets must sit there under
 * that name. The saved list and its icons are restored in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class InventoryManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first manager to wake; later ones keep their own data but don't replace it.
    /// </summary>
    public static InventoryManager Instance;
    [SerializeField] private LayoutGroup iconLayoutGroup;

    public Inventory Inventory = new Inventory();
    private string inventoryString = "Inventory";
    private GameObject inventoryIconPrefab;

    public void AddToInventory(Item newItem)
    {
        // A new name gets an entry with amount 1 and an icon, while a repeat only raises the
        // count. For example, picking up the same item twice gives one entry with amount 2.
        if (GetItemInfo(newItem) == null)
        {
            InventoryItemInfo newItemInfo = new InventoryItemInfo(newItem.itemName, newItem.itemSprite.name, 1);
            Inventory.Items.Add(newItemInfo);

            AddToGroup(newItemInfo);
        }
        else
        {
            GetItemInfo(newItem).IncrementAmount();
        }
        UpdateJson();
    }

    public void AddToGroup(InventoryItemInfo newItem)
    {
        GameObject icon = Instantiate(inventoryIconPrefab, iconLayoutGroup.transform);
        InventoryIcon ic = icon.GetComponent<InventoryIcon>();
        newItem.icon = ic;
        ic.SetIconImage(Resources.Load<Sprite>("Inventory/" + newItem.itemSpriteName));
        LayoutRebuilder.MarkLayoutForRebuild(iconLayoutGroup.transform as RectTransform);
    }

    public void RemoveFromGroup(InventoryItemInfo info)
    {
        // Every entry with a matching name loses its icon, not just the one passed in.
        foreach (var item in Inventory.Items)
        {
            if (item.itemName == info.itemName)
            {
                Destroy(item.icon.gameObject);
                item.icon = null;
            }
        }
        LayoutRebuilder.MarkLayoutForRebuild(iconLayoutGroup.transform as RectTransform);
    }

    public InventoryItemInfo GetItemInfo(Item item)
    {
        foreach (var itemInfo in Inventory.Items)
        {
            if (itemInfo.itemName == item.itemName)
            {
                return itemInfo;
            }
        }
        return null;
    }

    public bool HasItemInInventory(Item item)
    {
        foreach (var itemInfo in Inventory.Items)
        {
            if (itemInfo.itemName == item.itemName)
            {
                return true;
            }
        }
        return false;
    }

    public void RemoveFromInventory(Item item)
    {
        // A name not in the list changes nothing, though the JSON is still saved. The break after
        // Remove leaves the loop before it moves on over the changed list.
        foreach (var itemInfo in Inventory.Items)
        {
            if (itemInfo.itemName == item.itemName)
            {
                itemInfo.DecrementAmount();
                if (itemInfo.itemAmount == 0)
                {
                    RemoveFromGroup(itemInfo);
                    Inventory.Items.Remove(itemInfo);
                    break;
                }
            }
        }
        UpdateJson();
    }


    private void Awake()
    {
        if (Instance == null)
            Instance = this;


        RetrieveInventory();
    }

    private void RetrieveInventory()
    {
        // The prefab must be loaded before AddToGroup instantiates icons for the restored entries.
        inventoryIconPrefab = Resources.Load<GameObject>("Inventory/Icon");

        string json = PlayerPrefs.GetString(inventoryString, string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            Inventory = JsonUtility.FromJson<Inventory>(json);

            foreach (var item in Inventory.Items)
            {
                AddToGroup(item);
            }
        }
    }

    private void UpdateJson()
    {
        string json = JsonUtility.ToJson(Inventory);
        PlayerPrefs.SetString(inventoryString, json);
    }
}
