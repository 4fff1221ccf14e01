/*
 * ScriptableObject holding the player's vitals, gold, experience, counters and saved pose; Init
 * sets only hp, energy, food, gold and xp, leaving the counters and pose as they were.
 */
using UnityEngine;

// Player profile stored in asset.
// Used to reloading a game
public class PlayerProfile : ScriptableObject
{
  public bool isUnderWater;
  public float hp, food, energy;
  public int gold;
  public int xp;
  public float statTimerH;
  public int statKilled;
  public int statCraftedItems;
  public float statWalked;
  public int statTreesCut;
  public int statOreMined;
  public Vector3 savedPosition;
  public Vector3 savedRotation;

  public void Init(float hp, float energy, float food, int gold, int xp)
  {
    this.hp = hp;
    this.energy = energy;
    this.food = food;
    this.gold = gold;
    this.xp = xp;
  }
}
