/*
 * Leaderboard panel: Awake finds the scroll view content, loads a row prefab and medal sprites
 * from Resources and wires the return button. sliderValChange mirrors the real slider onto a dummy
 * scrollbar.
 */
using UnityEngine;
using UnityEngine.UI;
public class OldLeaderboardPanel : MonoBehaviour {

    public Scrollbar dummyScrollbar;
    public Slider realScrollbar;

    private GameObject content;

    private GameObject rowPrefab;

    private Button ReturnButton;


    AudioSource audioSource;
    Sprite[] medals = new Sprite[3];

    void Awake()
    {
        //Access leaderboard content through the scrollview GameObject
        content = transform.Find("ScrollRect/Viewport/Content").gameObject;
        rowPrefab = Resources.Load<GameObject>("00_UI/LeaderboardRow");
        // LoadAll replaces the three-slot array with as many sprites as the path holds.
        medals = Resources.LoadAll<Sprite>("00_UI/LeaderboardMedals");

        ReturnButton = transform.Find("ReturnButton").GetComponent<Button>();
        ReturnButton.onClick.AddListener(OnReturnButton);
        audioSource = GetComponent<AudioSource>();

    }
    
    /// <summary>
    /// When the scrollview slider is moved, update the dummy slider
    /// </summary>
    public void sliderValChange()
    {
        // Inverts the value, so a slider at 0.25 puts the scrollbar at 0.75.
        dummyScrollbar.value = 1-realScrollbar.value;
    }
    private void OnReturnButton()
    {
    }

    public void TikTak()
    {
    }
}
