using UnityEngine;

namespace Dungeon
{
	/// <summary>
	/// ダメージ表示を管理するクラス
	/// </summary>
	public class DamageEffectManager : MonoBehaviour
	{
		/// <summary>
		/// 自身のインスタンス
		/// </summary>
		static DamageEffectManager instance;

		void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// ダメージ表示の設定
		/// </summary>
		public static void Set(Vector3 position, int damage, DAMAGE_TYPE type, bool showEffect, bool isRight, float delay)
		{
		}
	}
}
