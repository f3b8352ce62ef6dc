/*
 * Asset wrapping the array of DungeonSet assets, with no lookup methods.
 */
using UnityEngine;

public class DungeonSetList : ScriptableObject
{
	public DungeonSet[] dungeon_set_list;
}
