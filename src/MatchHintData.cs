/*
 * Asset holding match hints, each with a plain string and a localization term.
 */
using UnityEngine;

[System.Serializable]
public class HintData
{
    public string hintString;

    public string hintLocalizeTerm;
}

[System.Serializable]
public class MatchHintStaticData : ScriptableObject
{
    [SerializeField]
    public HintData[] hints;
}
