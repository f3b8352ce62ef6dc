/*
 * Asset holding one achievement's fields as plain serialized values, with no methods or logic.
 */
using UnityEngine;

public class AchievementData : ScriptableObject
{
	public int id;
	public int rank;
	public string title;
	public string reward_title;
	public int require_count;
	public int reward_category;
	public int reward_id;
	public int reward_num;
	public string text;
}
