/*
 * Shows the player's locked treasures as a reusable list of item views, tracks one selected item,
 * and lets the player open it with a magic loupe or sell it for coins. Open, a successful open and
 * a confirmed sale all call Reload, which rebuilds the list from EquipManager and clears the
 * selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Kantei
{
	public class DialogKantei : Dialog
	{
		/// <summary>
		/// Set in Awake, so it stays null until this dialog has awoken.
		/// </summary>
		public static DialogKantei Instance;

		public Text dateText;
		public Text commentText;
		public Text magicLoupeText;
		public LockedTreasureItem treasureItemPrefab;
		public RectTransform content;

		private LockedTreasureItem currentItem;

		public DungeonResult.DialogItemGet dialogItemGet;
		public Dialog dialogConfirmSell;
		public Dialog treasureBoxEffect;
		public Animator treasureBoxAnimator;

		public AudioClip seOpenTreasure;
		public AudioClip seItemGet;

		List<LockedTreasureItem> itemList = new List<LockedTreasureItem>();

		protected override void Awake()
		{
			base.Awake();
			Instance = this;
		}

		protected override void Start()
		{
			base.Start();
		}

		public override void Open()
		{
			base.Open();
			Reload();
		}

		private void Reload()
		{
			LockedTreasure[] lockedTreasures = EquipManager.GetLockedTreasureList();
			// Views are only added, never destroyed: with 5 treasures and 3 views, 2 are created;
			// with 2 treasures, views 3 to 5 are hidden and kept for reuse.
			while (itemList.Count < lockedTreasures.Length)
			{
				var newItem = Instantiate(treasureItemPrefab);
				newItem.transform.SetParent(content, false);
				itemList.Add(newItem);
			}
			// 余分な treasureItem を非表示にする
			for (int i = 0; i < itemList.Count; i++)
			{
				if (i < lockedTreasures.Length)
				{
					itemList[i].Initialize(lockedTreasures[i]);
					itemList[i].gameObject.SetActive(true);
				}
				else
				{
					itemList[i].gameObject.SetActive(false);
				}
			}

			// Cleared because the formerly selected view may now show a different treasure.
			currentItem = null;
			dateText.text = string.Empty;
			commentText.text = string.Empty;
			magicLoupeText.text = EquipManager.MagicLoupe.ToString();

			EquipManager.RemoveAllNewFlagLockedTreasure();
			FooterManager.SetBadgeCount(0);
		}

		public void OnPressItem(LockedTreasureItem item)
		{
			SoundManager.PlayPressSE();
			if (currentItem != item)
			{
				if (currentItem != null)
				{
					currentItem.SetSelected(false);
				}
				currentItem = item;
				currentItem.SetSelected(true);
				dateText.text = item.TreasureData.dateTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
				commentText.text = DungeonHeaderManager.GetDungeonSetName(item.TreasureData.dungeonID) + "で入手した";
			}
		}

		public void OnPressOpen()
		{
			if (currentItem == null)
				return;

			// Nothing happens unless a loupe is spent; the equipment shown by dialogItemGet opens
			// only after the box effect's callback runs.
			if (EquipManager.DecreaseMagicLoupe(1))
			{
				EquipData oepnedEquip = EquipManager.OpenLockedTreasure(currentItem.TreasureData);
				dialogItemGet.SetEquipData(oepnedEquip);

				// Clearing first stops callbacks from earlier opens from stacking.
				treasureBoxEffect.ClearCallback();
				treasureBoxEffect.AddCallback(() =>
				{
					SoundManager.PlaySE(seItemGet);
					dialogItemGet.Open();
				});

				SoundManager.PlaySE(seOpenTreasure);
				treasureBoxAnimator.SetTrigger("Open");
				treasureBoxEffect.Open();

				Reload();
			}
		}

		public void OnPressSell()
		{
			if (currentItem == null)
				return;
			dialogConfirmSell.Open();
		}

		public void OnPressConfirmSell()
		{
			// No selection check here; this relies on OnPressSell having required a selected item.
			CoinManager.IncreaseCoin(100);
			EquipManager.RemoveLockedTreasure(currentItem.TreasureData);
			dialogConfirmSell.Close();
			Reload();
		}
	}
}
