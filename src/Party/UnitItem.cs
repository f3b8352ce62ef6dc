/*
 * Tile for one unit, used both for party slots (isMainUnit, with mainUnitID as the party index)
 * and for list entries. Initialize draws the rank-based frame, image and level and clears the
 * selection. SetSelected switches the highlight and the image. Press and long press are passed on
 * to PartyManager.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Party
{
	public class UnitItem : MonoBehaviour
	{
		/// <summary>ベース画像</summary>
		public Image baseImage;
		/// <summary>ユニット画像</summary>
		public Image unitImage;
		/// <summary>レベルベース画像</summary>
		public Image lvBaseImage;
		/// <summary>レベル</summary>
		public NumberUI lv;
		/// <summary>選択状態画像</summary>
		public GameObject selected;
		/// <summary>ベース種類スプライト</summary>
		public Sprite[] baseSprites;
		/// <summary>レベルベーススプライト</summary>
		public Sprite[] lvBaseSprites;

		/// <summary>ユニットデータ</summary>
		private UnitData unitData;
		/// <summary>選択フラグ</summary>
		private bool isSelected;
		/// <summary>メインユニットフラグ</summary>
		public bool isMainUnit;
		/// <summary>メインユニットインデックス</summary>
		public int mainUnitID;

		/// <summary>ユニットデータをセット</summary>
		public void Initialize(UnitData unitData)
		{
			this.unitData = unitData;

			//ベース画像
			baseImage.sprite = baseSprites[unitData.baseData.evo_rank - 1];

			//ユニット画像
			unitImage.sprite = unitData.baseData.unit_img_1;

			//レベルベース
			lvBaseImage.sprite = lvBaseSprites[unitData.baseData.evo_rank - 1];

			//レベル
			lv.Set(unitData.lv);

			//未選択状態にする
			isSelected = false;
			selected.SetActive(false);
		}

		/// <summary>押下時</summary>
		public void OnPress()
		{
			// List entries for units already in the party ignore presses; party slots always pass
			// the press on.
			if(!isMainUnit && UnitManager.IsPartyUnit(unitData))
				return;

			PartyManager.Instance.OnPressUnitItem(this);
		}

		/// <summary>選択中状態を変更</summary>
		public void SetSelected(bool value)
		{
			isSelected = value;
			selected.SetActive(isSelected);
			// unit_img_2 is used while selected and unit_img_1 otherwise, matching Initialize.
			unitImage.sprite = (isSelected ? unitData.baseData.unit_img_2 : unitData.baseData.unit_img_1);
		}

		/// <summary>ユニットデータ取得</summary>
		public UnitData GetUnitData()
		{
			return unitData;
		}

		/// <summary>長押し時</summary>
		public void OnLongPress()
		{
			PartyManager.Instance.OnLongPressUnitItem(unitData);
		}
	}
}
