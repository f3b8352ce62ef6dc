using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DropRankPattern : ScriptableObject
{
	public int drop_rank_pattern_id;
	public DropRankPatternItem[] drop_rank_pattern_items;
	
	/// <summary>
	/// Each rate is scaled by its rank's magnification, or 1 if absent, then truncated: rate 30 ×
	/// 1.5 gives 45.
	/// </summary>
	public DropRankPatternItem LotteryDropRank(Dictionary<int, float> dropRateMagnifications)
	{
		var len = drop_rank_pattern_items.Length;
		var items = new int[len];
		for (int i = 0; i < len; ++i){
			float rate = 1;
			// A failed TryGetValue sets rate to 0, so it is reset to 1.
			if (!dropRateMagnifications.TryGetValue(drop_rank_pattern_items[i].drop_rank, out rate)) {
				rate = 1;
			}
			items[i] = (int)(drop_rank_pattern_items[i].rate * rate);
		}
		var max = items.Sum();
		var r = Random.Range(0, max);
		for (int i = 0; i < len; ++i){
			r -= items[i];
			if (r < 0) return drop_rank_pattern_items[i];
		}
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
