/*
 * Asset bundling one dungeon's title image, backgrounds and music, its enemy spawn settings and
 * level, a boss with its level, and the DropPattern assets and equipment level used for drops.
 */
using UnityEngine;

public class DungeonData : ScriptableObject
{
	public int dungeon_id;
	public Sprite dungeon_title_img;
	public int bg_id;
	public Sprite bg_front_img;
	public Sprite bg_back_img;
	public AudioClip bgm;
	
	public int enemy_pop_num;
	public int enemy_wave;
	public EnemyPattern enemy_pattern;
	public int enemy_level;
	
	public EnemyData boss_data;
	public int boss_level;
	
	public DropPattern enemy_drop_pattern;
	public DropPattern boss_drop_pettern;
	public int drop_equip_level;
}
