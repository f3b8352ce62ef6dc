/*
 * Equipment detail dialog: Initialize fills the name, frame, image, rarity, level, attack, HP and
 * skill rows from one EquipData.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soubi
{
	public class DialogItemDetail : Dialog
	{
		/// <summary>名前テキスト</summary>
		public Text nameText;
		/// <summary>ベース画像</summary>
		public Image baseImage;
		/// <summary>装備画像</summary>
		public Image equipImage;
		/// <summary>レアリティ画像</summary>
		public Image rarityImage;
		/// <summary>レベル文字</summary>
		public Text lvText;
		/// <summary>攻撃力文字</summary>
		public Text atkText;
		/// <summary>HP文字</summary>
		public Text hpText;
		/// <summary>ベースのスプライト</summary>
		public Sprite[] baseSprites;
		/// <summary>レアリティのスプライト</summary>
		public Sprite[] raritySprites;
		/// <summary>装備スキルアイテム</summary>
		public EquipSkillItem[] equipSkillItems;
		/// <summary>装備データ</summary>
		private EquipData equipData;
		
		/// <summary>初期化</summary>
		public void Initialize(EquipData equipData)
		{
			this.equipData = equipData;

			//テキストをセット
			nameText.text = equipData.baseData.equip_name;
			// equip_rank indexes both sprite arrays directly, so rank 0 uses the first sprite.
			baseImage.sprite = baseSprites[equipData.baseData.equip_rank];
			equipImage.sprite = equipData.baseData.img;
			rarityImage.sprite = raritySprites[equipData.baseData.equip_rank];
			lvText.text = equipData.lv.ToString();
			atkText.text = equipData.GetAtk().ToString();
			hpText.text = equipData.GetHP().ToString();

			//スキルをセット
			for(var i = 0; i < equipSkillItems.Length; i++)
			{
				// Shows one row for each of the item's skills, up to the number of rows; extra
				// rows are hidden.
				if(i < equipData.skills.Length)
				{
					equipSkillItems[i].gameObject.SetActive(true);
					equipSkillItems[i].Initialize(equipData.skills[i]);
				}
				else
				{
					equipSkillItems[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
