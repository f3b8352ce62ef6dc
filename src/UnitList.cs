/*
 * Looks up a unit asset by unit_id, returning the first match or null.
 */
using System.Linq;
using UnityEngine;

public class UnitList : ScriptableObject
{
	public UnitBaseData[] unit_list;
	
	public UnitBaseData GetUnitData(int id)
	{
		return unit_list.FirstOrDefault(i => i.unit_id == id);
	}
}
