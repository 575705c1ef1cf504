/*
 * Popup that shows a message in two text fields and, when closed, runs an optional callback before
 * hiding itself; hiding clears the callback.
 */
using UnityEngine;

public class S_NameAlreadyExist : MonoBehaviour
{
	public UnityEngine.UI.Text txtFitter;
	public UnityEngine.UI.Text txtContent;

	//EXTRA FUNC (OPTIONAL)
	private System.Action _extraOnClickFunc;

	void OnDisable() {
		_extraOnClickFunc = null;
	}

	public void SetText(string text, System.Action onClickFunc = null) {
		txtFitter.text = text;
		txtContent.text = text;

		// A null argument keeps any callback already stored.
		if(onClickFunc != null) {
			_extraOnClickFunc = onClickFunc;
		}
	}

	public void OnCancellerClicked() {
		if(_extraOnClickFunc != null)  _extraOnClickFunc();
		this.gameObject.SetActive(false);
	}
}
