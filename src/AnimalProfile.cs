/*
 * An entity asset that holds an animal's starting health and move speed, which AnimalBase reads.
 */
using Str_Island_Game;
using UnityEngine;

[System.Serializable]
public class AnimalVitalParams
{
    public float health, moveSpeed;
}

public class AnimalProfile : GameEntity
{
    public AnimalVitalParams vitalParams;
}
