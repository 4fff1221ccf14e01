using UnityEngine;

/// <summary>
/// Data holder extending GameEntity with a bot's sounds, aggression flag, combat values, ground
/// mask, items and gold amount.
/// </summary>
public class BotProfile : GameEntity
{
    public AudioClip sndIdle;
    public AudioClip sndAttack;
    public AudioClip sndTakeDamage;
    public AudioClip sndDie;
    public bool isAggresive;
    public BotParams botParams;
    public LayerMask groundLayers;
    public Item[] items;
    public int goldAmount;
}
