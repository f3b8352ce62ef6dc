/*
 * Holds the screen position that every banner kind shares and decides whether a banner is valid. A
 * banner is invalid when AdUtilityScript.Check16x9Device returns false, or when its position is
 * BOTH or UNKNOWN, so only TOP and BOTTOM can pass. Subclasses call IsInvalidBanner before showing
 * or hiding.
 */
using UnityEngine;

namespace jp.co.lanvivia.melvazo.ad
{
	/// <summary>
	/// バナー広告ベースクラス.
	/// </summary>
	public abstract class BannerBase
	{
		// 広告の表示ポジション.
		protected AdManagerScript.BannerPosition m_Position;

		public abstract void Show();
		public abstract void Hide();
		public abstract void Start();
		public abstract void Stop();

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public BannerBase( AdManagerScript.BannerPosition _position )
		{
			m_Position = _position;
		}
		
		/// <summary>
		/// 無効なバナー広告かどうか.
		/// </summary>
		public virtual bool IsInvalidBanner()
		{
			// 16:9かどうか.
			if( !AdUtilityScript.Check16x9Device() ) { return true; }
			
			// ポジションタイプが有効かどうか.
			switch( m_Position )
			{
				case AdManagerScript.BannerPosition.BOTH:
				case AdManagerScript.BannerPosition.UNKNOWN:
					return true;
			}
			return false;
		}
	}
}
