/*
 * Shows a random localized hint each time the matchmaking screen is enabled, picking from hint
 * data loaded once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_MatchMakingHints : MonoBehaviour
{
    #region Variables
    [HeaderAttribute("References")]
    public Text hintText;
    public Image areaImage;
    public I2.Loc.Localize mMLocInst;

    private HintData[] hintsArray;

    #endregion

    void Awake()
    {
        hintsArray = D_AllStaticDatas.GetMatchMakeHints();
    }

    // Use this for initialization
    void OnEnable()
    {
        GenerateNewHint();
    }

    void GenerateNewHint()
    {
        // The integer Random.Range excludes its upper bound, so n is a valid index from 0 to
        // Length - 1.
        int n = Random.Range(0, hintsArray.Length);

        C_LocalizationManager.instance.SetLocalizationTerm(mMLocInst, hintsArray[n].hintLocalizeTerm);
    }

}
