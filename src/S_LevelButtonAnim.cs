/*
 * Highlights level buttons one at a time in an endless loop. The current button in listOfBtn gets
 * its Animator enabled and its Fire and Glow children shown for two seconds; then all three are
 * turned off and the next button takes over.
 */
using UnityEngine;
using System.Collections;

public class S_LevelButtonAnim : MonoBehaviour {

    public GameObject[] listOfBtn;
    Animator[] _listOfBtnAnim;
    GameObject[] _listOfBtnFire;
    GameObject[] _listOfBtnGlow;
    int _currentIndex = 0, _maxIndex = 0;

    // Use this for initialization
    void Start () {
        _maxIndex = listOfBtn.Length;
        _listOfBtnAnim = new Animator[listOfBtn.Length];
        _listOfBtnFire = new GameObject[listOfBtn.Length];
        _listOfBtnGlow = new GameObject[listOfBtn.Length];
        for (var i = 0; i < listOfBtn.Length; i++)
        {
            _listOfBtnAnim[i] = listOfBtn[i].GetComponent<Animator>();
            _listOfBtnFire[i] = listOfBtn[i].transform.FindChild("Fire").gameObject;
            _listOfBtnGlow[i] = listOfBtn[i].transform.FindChild("Glow").gameObject;
            // Animators start off so only the highlighted button animates.
            _listOfBtnAnim[i].enabled = false;
        }
        StartCoroutine(loopThroughAnim());
	}

    IEnumerator loopThroughAnim()
    {
        for (;;)
        {
            _listOfBtnAnim[_currentIndex].enabled = true;
            _listOfBtnFire[_currentIndex].SetActive(true);
            _listOfBtnGlow[_currentIndex].SetActive(true);
            yield return new WaitForSeconds(2f);
            _listOfBtnAnim[_currentIndex].enabled = false;
            _listOfBtnFire[_currentIndex].SetActive(false);
            _listOfBtnGlow[_currentIndex].SetActive(false);
            ++_currentIndex;
            // Wraps to the first button: with three buttons the order is 0, 1, 2, 0, and so on. An
            // empty listOfBtn throws on the first index.
            if(_currentIndex >= _maxIndex)
            {
                _currentIndex = 0;
            }
        }
    }
}
