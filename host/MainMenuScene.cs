// 01_MainMenuScene: the main menu's root objects as its scene file would hold them. GameLogic opens the
// menu panels (Resources/UI/*) under RootUI; the screen manager's controllers then initialize them.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildMainMenu()
	{
		Add<Camera>(Root("Main Camera", "MainCamera"));

		var rootUI = Root("RootUI");
		Add<RectTransform>(rootUI);
		Add<Canvas>(rootUI);
		Add<GraphicRaycaster>(rootUI);

		var screen = Root("ScreenManager", "ScreenManager");
		var mainMenu = Add<C_MainMenu>(MenuChild(screen, "MainMenu"));
		var openChest = Add<C_OpenChest>(MenuChild(screen, "OpenChest"));
		var particles = MenuChild(screen, "CurrencyParticle");
		Add<Canvas>(particles);
		var currency = Add<C_CurrencyParticle>(particles,
			("contPool", MenuChild(particles, "ContPool").transform),
			("randomRange", 1f), ("flightSpeed", 10f), ("momentumSpeed", 20f), ("endFlightWait", 0.1f),
			("goldPrefab", Resources.Load<GameObject>("UI/P_CurrencyParticle_Gold")),
			("gemPrefab", Resources.Load<GameObject>("UI/P_CurrencyParticle_Gem")));
		var tooltipObject = MenuChild(screen, "Tooltip");
		Add<Canvas>(tooltipObject);
		var tooltip = Add<C_Tooltip>(tooltipObject);
		Add<C_MainMenuScreenManager>(screen, ("gameControllers", new C_GameController[] { mainMenu, openChest, currency, tooltip }));

		Add<GameLogic>(Root("GameLogic"), ("startUITutorial", false));

		Add<C_AdsManager>(Root("AdsManager"));
		Add<IAPManager>(Root("IAPManager"), ("iapInfo", Resources.Load<IAPInfo>("21_ScriptableObjects/IAPInfo")));

		var matchmaking = Root("MatchmakingManager");
		Add<Canvas>(matchmaking);
		Add<PhotonView>(matchmaking).viewID = 999;
		Add<MatchmakingManager>(matchmaking,
			("timeoutDuration", 10f),
			("connectionFailPanel", MenuMessagePanel(matchmaking, "ConnectionFailPanel", "Connection failed.", true)),
			("disconnectedPanel", MenuMessagePanel(matchmaking, "DisconnectedPanel", "You've been disconnected!", true)),
			("lastGameDisconnectPanel", MenuMessagePanel(matchmaking, "LastGameDisconnectPanel", "Your last game was left unfinished: trophies lost.", true)),
			("waitingPanel", MenuMessagePanel(matchmaking, "WaitingPanel", "Waiting for the other player...", false)));
	}

	/// <summary>A child object of parent, with a RectTransform when the parent has one.</summary>
	static GameObject MenuChild(GameObject parent, string name)
	{
		var go = parent.transform is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>A hidden message panel; with an OK button that hides it again, as its scene's button would.</summary>
	static GameObject MenuMessagePanel(GameObject parent, string name, string message, bool withOk)
	{
		var panel = MenuChild(parent, name);
		Add<RectTransform>(panel);
		Add<Text>(MenuChild(panel, "Text")).text = message;
		if (withOk) Add<Button>(MenuChild(panel, "OKButton")).onClick.AddListener(() => panel.SetActive(false));
		panel.SetActive(false);
		return panel;
	}
}
