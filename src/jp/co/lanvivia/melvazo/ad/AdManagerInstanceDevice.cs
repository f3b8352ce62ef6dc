using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace jp.co.lanvivia.melvazo.ad
{
	/// <summary>
	/// デバイス用のクラスです.
	/// </summary>
	public class AdManagerInstanceDevice : AdManagerScript
	{
		/// <summary>
		/// Shared by the interstitial counters and the background-return counter: every third
		/// qualifying event shows an ad.
		/// </summary>
		private const int INTERSTITIAL_INTERVAL = 3;    // 全画面広告のインターバル.
		/// <summary>
		/// A uniform roll at or above this value picks Adfurikun, below it GoodAd, giving each
		/// about half the calls.
		/// </summary>
		private const float INTERSTITIAL_LOTTERY = 0.5f;

		/// <summary>
		/// Holds only the latest caller; a second ExecInterstitial before the first ad closes
		/// replaces it, and the earlier callback never runs.
		/// </summary>
		private UnityAction<bool> m_InterstitialCallBackEvent;

		private FiveAdW320H180 m_FRAd;  // Fiveセンター広告.
		
		private BannerBase m_BannerTop;
		private BannerBase m_BannerBottom;

		// 全画面広告.
		private Dictionary<string, ImobileInterstitial> m_ImobileInstScript;

		/// <summary>
		/// Counts interval requests that name a spot, kept apart from the no-spot count so the two
		/// kinds reach the interval independently.
		/// </summary>
		private int m_FullScreenAdCnt;                  // フルスクリーン広告再生回数.
		private int m_InterstitialAdCnt;                // インタースティシャル広告再生回数.
		private int m_BackgroundAdCnt;					// バックグラウンド復帰回数.

		/// <summary>
		/// HideFiveAd does nothing until this is set, so Remove is only called on an ad that
		/// ShowFiveAd has placed.
		/// </summary>
		private bool m_IsShowFiveAd;					// Five広告を表示したかどうか.

		/// <summary>
		/// Set on the first InitPolymorphicRMAd call; later calls only reload the RM ad instead of
		/// initialising it again.
		/// </summary>
		private bool m_PolymorphicRMAdInitialize;        // ポリモーフィクスのRM広告[初期化済みか?].

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Update()
		{
			// Polls the reward video state once per frame so its callback runs on the main thread
			// instead of inside the SDK callback.
			m_RewardVideoScript.Execute();
		}

		/// <summary>
		/// アプリケーションのアクティブ状態が変更された時に呼ばれます
		/// </summary>
		/// <param name="_pauseStatus"></param>
		void OnApplicationPause(bool _pauseStatus)
		{
			// Only a resume (pause false) counts; going to the background does not.
			if(!_pauseStatus)
			{
				// With an interval of 3, the third, sixth and so on return from the background
				// shows a GoodAd ad.
				m_BackgroundAdCnt++;
				if( m_BackgroundAdCnt >= INTERSTITIAL_INTERVAL )
				{
					m_BackgroundAdCnt = 0;
					// 再開時にGoodAD全画面広告を表示.
					com.revolab.goodad.GoodAdBinding.showRandom();
				}
			}
		}

		/// <summary>
		/// Five右広告を生成する処理
		/// </summary>
		FiveAdW320H180 CreateFiveAdRectangleInstance()
		{
			// The side is 91% of the screen width but never more than the height; a 1080x1920
			// screen gives min(982, 1920) = 982.
			FiveAdW320H180 _fa = new FiveAdW320H180(m_FiveAdInfo.slotId, Mathf.Min((int)(Screen.width * 0.91f), Screen.height));
			// A fresh listener goes with each instance, because the instance is replaced after
			// every failure or hide.
			_fa.SetListener(new AdManagerFiveAdListener());
			return _fa;
		}

		#region 広告初期化処理

		/// <summary>
		/// iMobile広告の初期化処理です.
		/// </summary>
		void ImobileInitialize()
		{
			// iMobile広告の為のディクショナリ作成.
			m_ImobileInstScript = new Dictionary<string, ImobileInterstitial>();

			// 配列設定.
			List<string> _key = new List<string>();
			// Each spot ID becomes a dictionary key, so two equal IDs in the info asset make Add
			// throw.
			_key.Add( m_ImobileAdInfo.gameOver );
			_key.Add( m_ImobileAdInfo.stageClear );
			_key.Add( m_ImobileAdInfo.snsShare );

			// キー数分のインスタンスを生成.
			for( int i = 0; i < _key.Count; i++ )
			{
				// インスタンスの登録.
				ImobileInterstitial _inst = new ImobileInterstitial( _key[i] );
				// ExecInterstitial only routes a spot ID to iMobile when it is one of these keys;
				// any other ID goes to the random lottery.
				m_ImobileInstScript.Add( _key[i], _inst );
			}

			// 登録したい消費者のゲームオブジェクト名（エクスポートしたXcodeプロジェクトのUnityインスタンス名と動的に合わせる）を指定して下さい.
			IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);
		}

		/// <summary>
		/// ポリモーフィクス広告の初期化処理です.
		/// </summary>
		void PolymorphicsInitialize()
		{
			// ポリモーフィクス広告の初期化処理.
			PolymorphicAd.PolymorphicAdTestModeEnable( false );
			// Passing the GameObject name lets the SDK send its events to the OnAdPip methods on
			// this object by name.
			PolymorphicAd.PolymorphicAdInitPipAd( m_PolymorphicsAdInfo.wipeUnitId, this.gameObject.name );
		}

		#endregion

		#region 広告実行処理

		/// <summary>
		/// 各広告の初期化処理を実行します.
		/// </summary>
		public override void Initialize()
		{
			// 値のリセット.
			m_IsShowFiveAd = false;
			// The later steps need gameObject.name and this object's components, so this method
			// must run after Awake has loaded the info assets.
			m_PolymorphicRMAdInitialize = false;

			// Five広告を配置する場合は必ず実行してください。ゲーム起動時でOKです。
			gameObject.AddComponent<FiveAdObject>();

			// Five広告の初期化
			Random.seed = (int)Utility.ToUnixTime(System.DateTime.Now);
			// FiveAd.Initialize has to run before CreateFiveAdRectangleInstance below, which
			// builds an ad on the configured SDK.
			FiveAdConfig _config = new FiveAdConfig( m_FiveAdInfo.appId );
			_config.formats.Add(FiveAdFormat.FullScreen);	// 全画面動画広告を使う場合は追加する
			_config.isTest = false;
			FiveAd.Initialize(_config, gameObject);
			FiveAd.EnableLoading(true);

			// Five広告のInstanceの取得
			m_FRAd = CreateFiveAdRectangleInstance();
			// Loading now lets ShowFiveAd find the ad in the LOADED state when the loading screen
			// appears.
			m_FRAd.LoadAd();	// 広告表示に必要な情報を先に取得しておくメソッドの呼び出し（他にも ShowAd という広告を表示する自動でロードするメソッドがあります）

			// iMobile初期化.
			ImobileInitialize();

			// ポリモーフィクス初期化処理.
			PolymorphicsInitialize();

			// 動画広告の初期化.
			if( m_RewardVideoScript != null )
			{
				// This object becomes the target of the SDK's MovieRewardCallback messages.
				m_RewardVideoScript.Initialize( this.gameObject );
			}
		}

		/// <summary>
		/// バナー広告の表示をします.
		/// </summary>
		public override void ShowBanner( BannerAdType _top, BannerAdType _bottom )
		{
			// Returns only when both banners exist; a side whose banner exists is not built again.
			if( m_BannerTop != null && m_BannerBottom != null ) { return; }

			// バナー広告の表示.
			if( _top != BannerAdType.UNKNOWN && m_BannerTop == null )
			{
				// バナー広告を生成します.
				m_BannerTop = AdUtilityScript.CreateBannerInstance( _top, BannerPosition.TOP );

				// バナー広告の表示.
				ShowBannerInstance( m_BannerTop );
			}

			// 下部広告の表示.
			if( _bottom != BannerAdType.UNKNOWN && m_BannerBottom == null )
			{
				// バナー広告を生成します.
				m_BannerBottom = AdUtilityScript.CreateBannerInstance( _bottom, BannerPosition.BOTTOM );

				// バナー広告を表示します.
				ShowBannerInstance( m_BannerBottom );
			}
		}

		/// <summary>
		/// バナー広告の非表示をします.
		/// </summary>
		/// <param name="_position"></param>
		public override void HideBanner( BannerPosition _position )
		{
			// UNKNOWN falls through to the default case and hides the bottom banner.
			switch( _position )
			{
				// 上部と下部のバナー広告非表示.
				case BannerPosition.BOTH:
				{
					// バナー広告の非表示.
					HideBannerInstance(m_BannerTop);
					HideBannerInstance(m_BannerBottom);
					break;
				}

				// 上部のバナー広告非表示.
				case BannerPosition.TOP:
				{
					// バナー広告の非表示.
					HideBannerInstance(m_BannerTop);
					break;
				}
				
				// 下部のバナー広告非表示.
				case BannerPosition.BOTTOM:
				default:
				{
					// バナー広告の非表示.
					HideBannerInstance(m_BannerBottom);
					break;
				}
			}
		}

		/// <summary>
		/// バナー広告表示処理.
		/// </summary>
		/// <param name="_base"></param>
		void ShowBannerInstance( BannerBase _base )
		{
			if( _base == null ) { return; }
			_base.Show();
		}

		/// <summary>
		/// バナー広告非表示処理.
		/// </summary>
		/// <param name="_base"></param>
		void HideBannerInstance( BannerBase _base )
		{
			if( _base == null ) { return; }
			_base.Hide();
		}

		/// <summary>
		/// 全画面広告の表示をします.
		/// </summary>
		public override void ShowInterstitial(UnityAction<bool> _callback, string _spotId = "", bool _useInterval = false )
		{
			// インターバルを使用するかどうか.
			if( _useInterval )
			{
				// spotIdの指定が無かったら.
				if( string.IsNullOrEmpty( _spotId ) )
				{
					// The no-spot count goes up even on calls that show nothing; with interval 3,
					// calls 3, 6, 9 show an ad.
					m_InterstitialAdCnt++;
					// 表示されたインターバルの回数と。指定のインターバル間隔と同じなら表示.
					if( m_InterstitialAdCnt >= INTERSTITIAL_INTERVAL )
					{
						m_InterstitialAdCnt = 0;
						// 全画面広告実行.
						ExecInterstitial( _callback, _spotId );
					}
				}
				else 
				{
					m_FullScreenAdCnt++;
					if( m_FullScreenAdCnt >= INTERSTITIAL_INTERVAL )
					{
						m_FullScreenAdCnt = 0;
						// 全画面広告実行.
						ExecInterstitial( _callback, _spotId );
					}
				}
			}
			else
			{
				// 全画面広告実行.
				ExecInterstitial( _callback, _spotId );
			}
		}
		
		/// <summary>
		/// 全画面広告.
		/// </summary>
		void ExecInterstitial( UnityAction<bool> _callback, string _spotId )
		{
			// コールバックの登録.
			m_InterstitialCallBackEvent = _callback;
			// spotIdが空なら.
			if( string.IsNullOrEmpty( _spotId ) || !m_ImobileInstScript.ContainsKey( _spotId ) )
			{
				// Random.Range over floats includes both ends, so values from 0.5 to 1.0 pick
				// Adfurikun.
				float _num = Random.Range( 0.0f, 1.0f );
				if( _num >= INTERSTITIAL_LOTTERY )
				{
					// The result comes back through AdfurikunIntersAdClose or
					// AdfurikunIntersAdNotDisplayed, which run the stored callback.
					AdfurikunUtility.instance.showIntersAd(this.gameObject, 0);
				}
				else
				{
					// No GoodAd result comes back, so the stored callback runs once the ad is asked for.
					com.revolab.goodad.GoodAdBinding.showRandom();
					CallInterstitialEvent( true );
				}
			}
			else
			{
				// Ends in imobileSdkAdsSpotDidClose, which reports success, or
				// imobileSdkAdsSpotDidFail, which reports failure.
				m_ImobileInstScript[ _spotId ].Show();
			}
		}

		/// <summary>
		/// GoodAD広告の表示に失敗したら.
		/// </summary>
		public override void GoodADShowFailed()
		{
			// アドフリくんのインタースティシャル広告を表示.
			AdfurikunUtility.instance.showIntersAd(this.gameObject, 0);
		}

		/// <summary>
		/// 報酬付き動画広告の再生をします.
		/// </summary>
		public override void PlayRewardVideo( UnityAction<bool, string> _callback )
		{
			if( m_RewardVideoScript != null )
			{
				m_RewardVideoScript.PlayRewardVideo( _callback );
			}
		}


		/// <summary>
		/// Five広告を表示します
		/// </summary>
		public override void ShowFiveAd( UnityAction<float> _callback )
		{
			// Only a loaded ad is shown; FAILED gets a new load, and every state other than LOADED
			// falls back to an interstitial.
			if (m_FRAd.GetState () == FiveAdState.LOADED)
			{
				// Five広告の表示とポジション指定
				m_IsShowFiveAd = true;
				// The width and height from the SDK are integers, so the halves below round down.
				int _fiveAdW = m_FRAd.GetWidth();
				int _fiveAdH = m_FRAd.GetHeight();
				// On a 1080-wide screen with a 982 ad, x = 540 - 491 = 49.
				int _fiveAdPosX = (int)( ( Screen.width / 2 - _fiveAdW / 2 ) * 1.0f );
				// The y offset is scaled by 1.04, moving the ad a little below centre; on a 1920
				// screen with 982 height, (960-491)*1.04 = 487.
				int _fiveAdPosY = (int)( ( Screen.height / 2 - _fiveAdH / 2 ) * 1.04f );
				// add(x, y)で座標指定ができる
				m_FRAd.Add(_fiveAdPosX, _fiveAdPosY);

				// ロード演出開始.
				StartCoroutine( ExecFiveAd( _callback ) );
			}
			else if (m_FRAd.GetState () == FiveAdState.FAILED)
			{
				// 広告を取得できていなかった時は再取得.
				m_FRAd = CreateFiveAdRectangleInstance();
				// The new ad loads for the next loading screen while this one shows an
				// interstitial instead.
				m_FRAd.LoadAd();

				// インタースティシャル表示
				ShowInterstitial( ( _result ) => {

					// 演出を終了する.
					_callback( 100.0f );
				}, string.Empty, false );
			}
			else
			{
				// インタースティシャル表示
				ShowInterstitial( ( _result ) => {

					// 演出を終了する.
					_callback( 100.0f );
				}, string.Empty, false );
			}
		}
		
		/// <summary>
		/// Five広告を非表示で新しい広告を取得する
		/// </summary>
		public override void HideFiveAd()
		{			
			// Skips Remove when nothing was shown, so a hide after a fallback interstitial keeps
			// the preloaded ad.
			if(m_IsShowFiveAd != true){ return; }

			// The removed instance is not reused; a new one is made and loaded to be ready for the
			// next show.
			m_FRAd.Remove();
			
			// 広告を取得できていなかった時は再取得.
			m_FRAd = CreateFiveAdRectangleInstance();
			m_FRAd.LoadAd();
		}

		/// <summary>
		/// Polymorphics広告を表示する
		/// </summary>
		public override void ShowPolymorphicsPIPAd()
		{
			// ロードが完了しているかどうか.
			if( PolymorphicAd.PolymorphicAdIsDisplayPipAd( m_PolymorphicsAdInfo.wipeUnitId ) == true ){ return; }
			// This only loads; the ad appears later when OnAdPipFinishedResponseAdRequest and
			// OnAdPipFinishedReadyMovie create and show it.
			PolymorphicAd.PolymorphicAdLoadPipAd( m_PolymorphicsAdInfo.wipeUnitId );
		}
		
		/// <summary>
		/// Polymorphics広告を表示する
		/// </summary>
		public override void ShowPolymorphicsRectangleAd()
		{
			PolymorphicAd.PolymorphicAdLoadRmAd( m_PolymorphicsAdInfo.rectangleUnitId );
		}
		
		/// <summary>
		/// ローディング画面の広告を表示する
		/// </summary>
		public override void ShowLoadingAd( UnityAction<float> _callback, RectTransform _rect, Camera _camera )
		{
			// The roll always lands in 0 to 1, so the check below always passes and ShowFiveAd
			// always runs.
			float _randomNum = Random.Range(0.0f, 1.0f);
			if( _randomNum >= 0.0f )
			{
				ShowFiveAd( _callback );
			}
			else
			{
				InitPolymorphicRMAd( _rect, _camera );
			}
		}
		
		/// <summary>
		/// ポリモーフィクスのRM広告を初期化しそのあと表示する.
		/// <param name="_rect">幅を取得するRectTransform.</param>
		/// <param name="_camera">カメラ.</param>
		/// </summary>
		public override void InitPolymorphicRMAd( RectTransform _rect, Camera _camera )
		{
			// 音を鳴らすかどうかを設定.
			PolymorphicAd.PolymorphicAdSetSoundMuteRmAd( m_PolymorphicsAdInfo.rectangleUnitId, false );

			// The first call only initialises with the given rect; the ad is shown from the second
			// call on.
			if( !m_PolymorphicRMAdInitialize )
			{
				// 初期化済みフラグを立てる.
				m_PolymorphicRMAdInitialize = true;
				// 画面サイズにあわせたレクトを作る.
				Rect _rectRM = AdUtilityScript.ConvertRectTransformToScreenPos( _rect,_camera );
				// The x is doubled and the y and width scaled by 0.97 before they reach the SDK.
				PolymorphicAd.PolymorphicAdInitRmAd( m_PolymorphicsAdInfo.rectangleUnitId, this.gameObject.name
				                                   , _rectRM.x * 2.0f, _rectRM.y * 0.97f
				                                   , _rectRM.width * 0.97f, _rectRM.height );
			}
			else
			{
				// RM広告を表示する.
				ShowPolymorphicsRectangleAd();
			}
		}
		
		/// <summary>
		/// ポリモーフィクスのPIP広告を非表示にする.
		/// </summary>
		public override void HidePolymorphicsPIPAd()
		{
			PolymorphicAd.PolymorphicAdHidePipAd( m_PolymorphicsAdInfo.wipeUnitId );
		}

		/// <summary>
		/// ポリモーフィクスのRM広告を非表示にする
		/// </summary>
		public override void HidePolymorphicsRMAd()
		{
			PolymorphicAd.PolymorphicAdHideRmAd( m_PolymorphicsAdInfo.rectangleUnitId );
		}

		#endregion

		// Five広告表示演出処理.
		IEnumerator ExecFiveAd( UnityAction<float> _callback )
		{
			// Real time keeps counting when Time.timeScale is 0, so the five seconds end during a
			// paused game too.
			float _start = Time.realtimeSinceStartup;
			float _seconds = 0.0f;
			// とりあえず 0 を 送る.
			_callback(_seconds);
			// Sending 0 first and waiting a frame lets the caller start its display before
			// progress rises.
			yield return null;

			// 5秒以上になるまで.
			while( true )
			{
				_seconds = Time.realtimeSinceStartup - _start;
				if( _seconds >= 5.0f ) { break; }
				// Progress in whole percent, rounded down: 2.37 s gives floor(47.4) = 47; 100 is
				// sent only after the loop.
				float _ret = Mathf.Floor( ( _seconds / 5.0f ) * 100.0f );
				_callback( _ret );
				yield return null;
			};

			// 演出を終了する.
			_callback(100.0f);
		}

		// インタースティシャル広告のイベント.
		void CallInterstitialEvent( bool _success )
		{
			// Sends the result once and clears it, so a second close event for the same ad calls
			// nothing.
			if( m_InterstitialCallBackEvent == null ) { return; }
			var _callback = m_InterstitialCallBackEvent;
			m_InterstitialCallBackEvent = null;
			_callback(_success);
		}

		// インタースティシャル広告の終了イベント.
		void AdfurikunIntersAdClose( int _index )
		{
			CallInterstitialEvent( true );
		}

		// インタースティシャル広告のカスタム終了イベント.
		void AdfurikunIntersAdCustomClose( int _index )
		{
			CallInterstitialEvent( true );
		}

		// インタースティシャル広告の表示失敗イベント.
		void AdfurikunIntersAdNotDisplayed( int _index )
		{
			CallInterstitialEvent( false );
		}

		// 報酬付き動画広告のイベント.
		void MovieRewardCallback(System.Collections.ArrayList vars)
		{
			// 再生状態を取得.
			int _value = (int)vars[0];
			// Only the status in element 0 is used; the list must hold at least three elements or
			// the reads here throw.
			string _transactionID = (string)vars[1];
			string _message = (string)vars[2];

			// 再生状態取得.
			AdfurikunMovieRewardUtility.ADF_MovieStatus _state = (AdfurikunMovieRewardUtility.ADF_MovieStatus)_value;

			// 報酬付き動画広告の再生イベント終了.
			m_RewardVideoScript.MovieRewardCallbackExec( _state );
		}

		#region ImobileCallBack

		/// <summary>
		/// 広告を閉じた時に呼び出されます.
		/// </summary>
		/// <param name="_value"> iMobile広告スポットID </param>
		public void imobileSdkAdsSpotDidClose(string _value)
		{
			CallInterstitialEvent( true );
		}

		/// <summary>
		/// 広告のロードが失敗した時に呼ばれます.
		/// </summary>
		/// <param name="_spotIdAndFailReason"> iMobile広告スポットID,失敗した時の理由 </param>
		public void imobileSdkAdsSpotDidFail(string _spotIdAndFailReason)
		{
			// Expects "spotId,reason"; input with no comma makes the index 1 read throw.
			string spotID = _spotIdAndFailReason.Split (',') [0];
			string failReason = _spotIdAndFailReason.Split (',') [1];
			CallInterstitialEvent( false );
		}
		
		/// <summary>
		/// 広告の表示準備が出来た時に呼ばれます.
		/// </summary>
		/// <param name="value"> iMobile広告スポットID </param>
		public void imobileSdkAdsSpotDidReady(string value)
		{
		}

		/// <summary>
		/// 広告を表示した時に呼ばれます.
		/// </summary>
		/// <param name="value"> iMobile広告スポットID </param>
		public void imobileSdkAdsSpotDidShow(string value)
		{
		}
		
		/// <summary>
		/// 広告がクリックされた時に呼ばれます.
		/// </summary>
		/// <param name="value"> iMobile広告スポットID </param>
		public void imobileSdkAdsSpotDidClick(string value)
		{
		}

		#endregion

		#region Polymorphicsイベント

		/// <summary>
		/// 初期化終了.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdPipFinishInit( string _msg )
		{
			Debug.Log ("Polymophics [OnAdPipFinishInit]");
		}

		/// <summary>
		/// 初期化失敗.
		/// <param name="_error">失敗メッセージ.</param>
		/// </summary>
		void OnAdPipFailedInit( string _error )
		{
			Debug.Log ("Polymophics [OnAdPipFailedInit] : " + _error);
		}

		/// <summary>
		/// 広告キャッシュ取得（predeteminedAdRequestしていても実行）.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdPipFinishedResponseAdRequest( string _msg )
		{
			Debug.Log ("Polymophics [OnAdPipFinishedResponseAdRequest]");
			// The RM handler below calls the PIP create method with the rectangle unit ID.
			PolymorphicAd.PolymorphicAdCreatePipAd( m_PolymorphicsAdInfo.wipeUnitId );
		}

		/// <summary>
		/// 広告キャッシュ取得失敗（ネットワークエラー等）.
		/// <param name="_error">失敗メッセージ.</param>
		/// </summary>
		void OnAdPipFailedSendAdRequest( string _error )
		{
			Debug.Log ("Polymophics [OnAdPipFailedSendAdRequest] : " + _error);
		}

		/// <summary>
		/// 広告キャッシュ取得とは別の、広告視聴の準備に失敗.
		/// <param name="_error">失敗メッセージ.</param>
		/// </summary>
		void OnAdPipFailedResponseAdRequest( string _error )
		{
			Debug.Log ("Polymophics [OnAdPipFailedResponseAdRequest] : " + _error);
		}

		/// <summary>
		/// 広告キャッシュの取得成功したが、広告がなかった場合.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdPipEmptyResponseAdRequest( string _msg )
		{
			Debug.Log ("Polymophics [OnAdPipEmptyResponseAdRequest]");
		}

		/// <summary>
		/// 広告視聴準備完了.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdPipFinishedReadyMovie( string _msg )
		{
			Debug.Log ("Polymophics [OnAdPipFinishedReadyMovie]");
			// Shown at y equal to the screen resolution height and x 0, as the SDK takes these two
			// arguments.
			PolymorphicAd.PolymorphicAdShowPipAd( m_PolymorphicsAdInfo.wipeUnitId, Screen.currentResolution.height, 0.0f  );
		}

		/// <summary>
		/// 広告視聴準備失敗.
		/// <param name="_error">失敗メッセージ.</param>
		/// </summary>
		void OnAdPipFailedReadyMovie( string _error )
		{
			Debug.Log ("Polymophics [OnAdPipFailedReadyMovie] : " + _error);
		}

		/// <summary>
		/// 広告表示成功.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdPipFinishedCreate( string _msg )
		{
			Debug.Log ("Polymophics [OnAdPipFinishedCreate]");
		}

		/// <summary>
		/// 広告表示失敗.
		/// <param name="_error">失敗メッセージ.</param>
		/// </summary>
		void OnAdPipFailedCreate( string _error )
		{
			Debug.Log ("Polymophics [OnAdPipFailedCreate] : " + _error);
		}

		/// <summary>
		/// 広告動画再生完了.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdPipCompletedMovie( string _msg )
		{
			Debug.Log ("Polymophics [OnAdPipCompletedMovie]");
		}

		/// <summary>
		/// 広告クリック成功時のイベント.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdPipFinishedAdClick( string _msg )
		{
			Debug.Log ("Polymophics [OnAdPipFinishedAdClick]");
		}

		/// <summary>
		/// 広告クリック失敗時のイベント.
		/// <param name="_error">失敗メッセージ.</param>
		/// </summary>
		void OnAdPipFailedAdClick( string _error )
		{
			Debug.Log ("Polymophics [OnAdPipFailedAdClick] : " + _error);
		}

		/// <summary>
		/// 多目的広告を非表示にした時のイベント.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdPipHideAdView( string _msg )
		{
			Debug.Log ("Polymophics [OnAdPipHideAdView]");
		}

		/// <summary>
		/// 多目的広告の表示位置を変更した時のイベント.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdPipExpandedAdView( string _msg )
		{
			Debug.Log ("Polymophics [OnAdPipExpandedAdView]");
		}

		/// <summary>
		/// 初期化終了.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdRmFinishInit( string _msg )
		{
			Debug.Log ("Polymophics [OnAdRmFinishInit]");
		}

		/// <summary>
		/// 初期化失敗.
		/// <param name="_error">失敗メッセージ.</param>
		/// </summary>
		void OnAdRmFailedInit( string _error )
		{
			Debug.Log ("Polymophics [OnAdRmFailedInit] : " + _error);
		}

		/// <summary>
		/// 広告キャッシュ取得（predeteminedAdRequestしていても実行）.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdRmFinishedResponseAdRequest( string _msg )
		{
			// Uses the PIP create call with the rectangle unit, unlike the RM init and load calls
			// above.
			PolymorphicAd.PolymorphicAdCreatePipAd( m_PolymorphicsAdInfo.rectangleUnitId );
			Debug.Log ("Polymophics [OnAdRmFinishedResponseAdRequest]");
		}

		/// <summary>
		/// 広告キャッシュ取得失敗（ネットワークエラー等）.
		/// <param name="_error">失敗メッセージ.</param>
		/// </summary>
		void OnAdRmFailedSendAdRequest( string _error )
		{
			Debug.Log ("Polymophics [OnAdRmFailedSendAdRequest] : " + _error);
		}

		/// <summary>
		/// 広告キャッシュ取得とは別の、広告視聴の準備に失敗.
		/// <param name="_error">失敗メッセージ.</param>
		/// </summary>
		void OnAdRmFailedResponseAdRequest( string _error )
		{
			Debug.Log ("Polymophics [OnAdRmFailedResponseAdRequest] : " + _error);
		}

		/// <summary>
		/// 広告キャッシュの取得成功したが、広告がなかった場合.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdRmEmptyResponseAdRequest( string _msg )
		{
			Debug.Log ("Polymophics [OnAdRmEmptyResponseAdRequest]");
		}

		/// <summary>
		/// 広告視聴準備完了.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdRmFinishedReadyMovie( string _msg )
		{
			// Shows the rectangle unit through the PIP call at position 0,0.
			PolymorphicAd.PolymorphicAdShowPipAd( m_PolymorphicsAdInfo.rectangleUnitId, 0.0f, 0.0f );
			Debug.Log ("Polymophics [OnAdRmFinishedReadyMovie]");
		}

		/// <summary>
		/// 広告視聴準備失敗.
		/// <param name="_error">失敗メッセージ.</param>
		/// </summary>
		void OnAdRmFailedReadyMovie( string _error )
		{
			Debug.Log ("Polymophics [OnAdRmFailedReadyMovie] : " + _error);
		}

		/// <summary>
		/// 広告表示成功.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdRmFinishedCreate( string _msg )
		{
			Debug.Log ("Polymophics [OnAdRmFinishedCreate]");
		}

		/// <summary>
		/// 広告表示失敗.
		/// <param name="_error">失敗メッセージ.</param>
		/// </summary>
		void OnAdRmFailedCreate( string _error )
		{
			Debug.Log ("Polymophics [OnAdRmFailedCreate] : " + _error);
		}

		/// <summary>
		/// 広告動画再生完了.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdRmCompletedMovie( string _msg )
		{
			Debug.Log ("Polymophics [OnAdRmCompletedMovie]");
		}

		/// <summary>
		/// 広告クリック成功時のイベント.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdRmFinishedAdClick( string _msg )
		{
			Debug.Log ("Polymophics [OnAdRmFinishedAdClick]");
		}

		/// <summary>
		/// 広告クリック失敗時のイベント.
		/// <param name="_error">失敗メッセージ.</param>
		/// </summary>
		void OnAdRmFailedAdClick( string _error )
		{
			Debug.Log ("Polymophics [OnAdRmFailedAdClick] : " + _error);
		}

		/// <summary>
		/// 多目的広告を非表示にした時のイベント.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdRmHideAdView( string _msg )
		{
			Debug.Log ("Polymophics [OnAdRmHideAdView]");
		}

		/// <summary>
		/// 多目的広告の表示位置を変更した時のイベント.
		/// <param name="_msg">メッセージ.</param>
		/// </summary>
		void OnAdRmExpandedAdView( string _msg )
		{
			Debug.Log ("Polymophics [OnAdRmExpandedAdView]");
		}

		#endregion // Polymorphicsイベント

		/// <summary>
		/// AdManagerFiveAdListenerクラス.
		/// <para>Five広告のリスナークラス.</para>
		/// </summary>
		class AdManagerFiveAdListener : FiveAdListener
		{
			/// <summary>
			/// ロード完了時に発火.
			/// <param name="_fai">Five広告のインターフェース.</param>
			/// </summary>
			public void OnFiveAdLoad(FiveAdInterface _fai)
			{
			}

			/// <summary>
			/// エラー発生時に発火.
			/// <param name="_fai">Five広告のインターフェース.</param>
			/// </summary>
			public void OnFiveAdError(FiveAdInterface _fai, FiveAdErrorCode _errorCode)
			{
			}

			/// <summary>
			/// 広告クリック時に発火.
			/// <param name="_fai">Five広告のインターフェース.</param>
			/// </summary>
			public void OnFiveAdClick(FiveAdInterface _fai)
			{
			}

			/// <summary>
			/// 広告が閉じられ、元のゲーム画面に戻る直前に発火.
			/// <param name="_fai">Five広告のインターフェース.</param>
			/// </summary>
			public void OnFiveAdClose(FiveAdInterface _fai)
			{
			}

			/// <summary>
			/// プリロール開始時に発火.
			/// <param name="_fai">Five広告のインターフェース.</param>
			/// </summary>
			public void OnFiveAdStart(FiveAdInterface _fai)
			{
			}

			/// <summary>
			/// プリロール一時停止時に発火.
			/// <param name="_fai">Five広告のインターフェース.</param>
			/// </summary>
			public void OnFiveAdPause(FiveAdInterface _fai)
			{
			}

			/// <summary>
			/// プリロール再開時に発火.
			/// <param name="_fai">Five広告のインターフェース.</param>
			/// </summary>
			public void OnFiveAdResume(FiveAdInterface _fai)
			{
			}
			
			/// <summary>
			/// 広告を最後まで再生し終了時に発火.
			/// <param name="_fai">Five広告のインターフェース.</param>
			/// </summary>
			public void OnFiveAdViewThrough(FiveAdInterface _fai){}
			/// <summary>
			/// 広告再生回数が指定の再生回数（デフォルト1回）になると発火
			/// ループ再生の場合にフックして任意の終了処理(ブロックの除去など)を入れるのに使います.
			/// <param name="_fai">Five広告のインターフェース.</param>
			/// </summary>
			public void OnFiveAdReplay(FiveAdInterface _fai){}
		}
	}
}
