/*
 * Per-level unit table mapping each lv to the total experience needed to reach it and to HP and
 * attack percentages. GetLevel turns a total experience into a level, and the other methods work
 * out experience spans and remainders between adjacent rows.
 */
using System.Linq;
using UnityEngine;

public class UnitParameterTable : ScriptableObject
{
	public UnitParameter[] unit_parameter_table;
	
	public UnitParameter GetParameter(int lv)
	{
		return unit_parameter_table.FirstOrDefault(p => p.lv == lv);
	}
	
	public int GetLevel(int exp)
	{
		// Takes the highest lv whose need_exp is at most exp: with rows lv1=0, lv2=100 and
		// lv3=250, exp 180 gives 2.
		var data = unit_parameter_table.OrderByDescending(p => p.lv).FirstOrDefault(p => p.need_exp <= exp);
		if (data != null)
		{
			return data.lv;
		}
		// Returns 0 when exp is below every threshold or the table is empty.
		return 0;
	}
	
	public float GetHpRate(int lv)
	{
		return GetParameter(lv).hp_rate / 100f;
	}
	
	public float GetAtkRate(int lv)
	{
		return GetParameter(lv).atk_rate / 100f;
	}
	
	public int GetNextExp(int lv)
	{
		var current = GetParameter(lv);
		var next = GetParameter(lv + 1);
		// -1 marks that lv+1 has no row, so lv is the top level.
		if (next == null) return -1;
		// Span of the current level: with the rows above, lv 2 gives 250 - 100 = 150.
		return next.need_exp - current.need_exp;
	}
	
	public int GetRemainderExp(int lv, int exp)
	{
		var next = GetParameter(lv + 1);
		if (next == null) return -1;
		// Experience still needed from the current total: lv 2 with exp 180 gives 250 - 180 = 70.
		return next.need_exp - exp;
	}
	
	public int GetNeedExp(int lv)
	{
		return GetParameter(lv).need_exp;
	}
	
	[System.Serializable]
	public class UnitParameter
	{
		public int lv;
		public int need_exp;
		public int hp_rate;
		public int atk_rate;
	}
}
