/*
 * Per-level enemy multiplier table. Each rate getter finds the row whose lv matches and turns its
 * integer percentage into a float factor.
 */
using System.Linq;
using UnityEngine;

public class EnemyParameterTable : ScriptableObject
{
	public EnemyParameter[] enemy_parameter_table;
	
	public EnemyParameter GetParameter(int lv)
	{
		// Returns the first row with this lv, or null when no row has it.
		return enemy_parameter_table.FirstOrDefault(p => p.lv == lv);
	}
	
	public float GetHpRate(int lv)
	{
		var p = GetParameter(lv);
		// Percent to factor: hp_rate 150 gives 1.5f.
		return p.hp_rate / 100f;
	}
	
	public float GetAtkRate(int lv)
	{
		var p = GetParameter(lv);
		// atk_rate 80 gives 0.8f.
		return p.atk_rate / 100f;
	}
	
	public float GetExpRate(int lv)
	{
		var p = GetParameter(lv);
		return p.exp_rate / 100f;
	}
	
	[System.Serializable]
	public class EnemyParameter
	{
		public int lv;
		public int hp_rate;
		public int atk_rate;
		public int exp_rate;
	}
}
