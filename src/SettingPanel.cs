/*
 * Settings popup with music, sound-effect and vibration toggles, a login-session button, a credits
 * link and a rate-us link. Each toggle handler applies its choice to the audio manager or
 * vibration event and stores it on C_GameManager. It also restyles the button with a green or red
 * sprite and localized on/off text. OnPanelClosed copies the stored settings back onto the toggles
 * and only then sets _panelActive, which gates the click sound and test vibration so that changes
 * made from code stay silent. The social button clears the saved login session and loads the login
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Framework.Common.Event;
using I2.Loc;

public class SettingPanel : PopUpPanel
{
	/// <summary>
	/// False while toggles are set from code and after closing; the handlers play feedback only
	/// when it is true.
	/// </summary>
	private bool _panelActive = false;

	private Button XButton;

	private Button CreditButton;

	private Toggle MusicToggle;

	private Toggle VibrateToggle;

	private Toggle SFXToggle;

	private Button GoogleConnectToggle;

	private Button RateUsButton;

	// LANGUAGE Change
	private C_LocalizationManager localizeManagerInst;

	private const string connectedText = "CONNECTED";

	private const string disconnectedText = "DISCONNECTED";

	private const string onText = "ON";

	private const string offText = "OFF";

	public Text vibrateBtnText;

	public Localize vibrateLocalizeInst;

	public Text musicBtnText;

	public Localize musicLocalizeInst;

	public Text sfxBtnText;

	public Localize sfxLocalizeInst;

	// Social Button
	public Text socialHeaderTxt;

	public Text socialStatusTxt;

	public Image socialButtonImg;

	public Image socialIconImg;

	public Localize socialLocalizeInst;

	public Sprite googleIconSprite;

	public Sprite gCIconSprite;

	public Sprite redButton;

	public Sprite greenButton;


	/// <summary>
	/// Awake overwrites this with the Android address, and OnRateUs opens whatever it holds.
	/// </summary>
	public string websiteRateUsDefault = string.Empty;

	public string websiteRateUsAndroid = string.Empty;

	public string websiteRateUs_iOS = string.Empty;

	private void Awake()
	{
		websiteRateUsDefault = websiteRateUsAndroid;

		XButton = GetComponent<Button>(transform, "Panel/XButton");
		XButton.onClick.AddListener(OnXButton);

		CreditButton = GetComponent<Button>(transform, "Panel/CreditButton");
		CreditButton.onClick.AddListener(OnCreditButton);

		MusicToggle = GetComponent<Toggle>(transform, "Panel/MusicToggle");
		MusicToggle.onValueChanged.AddListener(OnMusicToggle);

		VibrateToggle = GetComponent<Toggle>(transform, "Panel/VibrateToggle");
		VibrateToggle.onValueChanged.AddListener(OnVibrateToggle);

		SFXToggle = GetComponent<Toggle>(transform, "Panel/SFXToggle");
		SFXToggle.onValueChanged.AddListener(OnSFXToggle);

		GoogleConnectToggle = GetComponent<Button>(transform, "Panel/GoogleConnectToggle");
		GoogleConnectToggle.onClick.AddListener(OnGoogleConnectToggle);

		RateUsButton = GetComponent<Button>(transform, "Panel/RateUsButton");
		RateUsButton.onClick.AddListener(OnRateUs);
		// The rate-us button stays disabled when the chosen address is empty.
		RateUsButton.interactable = websiteRateUsDefault.Length > 0;

		InitSocialButton();
		// Runs before Start assigns localizeManagerInst, which is why the handlers null-check it;
		// _panelActive is still false, so any toggle change made here plays no sound or vibration.
		OnPanelClosed();
	}

	private void Start()
	{
		// InitButtonsStatus uses this reference without a check, so it must stay after this
		// assignment.
		localizeManagerInst = C_LocalizationManager.instance;
		InitButtonsStatus ();
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnXButton ();
		}
	}

	#region SET ON CHANGE FOR UI BUTTONS
	/// <summary>
	/// Music button control
	/// </summary>
	private void OnMusicToggle(bool isOn) {

		Debug.Log ("Toggle Music start..");
		// The mute flag is the inverse of the toggle: on means music plays.
		Locator.AudioManager.MuteMusicAudio(!isOn);
		C_GameManager.Instance.MusicActive = isOn;
		if (_panelActive) {
			C_GameManager.Instance.ButtonSFX ();
		}
		if (isOn) {
			MusicToggle.image.sprite = greenButton;
			musicBtnText.text = onText;
			if (localizeManagerInst != null) {
				localizeManagerInst.LocalizeGeneralOn (musicLocalizeInst);
			}
		} else {
			MusicToggle.image.sprite = redButton;
			musicBtnText.text = offText;
			if (localizeManagerInst != null) {
				localizeManagerInst.LocalizeGeneralOff (musicLocalizeInst);
			}
		}
	}

	/// <summary>
	/// Apply logic for social trigger
	/// </summary>
	private void InitSocialButton()
	{
		socialIconImg.sprite = googleIconSprite;
		socialHeaderTxt.text = "Google Play";
		// Guest sessions get the red button and Google sessions the green one; any other session
		// value keeps the current sprite.
		if(C_PlayerManager.Instance.CurrentLoginSession == (int)LoginType.Guess)
		{
			socialButtonImg.sprite = redButton;
		}
		else if(C_PlayerManager.Instance.CurrentLoginSession == (int)LoginType.Google)
		{
			socialButtonImg.sprite = greenButton;
		}
		C_LocalizationManager.instance.LocalizeSettingSocialStatus (socialLocalizeInst, (LoginType)C_PlayerManager.Instance.CurrentLoginSession);
	}

	private void OnVibrateToggle(bool isOn) {

		// Vibration serves as a preview, so it fires only when the toggle is switched on while the
		// panel is active.
		if (isOn && _panelActive) {
			Handheld.Vibrate ();
			C_GameManager.Instance.ButtonSFX ();
		}

		if (isOn) {
			VibrateToggle.image.sprite = greenButton;
			vibrateBtnText.text = onText;
			if (localizeManagerInst != null) {
				localizeManagerInst.LocalizeGeneralOn (vibrateLocalizeInst);
			}
		} else {
			VibrateToggle.image.sprite = redButton;
			vibrateBtnText.text = offText;
			if (localizeManagerInst != null) {
				localizeManagerInst.LocalizeGeneralOff (vibrateLocalizeInst);
			}
		}

		// The new setting is broadcast to listeners and stored on C_GameManager after the button
		// has been restyled.
		EventDispatcher.TriggerEvent<bool> ("PhoneEvent.SetVibrationFlag", isOn);
		C_GameManager.Instance.VibrationActive = isOn;
	}

	private void OnSFXToggle(bool isOn) {
		if (_panelActive) 
		{
			C_GameManager.Instance.ButtonSFX ();
		}

		Locator.AudioManager.MuteSoundAudio(!isOn);
		C_GameManager.Instance.SFXActive = isOn;
		if (isOn)
		{
			SFXToggle.image.sprite = greenButton;
			sfxBtnText.text = onText;
			if (localizeManagerInst != null) {
				localizeManagerInst.LocalizeGeneralOn (sfxLocalizeInst);
			}
		}
		else
		{
			SFXToggle.image.sprite = redButton;
			sfxBtnText.text = offText;
			if (localizeManagerInst != null) {
				localizeManagerInst.LocalizeGeneralOff (sfxLocalizeInst);
			}
		}
	}

	private void OnGoogleConnectToggle() 
	{
		if (_panelActive) 
		{
			C_GameManager.Instance.ButtonSFX ();
		}

		// The saved session key is removed before music stops and the login scene loads with a
		// fade transition.
		PlayerPrefs.DeleteKey("CurrentLoginSession");
		Locator.AudioManager.StopMusic();
		StartCoroutine(C_GameManager.Instance.SwitchScene("LoginScreen",new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE,1.0f),C_GameManager.Instance.FakeLoad(0.0f, 0.5f, 1.0f)));
	}

	private void OnCreditButton() 
	{
		Locator.UIManager.OpenPanel<CreditPanel>();
		C_GameManager.Instance.ButtonSFX ();
	}

	#endregion

	#region IAP FLOW
	public void OnLanguageChange()
	{
		C_GameManager.Instance.ButtonSFX ();
		C_LocalizationManager.instance.ToggleLanguage ();
	}

	public void OnRateUs()
	{
		C_GameManager.Instance.ButtonSFX ();
		Application.OpenURL(websiteRateUsDefault);
	}
	#endregion

	#region COMMON_FUNCTIONS

	private void OnXButton() 
	{
		// Cleared first so toggle changes made while the panel is closed play no feedback.
		_panelActive = false;
		Locator.UIManager.ClosePanel(GetType());
		EventDispatcher.TriggerEvent<bool>("PanelEvent.OnOpenPopUpPanel", false);
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Button_Close);
		}
	}

	/// <summary>
	/// Init Text and Button Sprite
	/// </summary>
	private void InitButtonsStatus() {
		// Sets only text and localization from the current toggle states; sprites are left to the
		// toggle handlers.
		if (VibrateToggle.isOn) {
			this.vibrateBtnText.text = onText;
			localizeManagerInst.LocalizeGeneralOn (vibrateLocalizeInst);
		} else {
			this.vibrateBtnText.text = offText;
			localizeManagerInst.LocalizeGeneralOff (vibrateLocalizeInst);
		}

		if (MusicToggle.isOn) {
			this.musicBtnText.text = onText;
			localizeManagerInst.LocalizeGeneralOn (musicLocalizeInst);
		} else {
			this.musicBtnText.text = offText;
			localizeManagerInst.LocalizeGeneralOff (musicLocalizeInst);
		}
		if (SFXToggle.isOn) {
			this.sfxBtnText.text = onText;
			localizeManagerInst.LocalizeGeneralOn (sfxLocalizeInst);
		} else {
			this.sfxBtnText.text = offText;
			localizeManagerInst.LocalizeGeneralOff (sfxLocalizeInst);
		}
	}

	public override void OnPanelClosed ()
	{
		// Assigning isOn runs the toggle handler when the value differs, so these lines restyle
		// the buttons while _panelActive is still false; the flag is set only after all three.
		VibrateToggle.isOn = C_GameManager.Instance.VibrationActive;
		MusicToggle.isOn = C_GameManager.Instance.MusicActive;
		SFXToggle.isOn = C_GameManager.Instance.SFXActive;
		_panelActive = true;
	}

	#endregion

}
