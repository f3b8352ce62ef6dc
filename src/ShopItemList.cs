/*
 * Asset wrapping the array of ShopItemData assets, with no lookup methods.
 */
using UnityEngine;

public class ShopItemList : ScriptableObject
{
	public ShopItemData[] shop_item_data_list;
}
