using UnityEngine;

namespace Dungeon
{
	/// <summary>
	/// ダンジョンの進行を管理するクラス
	/// </summary>
	public class DungeonManager : MonoBehaviour
	{
		/// <summary>
		/// 自身のインスタンス
		/// </summary>
		public static DungeonManager instance;

		/// <summary>
		/// 先頭のキャラクター
		/// </summary>
		public MainCharacter mainCharacter;

		/// <summary>
		/// 後に続くキャラクター
		/// </summary>
		public SubCharacter[] subCharacters;

		void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// 敵に触れた時の攻撃
		/// </summary>
		public void Attack(Enemy enemy)
		{
		}

		/// <summary>
		/// 宝箱を開けた時の処理
		/// </summary>
		public void OnOpenTreasureBox(TreasureBox treasureBox)
		{
		}
	}
}
