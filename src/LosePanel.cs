/*
 * Lose screen panel: Awake binds three buttons and the Score text by child name, and SetScore
 * writes a final score. CountScore waits startupDelayTime, then counts scoreIncrement up toward
 * totalScore and shows each step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LosePanel : BasePanel {

    private Text Score;
    private Button LevelSelectionButton;
    private Button RestartLevelButton;
    private Button continueLevelButton;
	// Use this for initialization
    void Awake()
    {
        LevelSelectionButton = transform.Find("LevelSelectionButton").GetComponent<Button>();
        LevelSelectionButton.onClick.AddListener(OnLevelSelectionButton);

        RestartLevelButton = transform.Find("RestartLevelButton").GetComponent<Button>();
        RestartLevelButton.onClick.AddListener(OnRestartLevelButton);

        continueLevelButton = transform.Find("ContinueButton").GetComponent<Button>();
        continueLevelButton.onClick.AddListener(OnContinueButton);


        Score = transform.Find("Score").GetComponent<Text>();
    }

    public void SetScore(int value)
    {
        // Skips the write if Score is still null, for example when SetScore runs before Awake.
        if (Score != null)
        {
            Score.text = value.ToString();
            
        }
    }

    [SerializeField]
    private float startupDelayTime;

    [SerializeField]
    private float scoreIncrementValue;
    
    [SerializeField]
    private float scoreIncrementDelayTime;

    private float totalScore;
    private float scoreIncrement;

    System.Collections.IEnumerator CountScore()
    {
        yield return new WaitForSeconds(startupDelayTime);
        // The last step can overshoot: totalScore 100 with steps of 30 shows 30, 60, 90, 120. A
        // step of zero or less never reaches totalScore.
        while (scoreIncrement < totalScore)
        {
            scoreIncrement += scoreIncrementValue;
            Score.text = scoreIncrement.ToString();
            yield return new WaitForSeconds(scoreIncrementDelayTime);
        }
    }


    private void OnContinueButton()
    {
        print("got");
    }


    private void OnLevelSelectionButton()
    {
        SceneManager.LoadScene("02_LevelSelect");
        // timeScale is global and survives scene loads, so resetting it after the load call still
        // applies to the level-select scene.
        Time.timeScale = 1;
    }

    private void OnRestartLevelButton()
    {
        print("OnRestartLevelButton");
    }

}
