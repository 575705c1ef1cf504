/*
 * Starts a tutorial battle: opens the matchmaking panel, then after short waits loads the board
 * for wackIndex and switches to the battle scene with a fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class wacker : MonoBehaviour
{
    public int wackIndex;
	
	IEnumerator TutorialRound()
    {
        yield return new WaitForSeconds(.5f);

        // wackIndex picks the asset, so 2 loads Tutorial/SpecificData/Tutorial_2_BattleBoardData.
        BattleBoard board = Resources.Load<SO_BattleBoardData>("Tutorial/SpecificData/Tutorial_" + wackIndex + "_BattleBoardData").boardData;
        C_GameManager.Instance.battleBoard = board;
        yield return new WaitForSeconds(.5f);

        StartCoroutine(C_GameManager.Instance.SwitchScene("10_BattleScreen", new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1f),
                                                           new IEnumerator[] { C_GameManager.Instance.FakeLoad(0f, .5f, 1f) }));
    }

    public void OnTutorialPressed()
    {
        Locator.UIManager.OpenPanel<MatchmakingPanel>();
        // The coroutine runs on the game manager and is stored in its searchGameRoutine field.
        C_GameManager.Instance.searchGameRoutine = C_GameManager.Instance.StartCoroutine(TutorialRound());
    }
}
