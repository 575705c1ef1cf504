/*
 * Asset wrapping a single battle board definition.
 */
using UnityEngine;

public class SO_BattleBoardData : ScriptableObject
{
    public BattleBoard boardData;
}
