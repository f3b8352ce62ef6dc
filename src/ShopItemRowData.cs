/*
 * Asset listing rows, each pairing two ShopItemData references in the EnData and CoinData slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopItemRowData : ScriptableObject
{
	public List<Data> m_ItemDataList;

	[Serializable]
	public class Data
	{
		public ShopItemData EnData;
		public ShopItemData CoinData;
	}
}
