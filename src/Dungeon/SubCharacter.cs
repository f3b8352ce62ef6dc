/*
 * A follower that moves to the point prevFrame entries back in the main character's trail. It
 * copies the main character's facing, meaning its scale and level-up sprite flip, when attacking
 * and after a move.
 */
using UnityEngine;

namespace Dungeon
{
	public class SubCharacter : Character
	{
		/// <summary>
		/// The delay is counted in trail points, not frames. Because points are logInterval apart,
		/// a larger value keeps the follower further behind.
		/// </summary>
		public int prevFrame;

		public void Follow()
		{
			var pos = Vector2.zero;
			if(DungeonManager.instance.mainCharacter.GetMoveLog(prevFrame, ref pos)) {
				Move(pos);
			}
		}

		public override void Attack(bool isCounter)
		{
			base.Attack(isCounter);

			var pos = Vector2.zero;
			// Snaps to its trail point before attacking. If the trail is too short, it stays where
			// it is.
			if(DungeonManager.instance.mainCharacter.GetMoveLog(prevFrame, ref pos)) {
				transform.localPosition = pos;
			}

			transform.localScale = DungeonManager.instance.mainCharacter.transform.localScale;
			levelupSprite.flipX = DungeonManager.instance.mainCharacter.levelupSprite.flipX;
		}

		protected override void OnMoveEnd ()
		{
			base.OnMoveEnd ();

			transform.localScale = DungeonManager.instance.mainCharacter.transform.localScale;
			levelupSprite.flipX = DungeonManager.instance.mainCharacter.levelupSprite.flipX;
		}
	}
}
