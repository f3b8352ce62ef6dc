/*
 * Asset with one skill's id, name, category, two integer parameters and an overlap flag.
 */
using UnityEngine;

public class SkillBaseData : ScriptableObject
{
	public int skill_id;
	public string skill_name;
	public int skill_category;
	
	public int skill_prm1;
	public int skill_prm2;
	
	public bool overlap;
}
