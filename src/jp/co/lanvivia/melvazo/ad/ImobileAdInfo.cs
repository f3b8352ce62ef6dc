using UnityEngine;

namespace jp.co.lanvivia.melvazo.ad
{
	/// <summary>
	/// iMobile 広告情報.
	/// </summary>
	public class ImobileAdInfo : ScriptableObject
	{
		/// <summary>
		/// パブリッシャーID.
		/// </summary>
		public string publisherId;

		/// <summary>
		/// メディアID.
		/// </summary>
		public string mediaId;

		/// <summary>
		/// 上部バナーのスポットID.
		/// </summary>
		public string topBannerSpot;

		/// <summary>
		/// 下部バナーのスポットID.
		/// </summary>
		public string bottomBannerSpot;

		/// <summary>
		/// ゲームオーバー時の全画面広告スポットID.
		/// </summary>
		public string gameOver;

		/// <summary>
		/// ステージクリア時の全画面広告スポットID.
		/// </summary>
		public string stageClear;

		/// <summary>
		/// SNSシェア時の全画面広告スポットID.
		/// </summary>
		public string snsShare;

		/// <summary>
		/// ダンジョン選択画面のネイティブ広告スポットID.
		/// </summary>
		public string dungeonSelectSpot;
	}
}
