namespace jp.co.lanvivia.melvazo.ad
{
	/// <summary>
	/// iMobileインタースティシャルスクリプト.
	/// </summary>
	public class ImobileInterstitial
	{
		private string m_SpotId;

		/// <summary>
		/// インスタンスを生成.
		/// <param name="_spotId">スポットID.</param>
		/// </summary>
		public ImobileInterstitial (string _spotId)
		{
			//フルスクリーン広告登録.
			ImobileAdInfo _info = AdManagerScript.Instance.imobileAdInfo;
			// Reading Instance here needs the singleton to exist already; it does while
			// ImobileInitialize builds these.
			IMobileSdkAdsUnityPlugin.registerFullScreen( _info.publisherId, _info.mediaId, _spotId);

			m_SpotId = _spotId;

			// 配信を有効にする.
			Start();
		}

		/// <summary>
		/// 広告の配信を有効にする
		/// </summary>
		public void Start(){
			// Runs from the constructor, so every instance starts delivery as soon as it is made.
			IMobileSdkAdsUnityPlugin.start( m_SpotId );
		}
		
		/// <summary>
		/// 広告の配信を無効にする
		/// </summary>
		public void Stop(){
			IMobileSdkAdsUnityPlugin.stop( m_SpotId );
		}

		/// <summary>
		/// フルスクリーン広告表示.
		/// </summary>
		public void Show()
		{
			// 表示.
			IMobileSdkAdsUnityPlugin.show(m_SpotId);
		}
	}
}
