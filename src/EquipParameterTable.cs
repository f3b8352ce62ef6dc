/*
 * Per-level equipment multiplier table whose getters find the row with the given lv and divide its
 * integer percentages by 100.
 */
using System.Linq;
using UnityEngine;

public class EquipParameterTable : ScriptableObject
{
	public EquipParameter[] equip_parameter_table;
	
	public EquipParameter GetParameter(int lv)
	{
		// Returns the first row with this lv, or null when none matches.
		return equip_parameter_table.FirstOrDefault(p => p.lv == lv);
	}
	
	public float GetHpRate(int lv)
	{
		var p = GetParameter(lv);
		// hp_rate 120 yields 1.2f.
		return p.hp_rate / 100f;
	}
	
	public float GetAtkRate(int lv)
	{
		var p = GetParameter(lv);
		return p.atk_rate / 100f;
	}
	
	[System.Serializable]
	public class EquipParameter
	{
		public int lv;
		public int hp_rate;
		public int atk_rate;
	}
}
