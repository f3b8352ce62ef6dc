/*
 * Asset wrapping the array of HelpData assets, with no lookup logic.
 */
using UnityEngine;

public class HelpList : ScriptableObject
{
	public HelpData[] help_data_list;
}
