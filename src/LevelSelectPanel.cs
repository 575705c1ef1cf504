/*
 * Looks up the settings, leaderboard and credits buttons by child name in Awake and attaches one
 * click handler to each.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectPanel : MonoBehaviour
{
    Button Settings;
    Button Leaderboard;
    Button Credits;

    public LevelSelectPanel()
    {

    }

    private void Awake()
    {
        // If a child is missing, Find returns null and calling GetComponent on it throws.
        Settings = this.transform.Find("Settings").GetComponent<Button>();
        Settings.onClick.AddListener(OnSettingsButton);
        Leaderboard = this.transform.Find("Leaderboard").GetComponent<Button>();
        Leaderboard.onClick.AddListener(OnLeaderboardButton);
        Credits = this.transform.Find("Credits").GetComponent<Button>();
        Credits.onClick.AddListener(OnCreditsButton);
    }

    void OnSettingsButton()
    {

    }

    void OnLeaderboardButton()
    {

    }

    void OnCreditsButton()
    {

    }
}
