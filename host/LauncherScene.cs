// 00_Launcher: the persistent managers that first need the launcher (each on its own root, kept across
// scenes by its own code), and the launcher's screen manager.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void BuildLauncher()
	{
		var gameManager = Root("GameManager");
		Add<C_GameManager>(gameManager,
			("loadingPopUp", Resources.Load<GameObject>("Global/P_LoadingPopUp")),
			("myGirlfriend", View("Global/P_PopUpMessage", gameManager.transform).GetComponent<S_NameAlreadyExist>()));

		Add<C_PlayFabManager>(Root("PlayFabManager"), ("testMode", TestMode));
		Add<C_PlayerManager>(Root("PlayerManager"));
		// The time server is a setting pointed at this machine; nothing answers there by default, so the
		// game falls back to the local clock.
		Add<ServerTimeGetter>(Root("ServerTimeGetter"), ("TIME_URL", Environment.GetEnvironmentVariable("GAME_TIME_URL") ?? "http://127.0.0.1:9/GetTime.php"));
		View("Global/P_LocalizationManager");
		Add<C_GameServicesManager>(Root("GameServicesManager"));

		Add<C_LauncherScreenManager>(Root("ScreenManager", "ScreenManager"),
			("gameControllers", new C_GameController[0]),
			("localizeLanguage", "English"));
	}
}
