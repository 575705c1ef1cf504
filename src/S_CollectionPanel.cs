/*
 * Matches this panel's height to the card layout's height on every physics step for about two
 * seconds after Start, then stops. A coroutine counts whole seconds, and FixedUpdate stops once
 * the count reaches 2.
 */
using UnityEngine;


public class S_CollectionPanel : MonoBehaviour {
    public RectTransform cardLayout;

    private bool _hasUpdate = false;
    private int _timer;

    private RectTransform _thisTransform;

    private void Start() {
        Debug.Log("Am I alive?");
        _thisTransform = GetComponent<RectTransform>();
        _timer = 0;
        StartCoroutine(StartTimer());
    }

    private void FixedUpdate() {
        if (!_hasUpdate) {
            Vector2 delta = _thisTransform.sizeDelta;
            // sizeDelta.y equals the height only when the vertical anchors meet.
            delta.y = cardLayout.rect.height;
            _thisTransform.sizeDelta = delta;
            if (_timer >= 2) {
                _hasUpdate = true;
            }
        }
    }

    private System.Collections.IEnumerator StartTimer() {
        while(!_hasUpdate) {
            yield return new WaitForSeconds(1f);
            _timer++;
            yield return null;
        }
    }
}
