/*
 * Asset grouping DungeonHeader assets into a set, with a separate main header, display fields,
 * open values and a linked UnitBaseData.
 */
using UnityEngine;

public class DungeonSet : ScriptableObject
{
	public int dungeon_set_id;
	public DungeonHeader[] dungeon_header_list;
	public DungeonHeader main_header;
	public string dungeon_set_name;
	public int dungeon_set_category;
	public int dungeon_set_icon;
	public int open_category;
	public int open_prm;
	public UnitBaseData unit_data;
}
