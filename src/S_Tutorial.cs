/*
 * Base for tutorials: each supplies its own tutorial coroutine.
 */
using UnityEngine;
using System.Collections;

public abstract class S_Tutorial : C_GameController
{


    public abstract IEnumerator TutorialRoutine();

}
