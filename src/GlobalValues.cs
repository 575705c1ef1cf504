/*
 * Holds the shared constant HERO_TYPE_COUNT, fixed at four.
 */
using UnityEngine;

public class GlobalValues
{
    public const int HERO_TYPE_COUNT = 4;
}
