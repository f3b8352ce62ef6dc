/*
 * One achievement row: shows the title, the count against the required count, the reward title and
 * a state icon. A press passes the data to the ResultManager singleton, which either claims the
 * reward or shows the details.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Result
{
	public class AchievementItem : MonoBehaviour
	{
		/// <summary>タイトルテキスト</summary>
		public Text titleText;
		/// <summary>カウントテキスト</summary>
		public Text countText;
		/// <summary>報酬テキスト</summary>
		public Text rewardText;
		/// <summary>状態表示</summary>
		public Image stateImage;
		/// <summary>状態表示スプライト一覧</summary>
		public Sprite[] stateSprites;

		/// <summary>状態</summary>
		private int state;
		/// <summary>実績データ</summary>
		private AchievementData achievementData;

		/// <summary>実績データをセット</summary>
		public void SetAchievementData(AchievementData data)
		{
			achievementData = data;

			//タイトルテキストをセット
			titleText.text = achievementData.title;
			
			//達成回数をセット
			countText.text = AchievementManager.GetCount(achievementData) + "/" + AchievementManager.GetRequireCount(achievementData);

			//報酬をセット
			rewardText.text = achievementData.reward_title;

			//状態をセット
			state = (AchievementManager.IsCleared(achievementData) ? (AchievementManager.IsRewardReceived(achievementData) ? 2 : 1) : 0);
			stateImage.sprite = stateSprites[state];
			// A null sprite entry hides the icon for that state.
			stateImage.gameObject.SetActive(stateSprites[state] != null);
		}

		/// <summary>押下時</summary>
		public void OnPress()
		{
			ResultManager.Instance.OnPressAchievementItem(achievementData);
		}
	}
}
