/*
 * Exposes scene-wide services through static properties that this singleton's Awake fills in once.
 * Three managers are looked up among this object's children and three more are added as new
 * components. Until Awake runs, every property is null.
 */
using Framework.Base.Architecture;
using Framework.Common.Coroutine;
using Framework.Common.Util;
using Framework.UI;

public class Locator : MonoBehaviourSingleton<Locator> {
    public static UIManager UIManager{get; private set;}
    public static TutorialUIManager TutorialUIManager{get; private set;}
    public static AudioManager AudioManager{get; private set;}
    public static CommandDispatcher CommandDispatcher{get; private set;}
    public static CoroutineController CoroutineController{get; private set;}
    public static GameObjectPool GameObjectPool{get; private set;}

    override protected void Awake() {
        base.Awake();
        
        // GetComponentInChildren searches this object and its children and returns null when
        // nothing matches, which is why other code checks TutorialUIManager and AudioManager
        // before use.
        UIManager = GetComponentInChildren<UIManager>();
        AudioManager = GetComponentInChildren<AudioManager>();
        TutorialUIManager = GetComponentInChildren<TutorialUIManager>();

        CommandDispatcher = gameObject.AddComponent<CommandDispatcher>();
        CoroutineController = gameObject.AddComponent<CoroutineController>();
        GameObjectPool = gameObject.AddComponent<GameObjectPool>();
    }

}
