/*
 * Builds small scenes by hand, drives them through Scene's frames and Host, and checks that coin
 * totals and inventory counts reach their UI and come back after Host.Clear, when the same scene
 * is built again.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoinsAndInventoryTests : Scene
{
    private static Text BuildCoinScene()
    {
        GameObject bank = new GameObject("Bank");
        bank.AddComponent<CurrencyManager>();
        GameObject label = new GameObject("Coins");
        Text text = label.AddComponent<Text>();
        label.AddComponent<DisplayCurrency>();
        return text;
    }

    [Fact]
    public void CoinsAddedAreShownAndOutliveARestart()
    {
        Text text = BuildCoinScene();
        CurrencyManager.Instance.AddCurrency(5);
        CurrencyManager.Instance.AddCurrency(7);
        Frames(1);
        Assert.Equal("12", text.text);

        Host.Clear();
        text = BuildCoinScene();
        Frames(1);
        // No coins are added after the rebuild, so the expected 12 (5 plus 7) must come from what
        // was kept across Host.Clear.
        Assert.Equal("12", text.text);
    }

    private static LayoutGroup BuildInventoryScene()
    {
        GameObject icon = Host.Prefab(new GameObject("Icon"));
        icon.AddComponent<Image>();
        icon.AddComponent<InventoryIcon>();
        Host.Resource("Inventory/Icon", icon);
        Host.Resource("Inventory/Shell", new Sprite { name = "Shell" });
        Host.Resource("Inventory/Key", new Sprite { name = "Key" });

        LayoutGroup group = new GameObject("Icons").AddComponent<LayoutGroup>();
        // The manager stays inactive until Host.Set has given it the layout group, so that field
        // is set before it is activated.
        GameObject manager = Inactive("Inventory");
        manager.AddComponent<InventoryManager>();
        Host.Set(manager.GetComponent<InventoryManager>(), "iconLayoutGroup", group);
        manager.SetActive(true);
        return group;
    }

    private static Item BuildItem(string name)
    {
        GameObject pickUp = Inactive(name);
        Item item = pickUp.AddComponent<Item>();
        item.itemName = name;
        // Loads the sprite that BuildInventoryScene registered, so items must be built after that
        // scene, else Resources.Load gives null.
        item.itemSprite = Resources.Load<Sprite>("Inventory/" + name);
        return item;
    }

    private static Sprite[] IconSprites(LayoutGroup group)
    {
        return System.Array.ConvertAll(group.GetComponentsInChildren<Image>(), image => image.sprite);
    }

    [Fact]
    public void InventoryCountsShowsIconsAndIsRebuiltAfterARestart()
    {
        LayoutGroup group = BuildInventoryScene();
        Item shell = BuildItem("Shell");
        Item key = BuildItem("Key");
        InventoryManager inventory = InventoryManager.Instance;

        inventory.AddToInventory(shell);
        inventory.AddToInventory(shell);
        inventory.AddToInventory(key);
        Assert.Equal(2, inventory.GetItemInfo(shell).itemAmount);
        Assert.Equal(1, inventory.GetItemInfo(key).itemAmount);
        // Two adds of the shell count 2, yet one Shell icon is expected, so icons are expected one
        // per kind, in the order first added.
        Assert.Equal(new[] { "Shell", "Key" }, System.Array.ConvertAll(IconSprites(group), sprite => sprite.name));

        inventory.RemoveFromInventory(shell);
        inventory.RemoveFromInventory(key);
        Frames(1);
        Assert.Equal(1, inventory.GetItemInfo(shell).itemAmount);
        // Taking out the only key is expected to drop its entry and its icon, while the shell goes
        // from 2 to 1.
        Assert.Null(inventory.GetItemInfo(key));
        Assert.Equal(new[] { "Shell" }, System.Array.ConvertAll(IconSprites(group), sprite => sprite.name));

        Host.Clear();
        group = BuildInventoryScene();
        Assert.Equal(1, InventoryManager.Instance.GetItemInfo(shell).itemAmount);
        Assert.Equal(new[] { "Shell" }, System.Array.ConvertAll(IconSprites(group), sprite => sprite.name));

        Item ownedShell = BuildItem("Shell");
        ownedShell.gameObject.SetActive(true);
        // After the rebuild, an item the inventory still holds is expected to turn itself off when
        // activated, while the key, removed earlier, stays active.
        Assert.False(ownedShell.gameObject.activeSelf);
        Item newKey = BuildItem("Key");
        newKey.gameObject.SetActive(true);
        Assert.True(newKey.gameObject.activeSelf);
    }
}
