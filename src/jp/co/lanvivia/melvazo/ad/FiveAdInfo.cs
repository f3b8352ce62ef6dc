using UnityEngine;

namespace jp.co.lanvivia.melvazo.ad
{
	/// <summary>
	/// Five広告情報クラス.
	/// </summary>
	public class FiveAdInfo : ScriptableObject
	{
		/// <summary>
		/// アプリID.
		/// </summary>
		public string appId;

		/// <summary>
		/// スロットID.
		/// </summary>
		public string slotId;
	}
}
