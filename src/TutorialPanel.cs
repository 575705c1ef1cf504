/*
 * Tutorial overlay driven by named events on EventDispatcher: its handlers set the localized
 * description, show or hide the children of P_Tutorial_Oogly, move the finger sprite and block or
 * allow global touch. When not blocked, a press of mouse button 0 raises TutorialEvent.OnNextStep
 * and fires the animator's step trigger. A TutorialEvent.OnClickButton event brings the panel to
 * the front and raises the same next-step event. AddListener and RemoveListener register and
 * remove the same five handlers, so they must stay in pairs.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework.Common.Event;

public class TutorialPanel : BasePanel {

    [SerializeField]
    private I2.Loc.Localize descLocInst;

    private Animator animator;
    private Text descriptionText;

    private Transform P_Tutorial_Oogly;

    private RectTransform OoglyFinger;

    private bool isBlockGlobalTouch;

    private GameObject Img_TextBG;

    public override void AddListener()
    {
        EventDispatcher.AddListener<string>("TutorialEvent.OnUpdateDescription", OnUpdateDescription);
        EventDispatcher.AddListener<bool>("TutorialEvent.OnIsDisplayOggly", OnIsDisplayOggly);
        EventDispatcher.AddListener<Vector2>("TutorialEvent.OnChangeHandPosition",OnChangeHandPosition);
        EventDispatcher.AddListener<bool>("TutorialEvent.OnBlockGlobalTouch" , OnBlockGlobalTouch);
        EventDispatcher.AddListener("TutorialEvent.OnClickButton", OnSetSelfAsLastSibling);

    }

    public override void RemoveListener()
    {
        EventDispatcher.RemoveListener<string>("TutorialEvent.OnUpdateDescription", OnUpdateDescription);
        EventDispatcher.RemoveListener<bool>("TutorialEvent.OnIsDisplayOggly", OnIsDisplayOggly);
        EventDispatcher.RemoveListener<Vector2>("TutorialEvent.OnChangeHandPosition", OnChangeHandPosition);
        EventDispatcher.RemoveListener<bool>("TutorialEvent.OnBlockGlobalTouch", OnBlockGlobalTouch);
        EventDispatcher.RemoveListener("TutorialEvent.OnClickButton", OnSetSelfAsLastSibling);
    }

    private void OnUpdateDescription(string locTerm)
    {
        Debug.Log(locTerm);
        // An empty term hides the text background and clears the text; a null term is not equal to
        // string.Empty, so it goes to the localization branch.
        if(locTerm == string.Empty)
        {
            Img_TextBG.SetActive(false);
            descriptionText.text = string.Empty;
        }
        else
        {
            Img_TextBG.SetActive(true);
            C_LocalizationManager.instance.SetLocalizationTerm(descLocInst, locTerm);
        }
    }

    private void OnIsDisplayOggly(bool isOn)
    {
        // childCount is read once, and every child of P_Tutorial_Oogly gets the same active state.
        for (int i = 0, iMax = P_Tutorial_Oogly.childCount; i < iMax; i++)
        {
            P_Tutorial_Oogly.GetChild(i).gameObject.SetActive(isOn);
        }
    }

    private void OnChangeHandPosition(Vector2 position)
    {
        OoglyFinger.anchoredPosition = position;
    }

    private void OnBlockGlobalTouch(bool isOn)
    {
        isBlockGlobalTouch = isOn;
    }

    private void OnSetSelfAsLastSibling()
    {
        OoglyFinger.GetComponent<Canvas>().overrideSorting = false;
        OoglyFinger.GetComponent<Canvas>().overrideSorting = true;

        // As last sibling, the panel draws above the other children of its parent.
        transform.SetAsLastSibling();

        EventDispatcher.TriggerEvent("TutorialEvent.OnNextStep");
    }

    void Awake()
    {
        animator = GetComponent<Animator>();
        // Starts directly in the Phase_1 state when the panel is created.
        animator.Play("Phase_1");
        descriptionText = transform.GetComponent<Text>("P_Tutorial_Text/Txt_Value");
        P_Tutorial_Oogly = transform.Find("P_Tutorial_Oogly");
        OoglyFinger = transform.GetComponent<RectTransform>("P_Tutorial_OoglyFinger/Img_Sprite");
        Img_TextBG = transform.Find("P_Tutorial_Text/Img_TextBG").gameObject;
    }

	
	// Update is called once per frame
	void Update () {
        // While blocked, presses are ignored, so within this panel only the OnClickButton event
        // can advance the tutorial.
        if(isBlockGlobalTouch)
        {
            return;
        }

        if(Input.GetMouseButtonDown(0))
        {
            EventDispatcher.TriggerEvent("TutorialEvent.OnNextStep");
            animator.SetTrigger("NexStepTrigger");
        }
	}

    private void OnPhaseOneEnd()
    {
    }

    private void OnPhaseTwoMid()
    {
    }

    private void OnPhaseTwoEnd()
    {
    }

}
