/*
 * Picks a random enemy for a spawn by weighted choice over the pattern's items. When the asset is
 * enabled, OnEnable caches the total weight and also builds a second array without rare enemies,
 * with its own total. GetRandomEnemyData reads only these caches, so it relies on OnEnable having
 * run, and later edits to enemy_pattern_items are not reflected until the asset is enabled again.
 */
using System.Linq;
using UnityEngine;

public class EnemyPattern : ScriptableObject
{
	public int enemy_pattern_id;
	public EnemyPatternItem[] enemy_pattern_items;
	
	int rate_sum;
	EnemyPatternItem[] enemy_pattern_items_no_rare;
	int rate_sum_no_rare;

	
	void OnEnable()
	{
		// Without items the caches keep their defaults: zero sums and a null no-rare array.
		if (enemy_pattern_items == null) return;
		rate_sum = enemy_pattern_items.Sum(item => item.rate);
		// Every item's enemy_data is read here to test rare_enemy.
		enemy_pattern_items_no_rare = enemy_pattern_items.Where(item => item.enemy_data.rare_enemy == false).ToArray();
		rate_sum_no_rare = enemy_pattern_items_no_rare.Sum(item => item.rate);
	}
	
	public EnemyData GetRandomEnemyData(bool permitRareEnemy)
	{
		if (permitRareEnemy) {
			// r is 0..rate_sum-1 and is compared before subtracting: with rates 2 and 3, r 0–1
			// picks the first item and r 2–4 the second.
			var r = Random.Range(0, rate_sum);
			foreach (var item in enemy_pattern_items)
			{
				if (r < item.rate)
				{
					return item.enemy_data;
				}
				r -= item.rate;
			}
		} else {
			var r = Random.Range(0, rate_sum_no_rare);
			foreach (var item in enemy_pattern_items_no_rare)
			{
				if (r < item.rate)
				{
					return item.enemy_data;
				}
				r -= item.rate;
			}
		}
		// Reached when the chosen list has a zero total weight.
		return null;
	}
	
	[System.Serializable]
	public class EnemyPatternItem
	{
		public EnemyData enemy_data;
		public int rate;
	}
}
