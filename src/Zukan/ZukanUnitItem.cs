/*
 * Collection tile for one unit. Initialize is called only for units already obtained and shows the
 * frame and image. A press opens the detail view for an obtained unit, and otherwise calls
 * OnPressUnlockItem.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zukan
{
	public class ZukanUnitItem : MonoBehaviour
	{
		/// <summary>ベース画像</summary>
		public Image baseImage;
		/// <summary>ユニット画像</summary>
		public Image unitImage;
		/// <summary>ベース種類スプライト</summary>
		public Sprite[] baseSprites;

		/// <summary>ユニットデータ</summary>
		private UnitBaseData unitData;

		/// <summary>初期化</summary>
		public void Initialize(UnitBaseData unitData)
		{
			this.unitData = unitData;

			//ベース画像
			baseImage.sprite = baseSprites[unitData.evo_rank - 1];

			//ユニット画像
			unitImage.gameObject.SetActive(true);
			unitImage.sprite = unitData.unit_img_1;
		}

		/// <summary>ボタン押下時</summary>
		public void OnPress()
		{
			// unitData stays null when Initialize never ran, and that marks the tile as not yet
			// obtained.
			if(unitData != null)
				ZukanManager.Instance.OnPressUnit(unitData);
			else
				ZukanManager.Instance.OnPressUnlockItem();
		}
	}
}
