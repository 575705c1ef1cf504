using UnityEngine;

/// <summary>
/// Opens the bottom main menu panel on start.
/// </summary>
public class TestUI : MonoBehaviour {
	// Use this for initialization
	void Start () {
        Locator.UIManager.OpenPanel<BottomMainMenuPanel>();
	}
}
