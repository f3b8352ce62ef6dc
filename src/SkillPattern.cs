/*
 * Draws a requested number of distinct skills by repeated weighted random choice. After each draw,
 * every remaining item with the drawn skill_id is filtered out before the next draw.
 */
using System.Linq;
using UnityEngine;

public class SkillPattern : ScriptableObject
{
	public int skill_pattern;
	public SkillPatternItem[] skill_pattern_items;
	
	public SkillData[] LotterySkills(int skillNum)
	{
		// A slot stays null when the remaining items have a zero total rate, for example when more
		// skills are requested than there are distinct ids.
		var skills = new SkillData[skillNum];
		var items = skill_pattern_items.AsEnumerable();
		for (int i = 0; i < skillNum; ++i)
		{
			var max = items.Sum(item => item.rate);
			var r = Random.Range(0, max);
			foreach (var item in items)
			{
				r -= item.rate;
				if (r < 0) {
					skills[i] = new SkillData(item.skill_base_data, item.skill_value_pattern);
					// Where chains lazily, so Sum and the foreach re-evaluate every earlier filter
					// on each draw; each lambda captures its own iteration's item.
					items = items.Where(c => c.skill_base_data.skill_id != item.skill_base_data.skill_id);
					break;
				}
			}
		}
		return skills;
	}
	
	[System.Serializable]
	public class SkillPatternItem
	{
		public SkillBaseData skill_base_data;
		public SkillValuePattern skill_value_pattern;
		public int rate;
	}
}
