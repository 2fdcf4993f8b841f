using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The icon of one inventory entry, shown on the Image on this object.
/// </summary>
public class InventoryIcon : MonoBehaviour
{
    private Image iconImage;

    private void Awake()
    {
        iconImage = GetComponent<Image>();
    }

    public void SetIconImage(Sprite sprite)
    {
        iconImage.sprite = sprite;
    }
}
