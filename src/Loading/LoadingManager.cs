/*
 * Runs the loading screen. On start it sends an Adjust event, shows the current dungeon's title
 * image and a loading ad, then fills a gauge over waitSec seconds. Only after that wait is
 * isLoading cleared and loadingEndObject shown. Only then does OnPressNext react: it hides two
 * ads, waits one frame and loads the dungeon scene.
 */
using com.adjust.sdk;
using jp.co.lanvivia.melvazo.ad;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Loading
{
	public class LoadingManager : MonoBehaviour
	{
		/// <summary>読み込みゲージ</summary>
		public Gauge loadingGauge;
		/// <summary>タイトル画像イメージ</summary>
		public Image titleImage;
		/// <summary>ローディング終了時に有効化するオブジェクト</summary>
		public GameObject loadingEndObject;
		/// <summary>背景</summary>
		public RectTransform m_BackGroundRect;
		/// <summary>カメラ</summary>
		public Camera m_LoadingCamera;
		/// <summary>ロード中フラグ</summary>
		private bool isLoading = true;
		/// <summary>最低ロード時間</summary>
		public float waitSec = 5;

		// Use this for initialization
		void Start()
		{ 
			// Adjust用のイベントを送信
			AdjustEvent openEvent = new AdjustEvent("ADJUST_LOADING_EVENT_TOKEN");
			Adjust.trackEvent(openEvent);

			//ダンジョン名
			titleImage.sprite = DungeonHeaderManager.GetCurrentDungeonSet().main_header.dungeon_data.dungeon_title_img;
			// Resizes the image to its sprite's own size, since the sprite changes with the
			// dungeon.
			titleImage.SetNativeSize();
			
			// The progress callback does nothing; the gauge is driven by time alone.
			AdManagerScript.Instance.ShowLoadingAd((float _percent) => { }, m_BackGroundRect, m_LoadingCamera);

			// 一定秒数待機
			StartCoroutine(WaitCoroutine());
		}

		/// <summary>待機中</summary>
		private IEnumerator WaitCoroutine()
		{
			//ロード中
			isLoading = true;
			loadingEndObject.SetActive(false);

			//ゲージを進行
			var startTime = Time.time;
			// The gauge shows the elapsed fraction: with waitSec 5, it reads 0.4 after 2 seconds.
			// If waitSec is 0 or less, the loop never runs.
			while(startTime + waitSec > Time.time)
			{
				loadingGauge.Set((Time.time - startTime) / waitSec);
				yield return null;
			}
			// Sets exactly 1, because the last frame inside the loop always shows a value below 1.
			loadingGauge.Set(1f);

			//ロード完了
			isLoading = false;
			loadingEndObject.SetActive(true);
		}

		/// <summary>「始める」押下時</summary>
		public void OnPressNext()
		{
			//ロード中は反応しない
			if(isLoading)
				return;

			//SE再生
			SoundManager.PlayPressSE();

			StartCoroutine(OnPressNextCoroutine());
		}

		/// <summary>「始める」押下時</summary>
		private IEnumerator OnPressNextCoroutine()
		{
			AdManagerScript.Instance.HidePolymorphicsRMAd();
			AdManagerScript.Instance.HideFiveAd();

			// Leaves one frame between hiding the ads and loading the scene.
			yield return null;

			//メインシーンに遷移
			SceneBase.MainSceneBase.LoadScene("02_Dungeon");
		}
	}
}
