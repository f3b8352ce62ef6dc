/*
 * Picks an equipment drop by weighted random choice among the entries whose drop_rank equals the
 * requested rank.
 */
using System.Linq;
using UnityEngine;

public class DropPattern : ScriptableObject
{
	public int drop_pattern_id;
	public DropPatternItem[] drop_pattern_items;
	
	public DropPatternItem LotteryDropItem(int rank)
	{
		var items = drop_pattern_items.Where(item => item.drop_rank == rank);
		var max = items.Sum(item => item.rate);
		// Integer Random.Range excludes max, so r is 0..max-1; with rates 3 and 1, r 0–2 returns
		// the first item and r 3 the second.
		var r = Random.Range(0, max);
		foreach (var item in items)
		{
			r -= item.rate;
			if (r < 0) return item;
		}
		// Reached when no entry has this rank or all their rates are zero.
		return null;
	}
	
	[System.Serializable]
	public class DropPatternItem
	{
		public int drop_rank;
		public EquipBaseData equip_data;
		public int rate;
	}
}
