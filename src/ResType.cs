/// <summary>
/// Every kind of item, resource and building; the number in a name is its place in the resource table.
/// </summary>
public enum ResType
{
    NONE,
    AXE_00,
    BED_01,
    BOW_02,
    BOX_03,
    CAMPFIRE_04,
    COAL_06,
    FIBER_08,
    FISH_09,
    FISH_POD_10,
    FLINT_11,
    FLOOR_12,
    HEALTH_POTION_15,
    KNIFE_16,
    MEAT_18,
    MEDIUM_TABLE_19,
    PICK_21,
    SMALL_TABLE_24,
    STONE_26,
    SUNFLOWER_SEED_27,
    SWORD_28,
    TABLE_29,
    TIMBER_30,
    MINT_34,
    TREE
}

/// <summary>
/// How an inventory item is used: food is eaten, a weapon equipped, a building placed.
/// </summary>
public enum ItemType
{
    RESOURCE,
    FOOD,
    WEAPON,
    BUILDING
}
