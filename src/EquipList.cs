/*
 * Looks up an equipment asset by equip_id, returning the first match or null.
 */
using System.Linq;
using UnityEngine;

public class EquipList : ScriptableObject
{
	public EquipBaseData[] equip_list;
	
	public EquipBaseData GetEquipData(int id)
	{
		return equip_list.FirstOrDefault(i => i.equip_id == id);
	}
}
