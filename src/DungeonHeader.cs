/*
 * Asset for one dungeon entry, linking its DungeonData and EventData to set placement, display
 * fields, open_category and open_prm values, and a sort key.
 */
using UnityEngine;

public class DungeonHeader : ScriptableObject
{
	public int dungeon_id;
	public int dungeon_set;
	public int set_order;
	public int dungeon_category;
	public string dungeon_name;
	public int dungeon_icon;
	public Sprite dungeon_icon_img;
	public DungeonData dungeon_data;
	public EventData event_data;
	public int open_category;
	public int open_prm;
	public int sort_id;
	public string text;
}
