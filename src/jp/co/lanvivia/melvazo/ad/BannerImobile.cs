/*
 * Drives one inline banner through IMobileSdkAdsUnityPlugin for a single spot. The constructor
 * takes the top or bottom spot from the shared ImobileAdInfo, registers it and starts delivery.
 * Show places the banner centered at the top or bottom edge and keeps the view id the plugin
 * returns. Hide later uses that id to make the view invisible. An invalid banner skips
 * registration, and its Show and Hide return at once.
 */
using UnityEngine;

namespace jp.co.lanvivia.melvazo.ad
{
	/// <summary>
	/// iMobileバナースクリプト.
	/// </summary>
	public class BannerImobile : BannerBase
	{
		// 対象となる広告ID.
		private string m_SpotId;
		
		// 広告管理ID.
		private int m_AdViewId;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_position"></param>
		public BannerImobile( AdManagerScript.BannerPosition _position ) : base( _position )
		{
			// 無効なバナー広告かどうか.
			if( IsInvalidBanner() ) { return; }

			// iMobileのInlineバナーはSpotID毎にView（レイアウト枠）が作られます。
			// 表示するバナーと数が同じだけインスタンスを生成してください。サイズ指定がStringの為です。

			// 広告情報取得.
			ImobileAdInfo _info = AdManagerScript.Instance.imobileAdInfo;

			// 上部と下部の判定.
			if( _position == AdManagerScript.BannerPosition.TOP )
			{
				m_SpotId = _info.topBannerSpot;
			}
			else
			{
				// Only TOP or BOTTOM gets this far, because the early return drops BOTH and
				// UNKNOWN, so this branch means BOTTOM.
				m_SpotId = _info.bottomBannerSpot;
			}

			// iMobile広告登録.
			IMobileSdkAdsUnityPlugin.registerInline( _info.publisherId, _info.mediaId, m_SpotId );
			// 広告を表示の為のもの.
			IMobileSdkAdsUnityPlugin.start( m_SpotId );
		}
		
		/// <summary>
		/// 表示.
		/// </summary>
		public override void Show()
		{
			// 無効なバナー広告かどうか.
			if( IsInvalidBanner() ) { return; }

			// iMobileのInlineバナーはSpotID毎にView（レイアウト枠）が作られます。
			// 表示するバナーと数が同じだけインスタンスを生成してください。サイズ指定がStringの為です。
			// Android AndroidBannerでは画像左寄せにする場合はTWOTIMES_THREEHalfLeft(サイズ320×90)を、
			// 画像右寄せにする場合はTWOTIMES_THREEHalfRight(サイズ320×90)を使ってください。
			
			// 横ポジション.
			IMobileSdkAdsUnityPlugin.AdAlignPosition _h = IMobileSdkAdsUnityPlugin.AdAlignPosition.Center;
			// 縦ポジション.
			IMobileSdkAdsUnityPlugin.AdValignPosition _v = IMobileSdkAdsUnityPlugin.AdValignPosition.Top;

			// 下部を表示する場合.
			if (m_Position == AdManagerScript.BannerPosition.BOTTOM)
			{
				// Horizontal alignment stays Center in every case; only the vertical edge follows
				// the position.
				_v = IMobileSdkAdsUnityPlugin.AdValignPosition.Bottom;
			}
			// iMobile広告表示.
			m_AdViewId = IMobileSdkAdsUnityPlugin.show( m_SpotId, IMobileSdkAdsUnityPlugin.AdType.Banner, _h, _v, true );
		}

		/// <summary>
		/// 非表示.
		/// </summary>
		public override void Hide()
		{
			// 無効なバナー広告かどうか.
			if( IsInvalidBanner() ) { return; }
			// ビジュアル設定.
			IMobileSdkAdsUnityPlugin.setVisibility( m_AdViewId, false );
		}

		/// <summary>
		/// 広告の配信を有効にする
		/// </summary>
		public override void Start(){
			IMobileSdkAdsUnityPlugin.start( m_SpotId );
		}

		/// <summary>
		/// 広告の配信を無効にする
		/// </summary>
		public override void Stop(){
			IMobileSdkAdsUnityPlugin.stop( m_SpotId );
		}
	}
}
