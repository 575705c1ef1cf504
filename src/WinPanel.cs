/*
 * Win screen panel that pops in with a LeanTween scale-up on show and shrinks to zero on hide,
 * calling OnEndAnimation when the hide tween finishes. Awake binds the Score text and the
 * level-selection and next-level buttons by child name, and SetScore writes the final score.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WinPanel : BasePanel {

    private Text Score;
    private Button LevelSelectionButton;
    private Button NextLevelButton;

    protected override void OnStartAnimation(bool isShow)
    {
        if (isShow)
        {
            transform.localScale = Vector3.zero;
            LeanTween.scale(gameObject, new Vector2(0.6037828f, 0.6037828f), 0.5f);
        }
        else
        {
            transform.localScale = Vector3.one;

            LeanTween.scale(gameObject, Vector3.zero, 0.3f).setOnComplete(() => {
                OnEndAnimation(isShow);
            });
        }

    }

    // Use this for initialization
    void Awake()
    {

        Score = transform.Find("Score").GetComponent<Text>();


        LevelSelectionButton = transform.Find("LevelSelectionButton").GetComponent<Button>();
        LevelSelectionButton.onClick.AddListener(OnLevelSelectionButton);

       NextLevelButton = transform.Find("NextLevelButton").GetComponent<Button>();
       NextLevelButton.onClick.AddListener(OnNextLevelButton);


    }

    public void SetScore(int value)
    {

        // Unlike LosePanel.SetScore there is no null check, so this must run after Awake.
        Score.text = value.ToString();

    }

    private void OnLevelSelectionButton()
    {
        SceneManager.LoadScene("02_LevelSelect");
        Time.timeScale = 1;
    }

    private void OnNextLevelButton()
    {
        
        // Resets the global timeScale to 1, as the level-selection button does.
        Time.timeScale = 1;
        print("OnNextLevelButton");
    }


}
