/*
 * An item asset whose display data sits in a serializable ItemInfo, read through Info by inventory
 * stacking.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemInfo
{
    public Sprite icon;
    public string name = "Item Name";
    public int count = -1;
    public string description = "bla bla bla";
}

public class InventoryItem : GameEntity, IInventoryItem {

    [SerializeField]
    protected ItemInfo _itemData;

    /// <summary>
    /// ItemInfo is a class, so Info hands out the stored object, and changes made through it stay
    /// on the item.
    /// </summary>
    public ItemInfo Info {
        get { return _itemData; }
    }

    public void UseItem()
    {

    }
}
