/*
 * Asset describing one shop entry: price, names, platform id strings, categories, item id and
 * count, buy limit and a linked unit.
 */
using UnityEngine;

public class ShopItemData : ScriptableObject
{
	public int shop_id;
	public int price;
	public string shop_name;
	public string comment;
	public string id_ios;
	public string id_android;
	public int apple_id;
	public int item_category;
	public int shop_category;
	public int item_id;
	public int num;
	public int buy_limit;
	
	public UnitBaseData unit_data;
}
