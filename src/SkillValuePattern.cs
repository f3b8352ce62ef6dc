/*
 * Picks one value entry from the asset by weighted random choice on rate.
 */
using System.Linq;
using UnityEngine;

public class SkillValuePattern : ScriptableObject
{
	public int value_id;
	public SkillValuePatternItem[] skill_value_pattern_items;
	
	/// <summary>
	/// Weighted pick by rate; an empty array throws.
	/// </summary>
	public SkillValuePatternItem Lottery()
	{
		// r is 0..sum-1; with rates 1 and 4, r 0 returns the first item and r 1–4 the second.
		var r = Random.Range(0, skill_value_pattern_items.Sum(item => item.rate));
		foreach (var item in skill_value_pattern_items)
		{
			r -= item.rate;
			if (r < 0) return item;
		}
		// Reached when the item rates add up to zero.
		return null;
	}
	
	[System.Serializable]
	public class SkillValuePatternItem
	{
		public int value;
		public int rate;
		public string font_color;
	}
}
