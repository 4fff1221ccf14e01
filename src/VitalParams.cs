/*
 * Serializable health, energy and food values that the player uses as both its profile and its
 * current vitals.
 */
using Str_Island_Game;
using UnityEngine;

[System.Serializable]
public class VitalParams
{
    public float Health, Energy, Food;
}
