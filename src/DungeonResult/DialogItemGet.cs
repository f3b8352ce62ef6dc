/*
 * Dialog presenting one obtained piece of equipment with its stats, rank art, rate text and
 * skills, plus a share button. Each SetEquipData resets isShared and captures a fresh screenshot
 * to share. The first share of each item grants either AP healing or 300 coins. Closing resumes
 * the result manager's dialog sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Soubi;
using jp.co.lanvivia.melvazo.ad;
using UnityEngine.Events;

namespace DungeonResult
{
	public class DialogItemGet : Dialog
	{
		public Text nameText;
		public Image baseImage;
		public Image equipImage;
		public Image rarityImage;
		public Text lvText;
		public Text atkText;
		public Text hpText;
		public Text rarityTextUp;
		public Text rarityTextBottom;

		public Sprite[] baseSprites;
		public Sprite[] raritySprites;

		public EquipSkillItem[] equipSkillItems;

		public GameObject apShareObject;
		public GameObject coinShareObject;

		private EquipData equipData;
		private bool isShared;

		public override void Open ()
		{
			base.Open ();

			StartCoroutine(ScreenShot.CaptureScreenShot());
		}

		public void SetEquipData(EquipData equipData)
		{
			this.equipData = equipData;

			nameText.text = equipData.baseData.equip_name;
			// equip_rank indexes both sprite arrays directly, so each array needs an entry for
			// every rank in use.
			baseImage.sprite = baseSprites[equipData.baseData.equip_rank];
			equipImage.sprite = equipData.baseData.img;
			rarityImage.sprite = raritySprites[equipData.baseData.equip_rank];
			lvText.text = equipData.lv.ToString();
			atkText.text = equipData.GetAtk().ToString();
			hpText.text = equipData.GetHP().ToString();

			// Splits on the newline character. The first two lines fill the upper and lower
			// labels, and a missing line leaves its label empty.
			var rateTexts = equipData.baseData.rate_text.Split("\n"[0]);
			rarityTextUp.text = rateTexts.Length >= 1 ? rateTexts[0] : string.Empty;
			rarityTextBottom.text = rateTexts.Length >= 2 ? rateTexts[1] : string.Empty;

			// Shows one skill slot per skill and hides the spare slots. Skills beyond the slot
			// count are not shown.
			for(int i = 0; i < equipSkillItems.Length; i++) {
				if(i < equipData.skills.Length) {
					equipSkillItems[i].gameObject.SetActive(true);
					equipSkillItems[i].Initialize(equipData.skills[i]);
				} else {
					equipSkillItems[i].gameObject.SetActive(false);
				}
			}

			// Only one reward badge is visible, chosen by APManager when the item is displayed.
			var isHealAP = APManager.IsHealApOnShare();
			apShareObject.SetActive(isHealAP);
			coinShareObject.SetActive(!isHealAP);

			isShared = false;

			StartCoroutine(ScreenShot.CaptureScreenShot());
		}

		// AD表示
		IEnumerator OnPressShareCoroutine()
		{
			// Waits one frame before requesting the interstitial. Its result callback does
			// nothing.
			yield return null;

			AdManagerScript.Instance.ShowInterstitial((bool _result) => { }, AdManagerScript.Instance.imobileAdInfo.snsShare);
		}

        public void OnPressShare(bool isHealAP)
		{
			SocialConnector.Share("レアな装備手に入れたよ！コレよりも珍しいの持ってる人いる？　https://share.example/game　＃ぷちらびドロップ報告", "", ScreenShot.GetScreenShotPath());
			StartCoroutine(OnPressShareCoroutine());

			// The reward and the achievement count apply once per displayed item. The share sheet
			// and the ad still run on every press.
			if(!isShared) {
				isShared = true;

				AchievementManager.IncreaseShareCount(1);

				if(isHealAP) {
					APManager.HealApOnShare();
				} else {
					CoinManager.IncreaseCoin(300);
				}
			}
		}

		public void OnPressClose()
		{
			DungeonResultManager.Instance.OnPressNextDialog();
		}
	}
}
