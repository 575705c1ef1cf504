/*
 * A hand card that tracks whether its hero is affordable and turns presses and drags into hero
 * placement. The tower control calls Initialize and InitCard once, then subscribes
 * OnEnergyValueChanged, so the gray fill, full-color image and "EnergyEnough" animator flag follow
 * energy. OnCardDrawn and OnCardDrawEnd bracket the draw, and input is ignored until the draw
 * ends. A press broadcasts the card's cost and selects the card on the tower control. A drag that
 * ends over a platform of the same tower asks that platform to place a hero, and the card then
 * snaps back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Framework.Common.Event;

public class S_BattleCard : MonoBehaviour, IPointerDownHandler, IDragHandler, IBeginDragHandler, IEndDragHandler {

    private bool _locked;
    private bool _cardReady;
    private bool _cardAvailable;

	private Vector3 originPosition;

    private bool _draggable = true;

    public bool CardActive
    {
        // Any handId of 0 or above means the card sits in a hand slot; -1, the default, marks a
        // card left in the deck.
        get { return handId >= 0; }
    }

    public bool CardInteractable
    {
        // Input needs the draw to have ended and no lock to be set.
        get { return _cardReady && !_locked; }
    }

    public int handId = -1;
    public int towerId;

    private Image _imgFullColor;
    private Image _imgGrayUnfill;
    private Image _imgHighlight;

    private C_TowerControl_Player _towerControl;

	public Animator anim;

	public HeroCard cardInfo;

	[Header("Animator Bool")]
	public bool cardDrawn;

    public EventHandler OnCardPressed;

    void Awake()
    {
		_imgGrayUnfill = transform.FindChild ("Img_GrayUnFill").GetComponent<Image> ();
		_imgFullColor = transform.FindChild ("Img_FullColor").GetComponent<Image> ();
		_imgHighlight = transform.FindChild ("Img_Highlight").GetComponent<Image> ();

		anim = GetComponent<Animator> ();
    }

    public void Initialize(int towerId, C_TowerControl_Player towerControl)
    {
        this.towerId = towerId;
        _towerControl = towerControl;
    }

    public void InitCard(HeroCard hero)
    {
        cardInfo = hero;

		Sprite sprite = D_AllStaticDatas.GetHeroCardInfo (cardInfo.heroId).heroSprite;

        transform.FindChild("Img_Grayscale").GetComponent<Image>().sprite = sprite;
        transform.FindChild("Text_EnergyCost").GetComponent<Text>().text = cardInfo.energyCost.ToString();

        _imgFullColor.sprite = sprite;
        _imgGrayUnfill.sprite = sprite;
    }

    public void SetCardLockedState(bool value)
    {
        _locked = value;
    }

    public void SetDraggableState(bool value)
    {
        _draggable = value;
    }

	public void OnCardDrawn()
	{
		anim.SetBool ("CardDrawn", true);
        _cardReady = false;
	}
	public void OnCardDrawEnd()
	{
		anim.SetBool ("CardDrawn", false);

        _cardReady = true;
		// A zero-cost card always counts as affordable. Setting _cardAvailable here lets later
		// energy events act only when affordability flips.
		if (cardInfo.energyCost == 0 || _towerControl.CurrentEnergyCount >= cardInfo.energyCost) {
			anim.SetBool ("EnergyEnough", true);
			anim.Play ("EnergyEnoughLoop");
			_cardAvailable = true;
		} else {
			anim.SetBool ("EnergyEnough", false);
			_cardAvailable = false;
		}

    }

    public void OnEnergyValueChanged(object sender, EnergyState info) 
	{
		// The fill shows progress toward the cost, e.g. cost 4 with energy 3 gives 0.75. The
		// animator flag and full-color image change only when availability flips, not on every
		// energy change.
		if (cardInfo.energyCost == 0 || info.Value >= cardInfo.energyCost) {
            
			_imgGrayUnfill.fillAmount = 1;
			if (!_cardAvailable) 
			{
				if(anim.isInitialized)
				{
					anim.SetBool ("EnergyEnough", true);
				}
				_cardAvailable = true;
                _imgFullColor.enabled = true;
			}
		} else {
			_imgGrayUnfill.fillAmount = (float)info.Value / (float)cardInfo.energyCost;
			if (_cardAvailable) 
			{
				if(anim.isInitialized)
				{
					anim.SetBool ("EnergyEnough", false);
				}
				_cardAvailable = false;
                _imgFullColor.enabled = false;
            }
		}
	}

    #region UI Event Callbacks
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!CardInteractable || !_draggable)
        {
            return;
        }

        // Remembered so OnEndDrag can put the card back whether or not the drop placed a hero.
        originPosition = transform.position;
    }
    public void OnDrag(PointerEventData eventData)
    {
        if(!CardInteractable ||!_draggable)
        {
            return;
        }
        transform.position = Input.mousePosition;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if(!CardInteractable || !_draggable)
        {
            return;
        }


		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// A zero-length 2D raycast at the pointer's world point finds the collider under it. Only
		// a platform owned by this card's tower is asked to place.
		RaycastHit2D hit = Physics2D.Raycast(new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x,Camera.main.ScreenToWorldPoint(Input.mousePosition).y), Vector2.zero, 0);

		if(hit.collider != null)
		{
			if(hit.transform.tag == "BattlePlatform")
			{
				S_BattlePlatform battlePlatform = hit.transform.GetComponent<S_BattlePlatform>();
				if(battlePlatform.towerId == towerId)
				{
					battlePlatform.TryPlaceHero ();
				}
			}
		}

        transform.position = originPosition;
    }

    
    public void OnPointerDown(PointerEventData eventData)
    {
        if(!CardInteractable)
        {
            return;
        }


        // Sends the cost first, which sets the required-energy slider, then selects this card on
        // the tower control.
        EventDispatcher.TriggerEvent<int> ("TowerControllerPlayerEvent.OnBattleCardPressed", cardInfo.energyCost);

        _towerControl.OnBattleCardPressed(this);

        if (OnCardPressed != null)
        {
            OnCardPressed(this, null);
        }

        C_GameManager.Instance.ButtonSFX();
    }
    #endregion
}
