// LoginScreen: the screen manager with C_LoginController, its Google Play and guest buttons, and the
// name input a new player fills in (its OK button calls OnSetName, as the scene's persistent call would).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildLogin()
	{
		var screen = Root("ScreenManager", "ScreenManager");
		Add<RectTransform>(screen);
		Add<Canvas>(screen);
		Add<GraphicRaycaster>(screen);

		var social = LoginButton(screen, "SocialLoginButton", "");
		var guest = LoginButton(screen, "GuestLoginButton", "Guest");

		var inputName = UIObject(screen, "InputName");
		Add<Text>(UIObject(inputName, "Title")).text = "Choose your name";
		var nameField = Add<InputField>(UIObject(inputName, "NameInput"));
		var ok = LoginButton(inputName, "OKButton", "OK");
		inputName.SetActive(false);

		var login = Add<C_LoginController>(screen,
			("gameControllers", new C_GameController[0]),
			("socialLoginTxt", social.GetComponentInChildren<Text>()),
			("socialLoginIcon", social.transform.Find("Icon").GetComponent<Image>()),
			("guestLoginIcon", guest.transform.Find("Icon").GetComponent<Image>()),
			("socialLoginBtn", social),
			("guestLoginBtn", guest),
			("inputNameObj", inputName),
			("googlePlayIcon", Resources.Load<Sprite>("Sprites/Login/GooglePlay")),
			("gameCenterIcon", Resources.Load<Sprite>("Sprites/Login/GameCenter")),
			("guestGPIcon", Resources.Load<Sprite>("Sprites/Login/GuestGooglePlay")),
			("guestGCIcon", Resources.Load<Sprite>("Sprites/Login/GuestGameCenter")));
		ok.onClick.AddListener(() => login.OnSetName(nameField));
	}

	/// <summary>A button with an icon and a label.</summary>
	static Button LoginButton(GameObject parent, string name, string label)
	{
		var go = UIObject(parent, name);
		Add<Image>(go);
		Add<Image>(UIObject(go, "Icon"));
		Add<Text>(UIObject(go, "Text")).text = label;
		return Add<Button>(go);
	}
}
