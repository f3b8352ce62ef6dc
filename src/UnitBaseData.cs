/*
 * Asset describing one unit: id, category, name and element, evolution values with a link to
 * another unit through evo_unit, two sprites plus seven image name strings, base HP and attack, a
 * book_id, text and its SkillLearnTable.
 */
using UnityEngine;

public class UnitBaseData : ScriptableObject
{
	public int unit_id;
	public int unit_category;
	public string unit_name;
	public int element;

	public int evo_rank;
	public int evo_level;
	public UnitBaseData evo_unit;
	
	public Sprite unit_img_1;
	public Sprite unit_img_2;
	
	public string unit_img_3_name;
	public string unit_img_4_name;
	public string unit_img_5_name;
	public string unit_img_6_name;
	public string unit_img_7_name;
	public string unit_img_8_name;
	public string unit_img_9_name;
		
	public int unit_hp_min;
	public int unit_atk_min;
	
	public int book_id;
	
	public string text;
	
	public SkillLearnTable skill_learn_table;
}
