/*
 * Asset wrapping a single MainMenuData value.
 */
using UnityEngine;

public class SO_MainMenuData : ScriptableObject
{
    public MainMenuData menuData;
}
