/*
 * Asset that lists the store's consumable and non-consumable purchases, gem packs and gem-to-coin
 * exchanges, and maps item names to in-app product ids. Each lookup method builds its dictionary
 * from the serialized array on its first call and reuses it afterward, so later edits to the
 * arrays are not seen.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ShopConfig", menuName = "ScriptableObject/ShopConfig")]
public class ShopConfig : ScriptableObject
{
    [Header("Cac goi NonComsumable")]
    public NonComsumableItem[] listNonComsumable;

    [Header("Cac goi NonComsumable")]
    public ComsumableItem[] listComsumable;

    [Header("Cac goi gem")]
    public GemPack[] listGemPack;

    [Header("Cac goi coin")]
    public GemToCoinExchange[] listGemToCoinExchange;

    private Dictionary<NonComsumableItemName, string> dicNonComsumable;

    private Dictionary<ComsumableItemName, string> dicComsumable;

    public int valueFreeGemWatchAds
    {
        // Integer Random.Range excludes the upper bound, so each read returns a fresh value from 5
        // to 10. Two reads can differ.
        get { return Random.Range(5, 11); }
    }

    public string GetNonComsumableInAppId(NonComsumableItemName name)
    {
        // Built lazily on first use. Dictionary.Add throws if listNonComsumable repeats an
        // itemName.
        if (dicNonComsumable == null)
        {
            dicNonComsumable = new Dictionary<NonComsumableItemName, string>();
            for (int i = 0; i < listNonComsumable.Length; i++)
            {
                dicNonComsumable.Add(listNonComsumable[i].itemName, listNonComsumable[i].inAppId);
            }
        }

        string id = string.Empty;
        // TryGetValue sets its out value to null when the name is absent, so an unknown name
        // returns null rather than the empty string.
        dicNonComsumable.TryGetValue(name, out id);

        return id;
    }

    public string GetComsumableInAppId(ComsumableItemName name)
    {
        if (dicComsumable == null)
        {
            dicComsumable = new Dictionary<ComsumableItemName, string>();
            for (int i = 0; i < listComsumable.Length; i++)
            {
                dicComsumable.Add(listComsumable[i].itemName, listComsumable[i].inAppId);
            }
        }

        string id = string.Empty;
        // Same as the non-consumable lookup: an unknown name returns null, and a repeated itemName
        // throws while the dictionary is built.
        dicComsumable.TryGetValue(name, out id);

        return id;
    }

    [System.Serializable]
    public class NonComsumableItem
    {
        public NonComsumableItemName itemName;
        public string inAppId;
    }

    [System.Serializable]
    public class ComsumableItem
    {
        public ComsumableItemName itemName;
        public string inAppId;
    }

    [System.Serializable]
    public class GemToCoinExchange
    {
        public int gemPay;
        public int coinReceive;
    }

    [System.Serializable]
    public class GemPack
    {
        public string inAppId;
        public int gemNumber;
    }
}
