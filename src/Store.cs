using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes the prices of the shop's offers and of the special offer into their texts.
/// </summary>
public class Store : MonoBehaviour
{
    public static Store Instance;

    [SerializeField]
    Text[] shopPriceTexts;
    [SerializeField]
    string[] shopPrices;
    [SerializeField]
    Text[] specialOfferPriceTexts;
    [SerializeField]
    string[] specialOfferPrices;

    void Awake()
    {
        Instance = this;
    }

    public void SetShopPrices()
    {
        setPrices(shopPriceTexts, shopPrices);
    }

    public void SetSpecialOfferPrices()
    {
        setPrices(specialOfferPriceTexts, specialOfferPrices);
    }

    void setPrices(Text[] texts, string[] prices)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].text = prices[i];
        }
    }
}
