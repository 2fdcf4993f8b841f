/*
 * Shows the stored "Currency" total in a Text on this object, rereading PlayerPrefs every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayCurrency : MonoBehaviour
{
    private Text coinText;
    
    void Awake()
    {
        coinText = GetComponent<Text>();    
    }

    private void Update()
    {
        coinText.text = PlayerPrefs.GetInt("Currency",0).ToString();
    }
}
