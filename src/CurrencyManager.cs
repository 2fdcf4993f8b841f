/*
 * Adds coins to a total kept in PlayerPrefs under "Currency"; the first instance to wake becomes
 * the static Instance.
 */
using UnityEngine;

public class CurrencyManager : MonoBehaviour
{
    public static CurrencyManager Instance;

 
    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    public void AddCurrency(int amount)
    {
        int coinCount = PlayerPrefs.GetInt("Currency", 0);
        PlayerPrefs.SetInt("Currency", coinCount + amount);
    }
}
