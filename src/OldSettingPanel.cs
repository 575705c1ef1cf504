/*
 * Settings panel: Awake binds the audio and shake toggles and the restart, return and quit buttons
 * by child name, then matches the audio toggle to AudioListener.volume. Return and quit both reset
 * Time.timeScale to 1, and quit also loads the level-select scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class OldSettingPanel : BasePanel {
    private Toggle AudioToggle;
    private Toggle ShakeToggle;

    private Button RestartLevelButton;
    private Button ReturnButton;
    private Button QuitButton;
    AudioSource audioSource;
    // Use this for initialization
    void Awake () {
        AudioToggle = transform.Find("AudioToggle").GetComponent<Toggle>();
        AudioToggle.onValueChanged.AddListener(OnAudioToggle);

        ShakeToggle = transform.Find("ShakeToggle").GetComponent<Toggle>();

        RestartLevelButton = transform.Find("RestartLevelButton").GetComponent<Button>();
        RestartLevelButton.onClick.AddListener(OnRestartLevelButton);

        ReturnButton = transform.Find("ReturnButton").GetComponent<Button>();
        ReturnButton.onClick.AddListener(OnReturnButton);

        QuitButton = transform.Find("QuitButton").GetComponent<Button>();
        QuitButton.onClick.AddListener(OnQuitButton);

        audioSource = GetComponent<AudioSource>();
        // Only a volume of exactly 1 counts as on. A volume of 0.5 sets the toggle off, and
        // because the listener is already attached, that change runs OnAudioToggle and writes 0.
        if( AudioListener.volume == 1)
        {
            AudioToggle.isOn = true;
        }
        else
        {
            AudioToggle.isOn = false;

        }

        ShakeToggle.onValueChanged.AddListener(OnShakeToggle);



    }

    void Start()
    {
        
    }


    private void OnAudioToggle(bool isOn)
    {
        if (AudioToggle.isOn)
        {
            AudioListener.volume = 1F;
        }
        else
        {
            AudioListener.volume = 0F;
        }
    }

    private void OnShakeToggle(bool isOn)
    {
    }



    private void OnReturnButton()
    {
        TikTak();
        Time.timeScale = 1;
    }
    private void OnRestartLevelButton()
    {
        TikTak();
    }

    private void OnNextLevel()
    { }


    private void OnQuitButton()
    {
        TikTak();

        SceneManager.LoadScene("02_LevelSelect");
        // timeScale is global and survives scene loads, so it is reset here to keep the loaded
        // scene from inheriting a paused value.
        Time.timeScale = 1;
    }

    public void TikTak()
    {
    }
}
