/*
 * Editor-creatable asset, listed under MainMenu in the create menu, holding description strings.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu")]
public class MainMenuScriptableObject : ScriptableObject
{
    public string[] Description;
}
