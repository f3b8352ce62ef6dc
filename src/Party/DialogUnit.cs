/*
 * Unit detail dialog. SetUnitData fills the name, images, level progress, stats, equipment slots
 * and skills from one UnitData, and registers the skill area's page callback. Open then
 * initializes the skill area, so the data is set first, as PartyManager does. Pressing equipment
 * opens an item list dialog for the same unit. OnChangeEquips redraws stats and slots after a
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Party
{
	public class DialogUnit : Dialog
	{
		/// <summary>ユニット名</summary>
		public Text nameText;
		/// <summary>属性イメージ</summary>
		public Image elementImage;
		/// <summary>ユニットイメージ</summary>
		public Image unitImage;
		/// <summary>フレーバーテキスト</summary>
		public Text flavorText;
		/// <summary>レベルテキスト</summary>
		public Text lvText;
		/// <summary>次のレベルテキスト</summary>
		public Text nextText;
		/// <summary>HPテキスト</summary>
		public Text hpText;
		/// <summary>攻撃力テキスト</summary>
		public Text atkText;
		/// <summary>スキルエリア</summary>
		public FixedScrollRect tabArea;
		/// <summary>スキルエリアのページ画像</summary>
		public Image[] tabAreaPointImages;
		/// <summary>スキルエリアのページスプライト</summary>
		public Sprite[] tabAreaPointSprites;
		/// <summary>属性スプライト群</summary>
		public Sprite[] elementSprites;
		/// <summary>ユニットデータ</summary>
		private UnitData unitData;
		/// <summary>スキルアイテム</summary>
		public SkillItem[] skillItems;

		/// <summary>ユニットの装備一覧</summary>
		public Soubi.EquipItem[] equipSlots;

		/// <summary>装備追加・削除ダイアログ</summary>
		public Soubi.DialogItemList dialogItemList;

		/// <summary>ユニットデータをセット</summary>
		public void SetUnitData(UnitData unitData)
		{
			this.unitData = unitData;

			nameText.text = unitData.baseData.unit_name;
			unitImage.sprite = ABManager.GetAssetFromAssetBundles<Sprite>(unitData.baseData.unit_img_3_name);
			// element is 1-based: element 1 uses elementSprites[0].
			elementImage.sprite = elementSprites[unitData.baseData.element - 1];
			flavorText.text = unitData.baseData.text;
			lvText.text = "Lv." + unitData.lv;
			var remainder = unitData.GetRemainderExp();
			var nextExp = unitData.GetNextExp();
			// A negative value from either call shows dashes instead of numbers. Example: nextExp
			// 100 and remainder 30 give "Next    70/100".
			if(remainder >= 0 && nextExp >= 0)
			{
				nextText.text = "Next    " + (nextExp - remainder) + "/" + nextExp;
			}
			else
			{
				nextText.text = "Next    ---/---";
			}
			hpText.text = "HP:" + unitData.GetHP();
			atkText.text = "ATK:" + unitData.GetAtk();

			//装備をセット
			for(var i = 0; i < equipSlots.Length; i++)
			{
				// Slots pair with unitData.equips by index, so equips needs at least as many
				// entries as there are slots.
				equipSlots[i].Initialize(unitData.equips[i]);
			}

			//スキルをセット
			for(var i = 0; i < skillItems.Length; i++)
			{
				// Skill items past the end of the unit's learn table are hidden. Each shown item
				// gets the current level so it can decide whether to show its unlock label.
				if(i < unitData.baseData.skill_learn_table.skill_learn_items.Length)
				{
					skillItems[i].gameObject.SetActive(true);
					skillItems[i].Initialize(unitData.baseData.skill_learn_table.skill_learn_items[i], unitData.lv);
				}
				else
				{
					skillItems[i].gameObject.SetActive(false);
				}
			}

			//スクロールリスナーを登録
			tabArea.SetItemChangedAction(OnTabAreaScrolled);
		}

		/// <summary>表示</summary>
		public override void Open()
		{
			base.Open();
			// Runs after base.Open, so the skill area is initialized each time the dialog opens.
			tabArea.Initialize();
		}

		/// <summary>スキルエリアスクロール</summary>
		public void OnTabAreaScrolled(int id)
		{
			for(var i = 0; i < tabAreaPointImages.Length; i++)
			{
				// Sprite 1 marks the page whose index equals id; all other markers get sprite 0.
				tabAreaPointImages[i].sprite = tabAreaPointSprites[i == id ? 1 : 0];
			}
		}

		/// <summary>スキルエリアページ画像押下時</summary>
		public void OnPressTabAreaPoint(int id)
		{
			// Moves the skill area to the page of the pressed marker.
			tabArea.SetCurrentItem(id);
		}

		/// <summary>装備押下時</summary>
		public void OnPressEquip()
		{
			dialogItemList.Initialize(unitData);
			dialogItemList.Open();
		}

		/// <summary>装備変更時</summary>
		public void OnChangeEquips()
		{
			// Only stats and slots are redrawn; the name, level and skills do not depend on
			// equipment.
			hpText.text = "HP:" + unitData.GetHP();
			atkText.text = "ATK:" + unitData.GetAtk();

			//装備をセット
			for(var i = 0; i < equipSlots.Length; i++)
			{
				equipSlots[i].Initialize(unitData.equips[i]);
			}
		}
	}
}
