/*
 * A ScriptableObject list of inventory items in which items with the same Info.name stack. Add
 * raises the count of the stored entry instead of adding a second entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Str_Island_Game;

public class InventoryContainer : ScriptableObject {

    [SerializeField]
    protected List<InventoryItem> _items;

    public List<InventoryItem> Items { get { return _items; } }

    void Awake()
    {
        if (_items == null)
        {
            _items = new List<InventoryItem>();
        }
    }

    public void Add(InventoryItem item)
    {
        int i = _items.FindIndex(x =>
        {
            if (x.Info.name == item.Info.name)
            {
                return true;
            }

            return false;
        });

        // For example, a stored Wood with count 3 plus an added Wood with count 2 leaves one entry
        // with count 5, and the added item itself is not kept.
        if (i > -1)
        {
            _items[i].Info.count += item.Info.count;
        }
        else
        {
            _items.Add( item );
        }
    }

    public void Remove(InventoryItem item)
    {
        _items.Remove( item );
    }

    public void RemoveItems(List<InventoryItem> items)
    {
        foreach (var inventoryItem in items)
        {
            _items.Remove(inventoryItem);
        }
    }

}
