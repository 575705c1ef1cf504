/*
 * Asset wrapping a single PlayerBattleSettings value.
 */
using UnityEngine;

public class SO_PlayerBattleSettings : ScriptableObject
{
    public PlayerBattleSettings playerBattleSettings;
}
