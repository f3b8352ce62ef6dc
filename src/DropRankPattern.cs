/*
 * Chooses a drop rank entry by weighted random choice. Each entry's rate is scaled by the
 * multiplier stored for its drop_rank in the caller's dictionary, or by 1 when that rank is
 * absent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DropRankPattern : ScriptableObject
{
	public int drop_rank_pattern_id;
	public DropRankPatternItem[] drop_rank_pattern_items;
	
	public DropRankPatternItem LotteryDropRank(Dictionary<int, float> dropRateMagnifications)
	{
		var len = drop_rank_pattern_items.Length;
		var weights = new int[len];
		for (int i = 0; i < len; ++i){
			float magnification = 1;
			// A failed TryGetValue sets magnification to 0, so it is reset to 1.
			if (!dropRateMagnifications.TryGetValue(drop_rank_pattern_items[i].drop_rank, out magnification)) {
				magnification = 1;
			}
			// The scaled weight is truncated to int: rate 10 with magnification 1.5 gives 15, and
			// with 0.05 gives 0, which takes the entry out of the draw.
			weights[i] = (int)(drop_rank_pattern_items[i].rate * magnification);
		}
		var max = weights.Sum();
		// r lies in 0..max-1, and the first entry whose weight pushes it below zero is returned.
		var r = Random.Range(0, max);
		for (int i = 0; i < len; ++i){
			r -= weights[i];
			if (r < 0) return drop_rank_pattern_items[i];
		}
		// Reached when the array is empty or all weights are zero.
		return null;
	}
	
	[System.Serializable]
	public class DropRankPatternItem
	{
		public int drop_rank;
		public int rate;
		public int num;
	}
}
