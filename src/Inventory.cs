using System.Collections.Generic;

/// <summary>
/// The saved inventory: one entry for each item name.
/// </summary>
[System.Serializable]
public class Inventory
{
    public List<InventoryItemInfo> Items = new List<InventoryItemInfo>();
}
