/*
 * Has the lead character record its path as a trail of points spaced about logInterval apart. Sub
 * characters read the trail back through GetMoveLog to follow at a fixed delay. Back and Attack
 * are passed on to every sub character in DungeonManager. An attack starts when the character
 * touches an enemy while moving.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Dungeon
{
	public class MainCharacter : Character
	{
		private const int MAX_LOG_SIZE = 100;
		public Vector2 logBasePos;
		/// <summary>
		/// Ordered from oldest to newest. OnBackEnd resets it to the single point logBasePos.
		/// </summary>
		private List<Vector2> moveLog = new List<Vector2>(MAX_LOG_SIZE);
		public float logInterval = 1f;

		protected override void Awake()
		{
			base.Awake();

			moveLog.Add(logBasePos);
		}

		protected override void MoveUpdate()
		{
			var mainPos = (Vector2)transform.localPosition;
			var logPos = mainPos;
			// A trail point is added only once the character is more than logInterval from the
			// newest point. The gap is filled with evenly spaced points. For example, interval 1
			// and distance 2.5 give pointCount 2, which adds points at 1.25 and 2.5 along the way,
			// so the newest point is the current position.
			if(!GetMoveLog(0, ref logPos) || (mainPos - logPos).sqrMagnitude > logInterval*logInterval) {
				var dir = mainPos - logPos;
				var dist = dir.magnitude;
				var pointCount = (int)(dist / logInterval);
				if(pointCount > 0) {
					dir /= pointCount;
					for(int i = 0; i < pointCount; i++) {
						moveLog.Add(logPos + dir * (i + 1));
					}
				} else {
					// Reached when the log is empty: logPos then equals mainPos, so the current
					// position becomes the first point.
					moveLog.Add(mainPos);
				}

				
			}

			// Sub characters follow only after this update has extended the trail.
			foreach(var sub in DungeonManager.instance.subCharacters) {
				sub.Follow();
			}

			base.MoveUpdate();
		}

		protected override void OnBackEnd()
		{
			base.OnBackEnd();
			moveLog.Clear();
			moveLog.Add(logBasePos);
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			if(state != STATE.MOVE) return;

			var enemy = other.GetComponent<Enemy>();
			if(enemy != null) {
				DungeonManager.instance.Attack(enemy);
			}
		}

		/// <summary>
		/// frame counts back from the newest point, where 0 is the latest. Returns false and leaves
		/// ret unchanged when the trail is shorter than that.
		/// </summary>
		public bool GetMoveLog(int frame, ref Vector2 ret)
		{
			if(frame >= moveLog.Count) return false;

			ret = moveLog[moveLog.Count-frame-1];

			return true;
		}

		public override void Back()
		{
			base.Back();

			foreach(var sub in DungeonManager.instance.subCharacters) {
				sub.Back();
			}
		}

		public override void Attack(bool isCounter)
		{
			base.Attack(isCounter);

			foreach(var sub in DungeonManager.instance.subCharacters) {
				sub.Attack(isCounter);
			}
		}

		public bool IsWait()
		{
			return state == STATE.WAIT;
		}
	}
}
