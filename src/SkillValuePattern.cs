using UnityEngine;

public class SkillValuePattern : ScriptableObject
{
	public int value_id;
	public SkillValuePatternItem[] skill_value_pattern_items;
	
	/// <summary>
	/// Uniform pick over all items; an empty array throws.
	/// </summary>
	public SkillValuePatternItem Lottery()
	{
		return skill_value_pattern_items[Random.Range(0, skill_value_pattern_items.Length)];		
	}
	
	[System.Serializable]
	public class SkillValuePatternItem
	{
		public int value;
		public int rate;
		public string font_color;
	}
}
