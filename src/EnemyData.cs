/*
 * Asset with one enemy's base stats, image names, element and family values, and the rare_enemy
 * flag that EnemyPattern filters on.
 */
using UnityEngine;

public class EnemyData : ScriptableObject
{
	public int enemy_id;
	public string enemy_name;
	public string enemy_img_1_name;
	public string enemy_img_2_name;
	
	public int element;
	public int family;
	public int enemy_hp_min;
	public int enemy_atk_min;
	public int exp_min;
	public bool rare_enemy;
	
}
