/*
 * Shows floating damage numbers in battle. The static Set reaches the most recently awoken
 * instance, which starts one coroutine per hit. Each coroutine waits for the delay, creates a
 * number tinted by type under this object, optionally adds a hit effect, slides the number
 * sideways for showTime and then destroys it. typeColors is indexed by the DAMAGE_TYPE value, so
 * it needs an entry for every type that is passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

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

		/// <summary>
		/// ダメージの数字
		/// </summary>
		public Text damagePrefab;

		/// <summary>
		/// ヒットエフェクト
		/// </summary>
		public GameObject hitEffectPrefab;

		/// <summary>
		/// ダメージの種類(DAMAGE_TYPE)ごとの文字色
		/// </summary>
		public Color[] typeColors;

		/// <summary>
		/// 表示時間
		/// </summary>
		public float showTime = 0.5f;

		/// <summary>
		/// 表示中に横へ動く距離
		/// </summary>
		public float moveDistance = 0.3f;

		void Awake()
		{
			// Set works only through this reference, so the last DamageEffectManager to wake
			// serves all calls.
			instance = this;
		}

		/// <summary>
		/// ダメージ表示の設定
		/// </summary>
		public static void Set(Vector3 position, int damage, DAMAGE_TYPE type, bool showEffect, bool isRight, float delay)
		{
			instance.StartCoroutine(instance.ShowCoroutine(position, damage, type, showEffect, isRight, delay));
		}

		IEnumerator ShowCoroutine(Vector3 position, int damage, DAMAGE_TYPE type, bool showEffect, bool isRight, float delay)
		{
			yield return new WaitForSeconds(delay);

			var text = Instantiate(damagePrefab);
			text.transform.SetParent(transform, false);
			text.transform.position = position;
			text.text = damage.ToString();
			text.color = typeColors[(int)type];

			if (showEffect)
			{
				var effect = Instantiate(hitEffectPrefab);
				effect.transform.SetParent(transform, false);
				effect.transform.position = position;
				// The hit effect is destroyed after showTime, the same time the number lasts.
				Destroy(effect, showTime);
			}

			// ダメージを与えた側へ流しながら消す
			var goal = position + (isRight ? Vector3.right : Vector3.left) * moveDistance;
			for (float time = 0f; time < showTime; time += Time.deltaTime)
			{
				// With showTime 0.5 and moveDistance 0.3, at time 0.25 the number is 0.15 along
				// the way. The loop stops before the ratio reaches 1, and the text is then
				// destroyed.
				text.transform.position = Vector3.Lerp(position, goal, time / showTime);
				yield return null;
			}
			Destroy(text.gameObject);
		}
	}
}
