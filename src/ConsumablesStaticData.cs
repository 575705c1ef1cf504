/*
 * Asset holding the list of all consumable definitions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConsumablesStaticData : ScriptableObject
{   
    public List<ConsumableStaticInfo> Consumables;
}
