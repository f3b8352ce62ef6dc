/*
 * A dropped treasure box. Initialize stores its drop data, picks a sprite by rank, and keeps the
 * collider off for noCollectTime seconds. StartCollectAnimation disables the collider, fires the
 * animation and slides the box toward a target over collectTime unscaled seconds, then destroys
 * it. Open passes the box to DungeonManager.
 */
using UnityEngine;
using System.Collections;

namespace Dungeon
{
	public class TreasureBox : MonoBehaviour
	{
		public SpriteRenderer treasureRenderer;
		public Sprite[] treasureSprites;
		public Animator animator;
		public Collider2D collider;


		private DropPattern dropPattern;
		public DropPattern DropPattern { get { return dropPattern; } }

		private int rank;
		public int Rank { get { return rank; } }

		private int num;
		public int Num { get { return num; } }


		private int lv;
		public int Lv { get { return lv; } }

		public float noCollectTime;
		public float collectTime = 1f;

		public void Initialize(DropPattern dropPattern, int rank, int num, int lv)
		{
			this.dropPattern = dropPattern;
			this.rank = rank;
			this.num = num;
			this.lv = lv;

			// A rank beyond the sprite array falls back to the first sprite. For example, with
			// three sprites, rank 5 shows sprite 0.
			if(rank < treasureSprites.Length) {
				treasureRenderer.sprite = treasureSprites[rank];
			} else {
				treasureRenderer.sprite = treasureSprites[0];
			}

			StartCoroutine(NoCollectCoroutine());
		}

		IEnumerator NoCollectCoroutine()
		{
			collider.enabled = false;

			yield return new WaitForSeconds(noCollectTime);

			collider.enabled = true;
		}

		public void Open()
		{
			DungeonManager.instance.OnOpenTreasureBox(this);
		}

		public void StartCollectAnimation(Transform banishingPoint)
		{
			collider.enabled = false;

			animator.SetTrigger("Collect");
			StartCoroutine(CollectMoveCoroutine(banishingPoint));
		}

		IEnumerator CollectMoveCoroutine(Transform banishingPoint)
		{
			var startPosition = transform.position;
			var startTime = Time.unscaledTime;
			// Uses unscaled time, so the slide runs at the same pace whatever timeScale is. The
			// loop stops before t reaches 1, so the last set position is just short of the target
			// before destruction.
			while(startTime + collectTime > Time.unscaledTime) {
				var t = (Time.unscaledTime - startTime) / collectTime;
				transform.position = Vector3.Lerp(startPosition, banishingPoint.position, t);

				yield return null;
			}
			Destroy(gameObject);
		}
	}
}
