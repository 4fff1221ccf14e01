/// <summary>
/// Something held in the inventory that acts when the player uses it.
/// </summary>
public interface IInventoryItem
{
    void UseItem();
}
