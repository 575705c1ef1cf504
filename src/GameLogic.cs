using System.Collections;
using Framework.Common.Event;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLogic: MonoBehaviour
{
	public static GameLogic Instance = null;				//Static instance of GameLogic which allows it to be accessed by any other script.

    [SerializeField]
    private bool startUITutorial = default;

    static bool _initialized;

    private CoroutineController coroutineController;

    private Game.AudioManager audioManager;

    private UIManager uiManager;

    private TutorialUIManager tutorialUIManager;

    private bool isEnableVibrate;

    /// <summary>
    /// Each listener added here is removed in OnDisable with the same name and handler, so a
    /// disabled or destroyed object no longer gets the phone events.
    /// </summary>
    private void OnEnable()
    {
        EventDispatcher.AddListener<bool>("PhoneEvent.SetVibrationFlag", SetVibrationFlag);
        EventDispatcher.AddListener("PhoneEvent.Vibrate", Vibrate);
    }

    private void OnDisable()
    {
        EventDispatcher.RemoveListener<bool>("PhoneEvent.SetVibrationFlag", SetVibrationFlag);
        EventDispatcher.RemoveListener("PhoneEvent.Vibrate", Vibrate);
    }

    private void SetVibrationFlag(bool isOn)
    {
        isEnableVibrate = isOn;
    }

    private void Vibrate()
    {
        if (isEnableVibrate) Handheld.Vibrate();
    }    

    //Awake is always called before any Start functions
    void Awake()
    {
        // The same panel list is opened by both the kept instance and a destroyed duplicate, so
        // every load of this scene shows the main menu.
        System.Type[] panelsToOpen = {
            typeof(BottomMainMenuPanel),
            typeof(MainMenuHorizontalScrollSnap),
            typeof(MainMenuPanel),
        };

        //Check if instance already exists
        if (Instance == null)
        {
            //if not, set instance to this
            Instance = this;

            //Sets this to not be destroyed when reloading scene
            DontDestroyOnLoad(gameObject);
        }
        //If instance already exists:
        else
        {
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of GameLogic.
            Destroy(gameObject);
            // The managers of the first instance stay; this scene's menu panels open through them.
            Locator.UIManager.OpenPanel(panelsToOpen);
            return;
        }

        Application.runInBackground = true;
        LeanTween.init();
        // The coroutine controller survives scene loads on its own object, so coroutines started
        // through Locator keep running when this scene's objects go away.
        coroutineController = new GameObject("CoroutineController").AddComponent<CoroutineController>();
        DontDestroyOnLoad(coroutineController.gameObject);
        Locator.Provide(coroutineController);
        audioManager = new Game.AudioManager();
        Locator.Provide(audioManager);
        uiManager = new UIManager();
        Locator.Provide(uiManager);

        // This must come after Locator.Provide(uiManager), because OpenPanel is reached through
        // the Locator.
        Locator.UIManager.OpenPanel(panelsToOpen);
    }

    /// <summary>
    /// Waiting for the end of the frame means every Start of the first frame has run before
    /// C_GameManager.Instance is read.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        isEnableVibrate = C_GameManager.Instance.VibrationActive;

        // The tutorial manager is only created and provided here, after that wait, so
        // StartMainMenuTutorial needs Start to have reached this point.
        tutorialUIManager = new TutorialUIManager();
        Locator.Provide(tutorialUIManager);

        if(startUITutorial)
        {
            yield return new WaitForEndOfFrame();
            tutorialUIManager.Initialize("Tutorial1");
        }
    }

    /// <summary>
    /// The index is appended to the tutorial name, so index 2 starts "Tutorial2", one frame end
    /// later.
    /// </summary>
    public void StartMainMenuTutorial(int tutorialIndex)
    {
        Locator.CoroutineController.StartCoroutine(CoroutineUtils.DelayEndOfFrame(() =>
        {
            tutorialUIManager.Initialize("Tutorial" + tutorialIndex);
        }));
    }
}
