/*
 * Shows a random match-making hint each time the object is enabled. The hint list is loaded once
 * in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class S_LoadingHint : MonoBehaviour 
{
	public Text hintText;
	public Localize mMLocInst;

	private HintData[] hintsArray;

	void Awake()
	{
		hintsArray = D_AllStaticDatas.GetMatchMakeHints();		
	}

	void OnEnable()
	{
		GenerateNewHint();
	}


	private void GenerateNewHint()
	{
		// The integer Random.Range excludes its upper bound, so the index is always valid while
		// the array is non-empty.
		int rand = Random.Range(0,hintsArray.Length);

		C_LocalizationManager.instance.SetLocalizationTerm(mMLocInst, hintsArray[rand].hintLocalizeTerm);
		
	}

}
