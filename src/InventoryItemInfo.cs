/// <summary>
/// One inventory entry: the item's name, its sprite's name and how many are held. The icon is not
/// saved.
/// </summary>
[System.Serializable]
public class InventoryItemInfo
{
    public string itemName;
    public string itemSpriteName;
    public int itemAmount;
    [System.NonSerialized] public InventoryIcon icon;

    public InventoryItemInfo(string itemName, string itemSpriteName, int itemAmount)
    {
        this.itemName = itemName;
        this.itemSpriteName = itemSpriteName;
        this.itemAmount = itemAmount;
    }

    public void IncrementAmount()
    {
        itemAmount++;
    }

    public void DecrementAmount()
    {
        itemAmount--;
    }
}
