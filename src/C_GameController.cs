/*
 * Base class for screen controllers: the screen manager assigns screenManager, then runs
 * InitializeController on all controllers, then PostInitSetting, each as a coroutine.
 */
using System.Collections;
using UnityEngine;

public abstract class C_GameController : MonoBehaviour 
{
	protected bool _initialized;

	[Header("Game Controller Settings")]
	public bool disableWhenDebug;
	[HideInInspector]public C_ScreenManager screenManager;

	public abstract IEnumerator InitializeController();

	public abstract IEnumerator PostInitSetting();

}
