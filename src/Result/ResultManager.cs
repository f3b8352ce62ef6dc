/*
 * Achievements screen. Start shows an interstitial, fills three tabs through Reload, then opens
 * tab 2 when rewards are waiting and tab 1 otherwise. Reload splits achievements into all, reached
 * and not reached, with unclaimed reached ones listed first. SetItems reuses the rows of each
 * list. A press claims a waiting reward and reloads, or else opens the detail dialog.
 */
using com.adjust.sdk;
using jp.co.lanvivia.melvazo.ad;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Result
{
	public class ResultManager : MonoBehaviour
	{
		/// <summary>シングルトンインスタンス</summary>
		private static ResultManager instance;
		/// <summary>実績アイテムプレハブ</summary>
		public AchievementItem achievementItemPrefab;
		/// <summary>全てコンテンツ</summary>
		public RectTransform contentAll;
		/// <summary>達成コンテンツ</summary>
		public RectTransform contentReached;
		/// <summary>未達成コンテンツ</summary>
		public RectTransform contentNoReached;
		/// <summary>タブ</summary>
		public TabGroup tab;
		/// <summary>実績詳細ダイアログ</summary>
		public DialogAchievementDetail dialogAchievementDetail;

		/// <summary>全て</summary>
		private List<AchievementItem> allItemList = new List<AchievementItem>();
		/// <summary>達成</summary>
		private List<AchievementItem> reachedItemList = new List<AchievementItem>();
		/// <summary>未達成</summary>
		private List<AchievementItem> noReachedItemList = new List<AchievementItem>();

		/// <summary>シングルトンインスタンス</summary>
		public static ResultManager Instance { get { return instance; } }

		/// <summary>初期化</summary>
		void Awake()
		{
			instance = this;
		}

		// Use this for initialization
		void Start()
		{
			// The interstitial's result callback does nothing.
			AdManagerScript.Instance.ShowInterstitial((bool _result) => { }, string.Empty, true);

			//再読み込み
			Reload();

			//報酬受け取り可能な場合は達成タブを表示
			if(AchievementManager.GetRemainRewardCount() > 0)
				tab.OnPress(2);
			else
				tab.OnPress(1);
		}

		/// <summary>再読み込み</summary>
		public void Reload()
		{
			//全実績
			var achievements = AchievementManager.GetAchievementList();
			// The sort key is 0 for unclaimed and 1 for claimed. OrderBy is stable, so the
			// original order is kept inside each group.
			var reached = achievements.Where(d => AchievementManager.IsCleared(d))
									  .OrderBy(d => AchievementManager.IsRewardReceived(d) ? 1 : 0)
									  .ToArray();
			var noReached = achievements.Where(d => !AchievementManager.IsCleared(d)).ToArray();

			//アイテムをセット
			SetItems(allItemList, achievements, contentAll);
			SetItems(reachedItemList, reached, contentReached);
			SetItems(noReachedItemList, noReached, contentNoReached);
		}

		/// <summary>
		/// Each list only grows: rows beyond the current data are hidden and kept for reuse. With 5
		/// rows and 3 data, rows 3 and 4 are hidden.
		/// </summary>
		private void SetItems(List<AchievementItem> list, AchievementData[] datas, RectTransform content)
		{
			while(list.Count < datas.Length)
			{
				var item = Instantiate(achievementItemPrefab);
				item.transform.SetParent(content, false);
				list.Add(item);
			}

			for(var i = 0; i < list.Count; i++)
			{
				if(i < datas.Length)
				{
					list[i].gameObject.SetActive(true);
					list[i].SetAchievementData(datas[i]);
				}
				else
				{
					list[i].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>受け取り</summary>
		public void OnPressAchievementItem(AchievementData data)
		{
			//報酬受け取り可能
			if(AchievementManager.IsCleared(data) && !AchievementManager.IsRewardReceived(data))
			{
				//報酬を付与
				AchievementManager.GetReward(data);
				// Reloads after granting, so the row states and the reached order show the claim.
				DialogMessage.Open("報酬として\n" + data.reward_title + "\nを受け取りました");

				//リロード
				Reload();
			}
			//詳細表示
			else
			{
				dialogAchievementDetail.SetAchievementData(data);
				dialogAchievementDetail.Open();
			}
		}
	}
}
