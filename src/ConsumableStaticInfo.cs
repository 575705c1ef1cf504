/*
 * Serializable definition of one consumable: name, description, sprite, type, dimension, rarity
 * and a numeric cooldown, followed by four optional stat entries. Each entry pairs a bool flag
 * with a string value under its own Inspector header, and ConsumablesStaticData lists these
 * definitions.
 */
using System;
using UnityEngine;


[Serializable]
public class ConsumableStaticInfo
{
    public string consumableName;
    public string description;
    public Sprite consumableSprite;

    public ConsumableType type;

    public AreaId dimension;

    public ConsumableRarity rarity;

    public float cooldown;

    //============================================================================
    //  Activation
    //============================================================================

    [Header("Activation")]
    public bool isActivation;
    /// <summary>
    /// The stat values are free text, so any units or formatting are part of the string itself.
    /// </summary>
    public string activation;


    //============================================================================
    //  Damage Power
    //============================================================================

    [Header("Damage Power")]
    public bool isDamagePower;
    public string damagePower;


    //============================================================================
    //  Area Of Effect
    //============================================================================

    [Header("Area Of Effect")]
    public bool isAreaOfEffect;
    public string areaOfEffect;


    //============================================================================
    //  Cooldown
    //============================================================================

    [Header("Cooldown")]
    public bool isDuration;
    public string duration;
}
