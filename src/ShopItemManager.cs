/*
 * Records how many times each shop_id was bought and stores that history in PlayerPrefs as a
 * Base64 flat int array plus a pair count. The history drives filtering: an item with buy_limit
 * above zero disappears once its count reaches the limit. Buy grants the item, increments its
 * count and saves the history again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ShopItemManager : MonoBehaviour
{
    public static ShopItemManager Instance;
    public ShopItemRowData shopUnitRowData;
    public ShopItemRowData shopItemRowData;
    public ShopItemList shopItemList;

    /// <summary>
    /// Maps shop_id to the number of purchases.
    /// </summary>
    private Dictionary<int, int> purchaseHistory = new Dictionary<int, int>();

    void Awake()
    {
        Instance = this;
    }
    
    public static void Save()
    {
        List<int> saveList = new List<int>();

        // Flattened as key, value pairs: {5:2, 8:1} becomes [5,2,8,1] with count 2.
        foreach (var keyPair in ShopItemManager.Instance.purchaseHistory)
        {
            saveList.Add(keyPair.Key);
            saveList.Add(keyPair.Value);
        }
        PlayerPrefs.SetString("SHOP_HISTORY", Utility.ToBase64String(saveList.ToArray()));
        PlayerPrefs.SetInt("SHOP_HISTORY_NUM", ShopItemManager.Instance.purchaseHistory.Count);
    }

    public static void Load()
    {
        // ショップ購入履歴
        {
            int shopHistoryNum = PlayerPrefs.GetInt("SHOP_HISTORY_NUM", 0);
            // A count of 0 or nothing saved leaves the history empty without reading the string.
            if (shopHistoryNum > 0)
            {
                string shopHistoryStr = PlayerPrefs.GetString("SHOP_HISTORY", string.Empty);
                int[] shopHistoryList = Utility.ToIntArrayFromBase64String(shopHistoryStr);

                int index = 0;
                for (int i = 0; i < shopHistoryNum; i++)
                {
                    int key = shopHistoryList[index++];
                    int num = shopHistoryList[index++];
                    // Adds to whatever history is already held rather than replacing it.
                    ShopItemManager.Instance.purchaseHistory.Add(key, num);
                }
            }
        }
    }

    /// <summary>
    /// A row is included at most once: its EnData is checked first and its CoinData only if EnData
    /// did not add it. buy_limit 0 or less means unlimited; with limit 3, history 2 includes the
    /// row and history 3 excludes it.
    /// </summary>
    public static List<ShopItemRowData.Data> GetShopItemRowData(ShopItemRowData _root)
    {
        List<ShopItemRowData.Data> results = new List<ShopItemRowData.Data>();
        int iMax = _root.m_ItemDataList.Count;
        for (int i = 0; i < iMax; i++)
        {
            var d = _root.m_ItemDataList[i];
            bool isAdd = false;
            if (d.EnData != null)
            {
                if (d.EnData.buy_limit <= 0 || d.EnData.buy_limit > ShopItemManager.GetParchaseHistory(d.EnData.shop_id))
                {
                    results.Add(d);
                    isAdd = true;
                }
            }
            if (d.CoinData != null && !isAdd)
            {
                if (d.CoinData.buy_limit <= 0 || d.CoinData.buy_limit > ShopItemManager.GetParchaseHistory(d.CoinData.shop_id))
                {
                    results.Add(d);
                }
            }
        }

        return results;
    }

    public static ShopItemData[] GetShopItemDataList()
    {
        // Same buy-limit rule as the row filter, applied to each item in the list.
        return Instance.shopItemList.shop_item_data_list.Where(d => d.buy_limit <= 0 || d.buy_limit > GetParchaseHistory(d.shop_id)).ToArray();
    }

    public static ShopItemData GetShopItemDataFromID(string itemId)
    {
        if (string.IsNullOrEmpty(itemId))
        {
            return null;
        }
        // Matches the Android product id exactly and returns null when there is no match.
        return Instance.shopItemList.shop_item_data_list.FirstOrDefault(d => itemId.Equals(d.id_android));
    }

    public static int GetParchaseHistory(int shopId)
    {
        int result = 0;
        // On a miss TryGetValue leaves result at 0, so unbought items count as 0.
        Instance.purchaseHistory.TryGetValue(shopId, out result);
        return result;
    }

    public static void Buy(ShopItemData itemData)
    {
        if (itemData == null)
        {
            return;
        }
        // Only category 1 and the two known consumable item_ids grant anything; other items are
        // still counted in the history.
        switch (itemData.item_category)
        {
            case 1: // 仲間
                UnitManager.CreateNewUnit(itemData.unit_data.unit_id);
                break;
            case 2: // 消費
                switch (itemData.item_id)
                {
                    case 1: // 魔法のルーペ
                        EquipManager.IncreaseMagicLoupe(itemData.num);
                        break;
                    case 2: // APポーション
                        APManager.IncreaseAPPotion(itemData.num);
                        break;
                }
                break;
        }

        int num = 0;
        // The entry is removed and added again with the incremented count, e.g. 2 becomes 3, and
        // the history is saved on every purchase.
        if (Instance.purchaseHistory.TryGetValue(itemData.shop_id, out num))
        {
            Instance.purchaseHistory.Remove(itemData.shop_id);
        }
        num++;
        Instance.purchaseHistory.Add(itemData.shop_id, num);
        Save();
    }

    public static string[] GetItemIDList()
    {
        // Items without an Android id are left out.
        return Instance.shopItemList.shop_item_data_list.Where(d => !string.IsNullOrEmpty(d.id_android)).Select(d => d.id_android).ToArray();
    }
}
