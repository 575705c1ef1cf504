/*
 * Prepares the battle screen as a coroutine. It takes the board data from the game manager, or
 * from the inspector asset in debug mode, then makes two passes over the screen's game
 * controllers: InitializeController first, then PostInitSetting. A controller is skipped in both
 * passes when its tag maps to an inactive system setting. Each controller moves the loading slider
 * forward one fake-load step per pass. Once the screen reports ready, music stops and the battle
 * controller's ready routine runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C_BattleScreenManager : C_ScreenManager
{
	BattleBoard _boardData;
	C_Battle _controllerBattle;
	
	[Header("Debug")]
	public bool debugMode;
	public bool showPreBattleAnim;
	public int debugFrameRate;
	public SO_BattleBoardData debugBoard;
	
	Dictionary<HeroId, GameObject> _unitPrefabDict = new Dictionary<HeroId, GameObject>();
	Dictionary<HeroId, GameObject> _unitCardDict = new Dictionary<HeroId, GameObject>();
	
	public override IEnumerator InitializeScreen() 
	{
		// -1 asks for the platform's default frame rate; debug mode replaces it at the end of
		// initialization.
		Application.targetFrameRate = -1;
		
		int counter = 0;
		int gameControllerCount = this.gameControllers.Length;
		C_GameController controller = null;
		S_LoadingTransition loadingTransition = C_GameManager.Instance.loadingTransition;
		float loadingIncrementPerIter = -1f;
		if (loadingTransition != null)
		{
			// The rest of the slider range is split into controllerCount*2 equal steps, one per
			// controller per pass. For example, value 0.4, max 1 and three controllers gives 0.1
			// per step. The case with no controllers is handled separately after both passes.
			loadingIncrementPerIter = (loadingTransition.loadingSlider.maxValue - loadingTransition.loadingSlider.value)/(gameControllerCount*2);
		}
		
		SystemSetting inst = null;
		if (!this.debugMode)
		{
			this._boardData = C_GameManager.Instance.battleBoard;
		}
		else
		{
			this._boardData = this.debugBoard.boardData;
		}
		
		
		for(counter = 0; counter < gameControllerCount; counter++)
		{
			//Initialize
			controller = this.gameControllers[counter];
			if (controller != null)
			{
				controller.screenManager = this;
				if (loadingTransition != null)
					yield return StartCoroutine(C_GameManager.Instance.FakeLoad(loadingTransition.loadingSlider.value, loadingTransition.loadingSlider.value + loadingIncrementPerIter, 1f));
				
				// The slider step above comes before this check, so disabled systems still use up
				// their share and the bar still fills. A null setting counts as active.
				inst = _boardData.GetSystemSetting(controller.tag);
				if (inst != null && !inst.systemActive)
					continue;
				
				
				// This is an exact type match, so a subclass of C_Battle is not captured. The
				// board data is handed over before InitializeController so the battle controller
				// has it during its own setup.
				if (controller.GetType() == typeof(C_Battle))
				{
					this._controllerBattle = (C_Battle)controller;
					this._controllerBattle.battleBoardData = _boardData;
				}
				
				yield return StartCoroutine(controller.InitializeController());
			}
		}
		
		// This pass starts only after every controller has finished the first pass, so
		// PostInitSetting can rely on the others being initialized.
		for(counter = 0; counter < gameControllerCount; counter++)
		{
			//Post Initialize
			controller = this.gameControllers[counter];
			
			if (controller != null)
			{
				if (loadingTransition != null)
					yield return StartCoroutine(C_GameManager.Instance.FakeLoad(loadingTransition.loadingSlider.value, loadingTransition.loadingSlider.value + loadingIncrementPerIter, 1f));
				
				inst = _boardData.GetSystemSetting(controller.tag);
				if (inst != null && !inst.systemActive)
					continue;
				
				
				yield return StartCoroutine(controller.PostInitSetting());
			}
		}
		
		if (gameControllerCount == 0 && loadingTransition != null)
		{
			yield return StartCoroutine(C_GameManager.Instance.FakeLoad(loadingTransition.loadingSlider.value, 1f, 1f));			
		}

		
		
		
		
		if (this.debugMode)
		{
			Application.targetFrameRate = this.debugFrameRate;
		}
		
	}
	
	IEnumerator StartScreenRoutine()
	{
		if (Locator.AudioManager != null)
		{
			Locator.AudioManager.StopMusic();
		}
		// Stays null if no C_Battle controller was present or its system setting was inactive.
		if(_controllerBattle != null)
		{
			yield return StartCoroutine(_controllerBattle.BattleReadyRoutine());
		}
	}
	
	public override void OnScreenReady ()
	{

		StartCoroutine(StartScreenRoutine());
	}
	
}
