/*
 * Shows and hides a banner through AdfurikunUtility, passing the position's enum value as the
 * banner index (TOP 0, BOTTOM 1). Both calls return without doing anything when BannerBase reports
 * the banner invalid.
 */
using UnityEngine;

namespace jp.co.lanvivia.melvazo.ad
{
	/// <summary>
	/// アドフリバナー広告クラス.
	/// </summary>
	public class BannerAdfuri :BannerBase
	{
		public BannerAdfuri( AdManagerScript.BannerPosition _position ) : base( _position ){}

		/// <summary>
		/// 表示
		/// </summary>
		public override void Show()
		{
			if( IsInvalidBanner() ) { return; }
			AdfurikunUtility.instance.showBannerAd( (int)m_Position );
		}

		/// <summary>
		/// 非表示
		/// </summary>
		public override void Hide()
		{
			if( IsInvalidBanner() ) { return; }
			AdfurikunUtility.instance.hideBannerAd( (int)m_Position );
		}

		public override void Start(){}
		public override void Stop(){}
	}
}
