/*
 * Table of rows, each tying a learn_level and value to a SkillBaseData.
 */
using UnityEngine;

public class SkillLearnTable : ScriptableObject
{
	public int unit_category;
	public SkillLearnItem[] skill_learn_items;
	
	[System.Serializable]
	public class SkillLearnItem
	{
		public int learn_level;
		public SkillBaseData skill_base_data;
		public int value;
		
		public string GetName()
		{
			// Any [value] token in the name becomes this item's value; with value 5, "ATK
			// +[value]" gives "ATK +5".
			return skill_base_data.skill_name.Replace("[value]", value.ToString());
		}
	}
}
