/*
 * Shows the battle score and pauses the game from a settings button; Awake finds the score text
 * and the button by child path and wires the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattlePanel : MonoBehaviour
{
    Text Score;

    Button SettingButton;

    AudioSource audioSource;

    public BattlePanel()
    {

    }

    private void Awake()
    {
        Score = this.transform.Find("ScoreBar/Score").GetComponent<Text>();
        SettingButton = this.transform.Find("SettingButton").GetComponent<Button>();
        SettingButton.onClick.AddListener(OnSettingButton);
        audioSource = this.GetComponent<AudioSource>();
    }

    void Start()
    {
    }

    public void SetScore(int score)
    {
        Score.text = score.ToString();
    }

    void OnSettingButton()
    {
        audioSource.Play();
        // A timeScale of 0 halts all time-scaled updates, which pauses the game.
        Time.timeScale = 0;
    }
}
