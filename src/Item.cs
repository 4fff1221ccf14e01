using System;

/// <summary>
/// A stack in the player's inventory.
/// </summary>
[Serializable]
public class Item
{
    public ResType resType;
    public int amount;

    public Item(ResType resType, int amount)
    {
        this.resType = resType;
        this.amount = amount;
    }

    public override string ToString()
    {
        return resType.ToString() + " x" + amount.ToString();
    }
}

/// <summary>
/// One ingredient of a recipe: itemNum units of itemType.
/// </summary>
[Serializable]
public class RecItem
{
    public ResType itemType;
    public int itemNum;
}
