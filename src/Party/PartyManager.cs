/*
 * Party editing screen. Awake sets Instance. Start shows the party units in mainUnitItems, creates
 * the list items, fills them sorted by level and shows the party totals. A press selects an item,
 * and a press on a second item swaps units according to whether each is a party slot or a list
 * entry. A long press opens DialogUnit, and the sort button cycles the list order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Party
{
	public class PartyManager : MonoBehaviour
	{
		/// <summary>シングルトンインスタンス</summary>
		public static PartyManager Instance;
		/// <summary>メインユニットアイテム</summary>
		public UnitItem[] mainUnitItems;
		/// <summary>ユニットアイテムプレハブ</summary>
		public UnitItem unitItemPrefab;
		/// <summary>ユニットアイテムの親</summary>
		public Transform unitItemListContent;

		/// <summary>ユニットアイテム</summary>
		private UnitItem[] unitItems;
		/// <summary>選択中アイテム</summary>
		private UnitItem selectedUnitItem;

		/// <summary>現在選択中のソート種類</summary>
		private UNIT_SORT_TYPE currentSortType;

		/// <summary>ユニットのパラメータ表示ダイアログ</summary>
		public DialogUnit dialogUnit;

		/// <summary>ソート種類の表示</summary>
		public Image sortTypeImage;
		/// <summary>ソート種類のスプライト達</summary>
		public Sprite[] sortTypeSprites;

		/// <summary>HP表示テキスト</summary>
		public Text hpText;
		/// <summary>攻撃力表示テキスト</summary>
		public Text atkText;
		/// <summary>パーティユニットを一覧から除外するフラグ</summary>
		public bool removeMainUnitFromList;

		/// <summary>初期化</summary>
		void Awake()
		{
			Instance = this;
		}

		// Use this for initialization
		void Start()
		{
			//メインユニットアイテムを初期化
			for(var i = 0; i < mainUnitItems.Length; i++)
			{
				mainUnitItems[i].Initialize(UnitManager.GetPartyUnit(i));
			}

			//ユニットアイテムを初期化
			var count = UnitManager.GetUnitCount() - (removeMainUnitFromList ? mainUnitItems.Length : 0);
			unitItems = new UnitItem[count];
			for(var i = 0; i < count; i++)
			{
				unitItems[i] = Instantiate(unitItemPrefab);
				unitItems[i].transform.SetParent(unitItemListContent, false);
			}

			//表示ユニットを初期化
			OnSortTypeChange(UNIT_SORT_TYPE.LEVEL);

			//HPと攻撃力を表示
			SetHpAndAtk();
		}

		/// <summary>ソートタイプ変更時</summary>
		public void OnSortTypeChange(UNIT_SORT_TYPE sortType)
		{
			currentSortType = sortType;
			var units = UnitManager.GetUnitList(sortType);
			var count = 0;
			foreach(var unit in units)
			{
				// Skips party units when the flag is set, so the number of items filled matches
				// the count made in Start.
				if(!removeMainUnitFromList || !UnitManager.IsPartyUnit(unit))
				{
					unitItems[count].Initialize(unit);
					count++;
				}
			}
			
			// The enum's integer value indexes sortTypeSprites, so the array must follow the
			// enum's order.
			sortTypeImage.sprite = sortTypeSprites[(int)sortType];
		}

		/// <summary>ユニットアイテム押下時</summary>
		public void OnPressUnitItem(UnitItem unitItem)
		{
			//SE再生
			SoundManager.PlayPressSE();

			//選択中を解除
			if(selectedUnitItem != null)
				selectedUnitItem.SetSelected(false);

			//自身を2度押しした場合
			if(selectedUnitItem == unitItem)
			{
				selectedUnitItem = null;
			}
			else if(selectedUnitItem != null)
			{
				//パーティユニット同士のスワップ
				if(unitItem.isMainUnit && selectedUnitItem.isMainUnit)
				{
					//交換前の表示ユニットデータ
					var beforeMainID = unitItem.mainUnitID;
					var beforeMainUnit = unitItem.GetUnitData();
					var beforeSecondID = selectedUnitItem.mainUnitID;
					var beforeSecondUnit = selectedUnitItem.GetUnitData();

					//入れ替え
					UnitManager.SetPartyUnit(beforeMainID, beforeSecondUnit);
					UnitManager.SetPartyUnit(beforeSecondID, beforeMainUnit);

					//表示を入れ替え
					unitItem.Initialize(beforeSecondUnit);
					selectedUnitItem.Initialize(beforeMainUnit);
					
					//選択を解除
					selectedUnitItem = null;
				}
				//メインと一般ユニットのスワップ
				else if(unitItem.isMainUnit && !selectedUnitItem.isMainUnit)
				{
					//交換前の表示ユニットデータ
					var beforeMainID = unitItem.mainUnitID;
					var beforeSecondUnit = selectedUnitItem.GetUnitData();

					//入れ替え
					UnitManager.SetPartyUnit(beforeMainID, beforeSecondUnit);

					//表示を入れ替え
					unitItem.Initialize(beforeSecondUnit);

					//選択を解除
					selectedUnitItem = null;

					//リロード
					OnSortTypeChange(currentSortType);
					SetHpAndAtk();
				}
				//一般とメインのスワップ
				else if(!unitItem.isMainUnit && selectedUnitItem.isMainUnit)
				{
					//交換前の表示ユニットデータ
					var beforeMainID = selectedUnitItem.mainUnitID;
					var beforeSecondUnit = unitItem.GetUnitData();

					//入れ替え
					UnitManager.SetPartyUnit(beforeMainID, beforeSecondUnit);

					//表示を入れ替え
					selectedUnitItem.Initialize(beforeSecondUnit);

					//選択を解除
					selectedUnitItem = null;

					//リロード
					OnSortTypeChange(currentSortType);
					SetHpAndAtk();
				}
				//一般ユニット同士の場合
				else
				{
					//現在の選択ユニットを変更
					selectedUnitItem = unitItem;
				}
			}
			else
			{
				//現在の選択ユニットを変更
				selectedUnitItem = unitItem;
			}

			//選択状態を更新
			if(selectedUnitItem != null)
				selectedUnitItem.SetSelected(true);
		}

		/// <summary>ユニットアイテム長押し時</summary>
		public void OnLongPressUnitItem(UnitData unitData)
		{
			//ユニットの詳細を表示
			dialogUnit.SetUnitData(unitData);
			dialogUnit.Open();
		}

		/// <summary>
		/// Cycles the order LEVEL → ATK → HP → LEVEL; any other current value leaves the order
		/// unchanged.
		/// </summary>
		public void OnPressSortType()
		{
			//SE再生
			SoundManager.PlayPressSE();

			//変更
			switch(currentSortType)
			{
			case UNIT_SORT_TYPE.LEVEL:		OnSortTypeChange(UNIT_SORT_TYPE.ATK);		break;
			case UNIT_SORT_TYPE.ATK:		OnSortTypeChange(UNIT_SORT_TYPE.HP);		break;
			case UNIT_SORT_TYPE.HP:			OnSortTypeChange(UNIT_SORT_TYPE.LEVEL);		break;
			}
		}

		/// <summary>HPと攻撃力を表示</summary>
		private void SetHpAndAtk()
		{
			// The total texts are optional; a screen without them skips this.
			if(hpText == null || atkText == null)
				return;
			// "N0" adds group separators and no decimals in the current culture, for example
			// 12,345.
			hpText.text = UnitManager.GetHP().ToString("N0");
			atkText.text = UnitManager.GetAtk().ToString("N0");
		}

		/// <summary>装備変更時</summary>
		public void OnChangeEquips()
		{
			// Only the totals are redrawn here; list items are left as they are.
			SetHpAndAtk();
		}
	}
}
