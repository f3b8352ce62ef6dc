using UnityEngine;

namespace jp.co.lanvivia.melvazo.ad
{
	/// <summary>
	/// Polymorphics 広告情報.
	/// </summary>
	public class PolymorphicsAdInfo : ScriptableObject
	{
		/// <summary>
		/// ワイプ(PIP)広告のユニットID.
		/// </summary>
		public string wipeUnitId;

		/// <summary>
		/// レクタングル(RM)広告のユニットID.
		/// </summary>
		public string rectangleUnitId;
	}
}
