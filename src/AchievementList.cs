/*
 * Asset wrapping an array of AchievementData assets, with no lookup logic.
 */
using UnityEngine;

public class AchievementList : ScriptableObject
{
	public AchievementData[] achievement_data_list;
}
