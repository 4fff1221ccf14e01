using UnityEngine;
using System;

/// <summary>
/// Serializable combat and movement values for a bot, edited in the inspector. Attack distance and
/// attack delay default to -1.
/// </summary>
[Serializable]
public class BotParams
{
    public float attackDistance = -1;
    public float healt;
    public float moveSpeed;
    public float turnSpeed;
    public float attackDelayTime = -1;
    public float maxDamage;
    public float minDamage;
    public LayerMask attackLayers;
}
