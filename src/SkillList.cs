/*
 * Looks up a skill asset by skill_id, returning the first match or null.
 */
using System.Linq;
using UnityEngine;

public class SkillList : ScriptableObject
{
	public SkillBaseData[] skill_list;
	
	public SkillBaseData GetSkillData(int id)
	{
		return skill_list.FirstOrDefault(i => i.skill_id == id);
	}
}
