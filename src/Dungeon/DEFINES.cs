/*
 * Enums for equipment slots, equipment filtering and sorting, unit sorting, and dungeon damage
 * kinds.
 */
using UnityEngine;

#region ENUM

/// <summary>
/// Values start at 1, and UnitData subtracts 1 from them to get the equip slot index.
/// </summary>
public enum EQUIP_CATEGORY {
	WEAPON = 1,
	ARMOR = 2,
	ACCESSORY = 3,
}

public enum EQUIP_FILTER_TYPE {
	ALL,
	WEAPON,
	ARMOR,
	ACCESSORY,
}

public enum EQUIP_SORT_TYPE {
	ID,
	RANK,
	ATK,
	HP,
}

public enum UNIT_SORT_TYPE {
	LEVEL,
	ATK,
	HP,
}
#endregion ENUM

namespace Dungeon {
    public enum DAMAGE_TYPE {
        NORMAL,
        CRITICAL,
        WATER,
        WOOD,
        EARTH,
        FIRE,
        COUNTER,
    }

}
