/*
 * Settings panel for the level-select screen: Awake finds its toggles and buttons by child name,
 * wires listeners, hides the restart and quit buttons and matches the audio toggle to the global
 * AudioListener.volume. Sound state lives only in that shared volume, which both OnAudioToggle and
 * OnSound write.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectSettingPanel : MonoBehaviour {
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
        ShakeToggle.onValueChanged.AddListener(OnShakeToggle);

        RestartLevelButton = transform.Find("RestartLevelButton").GetComponent<Button>();
        ReturnButton = transform.Find("ReturnButton").GetComponent<Button>();
        ReturnButton.onClick.AddListener(OnReturnButton);

        QuitButton = transform.Find("QuitButton").GetComponent<Button>();
        


        RestartLevelButton.gameObject.SetActive(false);
        QuitButton.gameObject.SetActive(false);

        audioSource = GetComponent<AudioSource>();
        // The listener is already attached, so if this assignment changes isOn, OnAudioToggle runs
        // and snaps the volume to 0 or 1; for example, a volume of 0.5 becomes 1.
        if( AudioListener.volume == 0)
        {
            AudioToggle.isOn = false;
        }
        else
        {
            AudioToggle.isOn = true;
        }

    }

void Start()
{
       
    }


    private void OnAudioToggle(bool isOn)
    {
        print("OnAudioToggle");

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
        print("OnShakeToggle");
    }



    private void OnReturnButton()
    {
        TikTak();
        Time.timeScale = 1;
        print("OnReturnButton");
    }

    public void OnVibrate() {  }

    public void OnSound()
    {

      // Flips mute without reading the toggle: any nonzero volume, such as 0.3, becomes 0, and 0
      // becomes 1.
      if(AudioListener.volume != 0)
        {
            AudioListener.volume = 0;
        }
      else
      {
            AudioListener.volume = 1F;

        }

    }

    public void TikTak()
    {
       
    }
}
