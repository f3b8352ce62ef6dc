/*
 * Fills the My Page screen with the party's images and stats, and shows the gift box when rewards
 * remain. It shows a banner ad and an interstitial ad, picking the interstitial by whether the
 * player just returned from a dungeon and whether it was cleared. In the tutorial it also adds a
 * tutorial overlay as a child; Instance holds the most recently awakened manager.
 */
using jp.co.lanvivia.melvazo.ad;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using com.adjust.sdk;


namespace MyPage
{
	public class MyPageManager : MonoBehaviour
	{
        public static MyPageManager Instance;

		public Image characterImage;
		public Image[] sdCharacterImages = new Image[3];

		public NumberUI hpNumber;
		public NumberUI atkNumber;

        public MyPageTutorial tutorialPrefab;
        private MyPageTutorial tutorial;

        public GameObject giftBox;

		void Awake()
        {

            Instance = this;
            if (ParameterManager.IsTutorial)
            {
                tutorial = Instantiate(tutorialPrefab);
                tutorial.transform.SetParent(transform, false);
            }
        }

		void Start()
		{
			characterImage.sprite = ABManager.GetAssetFromAssetBundles<Sprite> (UnitManager.GetPartyUnit (0).baseData.unit_img_3_name);
			for (int i = 0; i < sdCharacterImages.Length; ++i)
			{
				// Party slot 0 supplies the large image, so the small images take the slots from 1
				// upward.
				sdCharacterImages [i].sprite = UnitManager.GetPartyUnit (i + 1).baseData.unit_img_2;
			}

			hpNumber.Set(UnitManager.GetHP());
			atkNumber.Set(UnitManager.GetAtk());

            // プレゼントボックスの確認
            giftBox.SetActive(AchievementManager.GetRemainRewardCount() > 0);

            AdManagerScript ads = AdManagerScript.Instance;

            ads.ShowBanner(AdManagerScript.BannerAdType.UNKNOWN, AdManagerScript.BannerAdType.ADFURI);

			if (ParameterManager.FromDungeonResult)
			{
                // The flag is cleared right away, so the result-based interstitial appears only on
                // the first visit after a dungeon.
                ParameterManager.FromDungeonResult = false;
				if (ParameterManager.IsClear)
				{
					ads.ShowInterstitial((bool _result) => {}, ads.imobileAdInfo.stageClear, true);
				}
				else
				{
					ads.ShowInterstitial((bool _result) => {}, ads.imobileAdInfo.gameOver, true);
				}
			}
			else
			{
				// 通常処理
				ads.ShowInterstitial((bool _result) => {}, string.Empty, true);
			}

		}

		public void OnPressGiftBox()
		{
			SoundManager.PlayPressSE();
    		SceneBase.MainSceneBase.LoadScene("05_Results");
		}
	}
}
