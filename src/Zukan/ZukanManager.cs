/*
 * Collection screen. Start shows an interstitial, then creates one tile per unit and per equipment
 * in id order, initializing only the ones already obtained, and sets a completion rate text for
 * each. OnTabChange shows only the rate text for the active tab. Tiles for units not yet obtained
 * call OnPressUnlockItem, which shows an interstitial.
 */
using jp.co.lanvivia.melvazo.ad;
using UnityEngine;
using com.adjust.sdk;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Zukan
{
	public class ZukanManager : MonoBehaviour
	{
		/// <summary>シングルトンインスタンス</summary>
		private static ZukanManager instance;
		/// <summary>ユニットアイテムプレハブ</summary>
		public ZukanUnitItem unitItemPrefab;
		/// <summary>ユニットアイテムの親</summary>
		public RectTransform unitItemContent;
		/// <summary>装備アイテムプレハブ</summary>
		public ZukanEquipItem equipItemPrefab;
		/// <summary>装備アイテムの親</summary>
		public RectTransform equipItemContent;
		/// <summary>図鑑ユニットダイアログ</summary>
		public DialogZukanUnit dialogZukanUnit;
		/// <summary>達成率テキスト</summary>
		public Text[] completeRateTexts;

		/// <summary>シングルトンインスタンス</summary>
		public static ZukanManager Instance { get { return instance; } }

		/// <summary>初期化</summary>
		void Awake()
		{
			instance = this;
		}

		// Use this for initialization
		void Start()
		{
			AdManagerScript.Instance.ShowInterstitial((bool _result) => { }, string.Empty, true);

			//ユニットを生成
			var unitDatas = UnitManager.GetUnitBaseDataList().OrderBy(d => d.unit_id);
			foreach(var unitData in unitDatas)
			{
				var zukanUnitObj = Instantiate(unitItemPrefab);
				zukanUnitObj.transform.SetParent(unitItemContent, false);
				//取得済
				if(UnitManager.IsAddedHistory(unitData.unit_id))
					zukanUnitObj.Initialize(unitData);
			}
			
			// Integer percentage, truncated: 7 of 30 gives 700 / 30 = 23, shown as "23%".
			// Multiplying before dividing keeps small counts from becoming 0.
			completeRateTexts[0].text = (UnitManager.GetHistoryCount() * 100 / UnitManager.GetUnitBaseDataList().Length).ToString("D") + "%";

			//装備を生成
			var equipDatas = EquipManager.GetEquipBaseDataList().OrderBy(d => d.equip_id);
			foreach(var equipData in equipDatas)
			{
				var zukanEquipObj = Instantiate(equipItemPrefab);
				zukanEquipObj.transform.SetParent(equipItemContent, false);
				//取得済
				if(EquipManager.IsAddedHistory(equipData.equip_id))
					zukanEquipObj.Initialize(equipData);
			}
			
			// The same calculation for equipment, written to the second rate text.
			completeRateTexts[1].text = (EquipManager.GetHistoryCount() * 100 / EquipManager.GetEquipBaseDataList().Length).ToString("D") + "%";
		}
		
		public void OnPressUnlockItem()
		{
			AdManagerScript.Instance.ShowInterstitial((bool _result) => { }, string.Empty, true);
		}

		public void OnPressUnit(UnitBaseData unitData)
		{
			dialogZukanUnit.SetUnitData(unitData);
			dialogZukanUnit.Open();
		}

		public void OnTabChange(int id)
		{
			for(var i = 0; i < completeRateTexts.Length; i++)
			{
				// The index of each rate text matches a tab id: 0 for units and 1 for equipment.
				completeRateTexts[i].gameObject.SetActive(i == id);
			}
		}
	}
}
