/// <summary>
/// Static service registry: each Provide overload stores one instance in its matching property and
/// a later call replaces it; properties stay null until provided, so CoroutineUtils.Chain needs
/// CoroutineController set first.
/// </summary>
public class Locator
{
	public static CoroutineController CoroutineController { get; set; }
	public static void Provide(CoroutineController coroutineController)
	{
		CoroutineController = coroutineController;
	}

	public static Game.AudioManager AudioManager { get; set; }
	public static void Provide(Game.AudioManager audioManager)
	{
		AudioManager = audioManager;
	}

	public static UIManager UIManager { get; set; }
	public static void Provide(UIManager uIManager)
	{
		UIManager = uIManager;
	}

	public static TutorialUIManager TutorialUIManager { get; set; }
	public static void Provide(TutorialUIManager tutorialUIManager)
	{
		TutorialUIManager = tutorialUIManager;
	}
}
