/*
 * Asset holding the array of loading hint strings.
 */
using UnityEngine;

[System.Serializable]
public class LoadingHintsData : ScriptableObject
{
    [SerializeField]
    public string[] loadingHints;
}
