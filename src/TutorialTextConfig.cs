/*
 * Applies one serialized tutorial text step: sets a UI Text's phrase and font size, then passes
 * the localization term to the localization manager.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

[System.Serializable]
public class TutorialTextConfig
{
    [TextArea]
    public string phrase;
    public string locPhraseTerm;
    public int fontSize;

    public void SetTextConfig(Text textInst, Localize locInst)
    {
        textInst.text = phrase;
        textInst.fontSize = fontSize;
        C_LocalizationManager.instance.SetLocalizationTerm(locInst, locPhraseTerm);
    }
}
