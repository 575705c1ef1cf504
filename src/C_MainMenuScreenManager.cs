/*
 * Initializes every game controller of the main menu screen in two passes: first each controller's
 * InitializeController, then each controller's PostInitSetting. Before each step it advances the
 * shared loading slider, so the bar fills as controllers come up. During the first pass it
 * remembers the C_MainMenu controller and, in debug mode, gives it the debug menu data. When the
 * screen reports ready, that remembered controller's ready routine runs.
 */
using UnityEngine;
using System.Collections;

public class C_MainMenuScreenManager : C_ScreenManager {
	[Header("Debug")]
	public bool debugMode = false;
	public SO_MainMenuData debugMenuData;

	C_MainMenu _controllerMainMenu = null;

	public override IEnumerator InitializeScreen(){
		int counter = 0;
		int gameControllerCount = gameControllers.Length;
		C_GameController controller = null;

		S_LoadingTransition loadingTransition = C_GameManager.Instance.loadingTransition;
		float loadingIncrementPerIter = -1;
		
		if(loadingTransition != null){
			// The remaining slider range is split into gameControllerCount*2 equal steps, one per
			// controller per pass; e.g. value 0.4, max 1 and 3 controllers gives 0.1 per step.
			// Without a transition it stays -1 and is never used.
			loadingIncrementPerIter = (loadingTransition.loadingSlider.maxValue - loadingTransition.loadingSlider.value)/(gameControllerCount*2);
		}

		counter = 0;
		while(counter < gameControllerCount){
			controller = gameControllers[counter];
			if(controller != null){
				controller.screenManager = this;

				// This is an exact type comparison, so a subclass of C_MainMenu is not picked up
				// here.
				if(controller.GetType() == typeof(C_MainMenu)){
					_controllerMainMenu = (C_MainMenu)controller;

					if(debugMode){
						// This is set before InitializeController below, which reads the tutorial
						// tag from this data.
						_controllerMainMenu.mainMenuData = debugMenuData.menuData;
					}
					
				}

				if(loadingTransition != null){
					yield return StartCoroutine(C_GameManager.Instance.FakeLoad(loadingTransition.loadingSlider.value, loadingTransition.loadingSlider.value+loadingIncrementPerIter, 1));
				}

				yield return StartCoroutine(controller.InitializeController());
			}
			counter++;
		}

		// Post-init starts only after every controller has finished its first pass.
		counter = 0;
		while(counter < gameControllerCount){
			controller = gameControllers[counter];
			if(controller != null){

				if(loadingTransition != null){
					yield return StartCoroutine(C_GameManager.Instance.FakeLoad(loadingTransition.loadingSlider.value, loadingTransition.loadingSlider.value+loadingIncrementPerIter, 1));
				}

				yield return StartCoroutine(controller.PostInitSetting());
			}
			counter++;
		}

		// With no controllers no step ran, so the slider is pushed straight to 1.
		if(gameControllerCount == 0 && loadingTransition != null){
			yield return StartCoroutine(C_GameManager.Instance.FakeLoad(loadingTransition.loadingSlider.value, 1, 1));
		}
	}

	IEnumerator StartScreenRoutine(){
		if(_controllerMainMenu != null){
			yield return StartCoroutine(_controllerMainMenu.MainMenuReadyRoutine());
		}
	}

	/// <summary>
	/// The ready work runs as a coroutine, so this call returns at once.
	/// </summary>
	public override void OnScreenReady(){
		StartCoroutine(StartScreenRoutine());
	}
}
