/*
 * Swaps the chest sprites during a chest-opening animation and forwards animation events to an
 * S_OpenChest. Initialize picks the sprite set for a ChestType. Later animation events move the
 * open lid from its low sprite to its mid and then high sprite, and CloseChest and ResetWack
 * restore the closed look and the effects. Initialize must run before the phase events, because
 * those events switch on the stored chest type.
 */
using UnityEngine;
using UnityEngine.UI;

public class wackwack : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Chest type chosen in Initialize; the phase events use it to pick the matching lid sprite.
    /// </summary>
    private ChestType _currentChestType;
    /// <summary>
    /// Receives the start and end of the initial opening, relayed from this object's animation
    /// events.
    /// </summary>
    public S_OpenChest openerChest;

    [HeaderAttribute("UI References")]
    public Image imgChestBottom;
    public Image imgChestTop;
    public Image imgChestOpenTop;
    public GameObject contGlow;
    public GameObject objSparkle;

    [HeaderAttribute("Sprite References")]
    [HeaderAttribute("[Chest - Common]")]
    public Sprite chestBottomCommon;
    public Sprite chestLowCommon;
    public Sprite chestMidCommon;
    public Sprite chestHighCommon;
    [HeaderAttribute("[Chest - Rare]")]
    public Sprite chestBottomRare;
    public Sprite chestLowRare;
    public Sprite chestMidRare;
    public Sprite chestHighRare;
    [HeaderAttribute("[Chest - Epic]")]
    public Sprite chestBottomEpic;
    public Sprite chestLowEpic;
    public Sprite chestMidEpic;
    public Sprite chestHighEpic;
    [HeaderAttribute("[Chest - Free]")]
    public Sprite chestBottomFree;
    public Sprite chestLowFree;
    public Sprite chestMidFree;
    public Sprite chestHighFree;
    [HeaderAttribute("[Chest - Cell]")]
    public Sprite chestBottomCell;
    public Sprite chestLowCell;
    public Sprite chestMidCell;
    public Sprite chestHighCell;

    #endregion

    public void Initialize(ChestType chestType)
    {
        _currentChestType = chestType;

        switch (_currentChestType)
        {
            case ChestType.COMMON:
                // The closed lid and the open lid both start on the low sprite; only the open lid
                // moves on in later phases.
                imgChestBottom.sprite = chestBottomCommon;
                imgChestOpenTop.sprite = chestLowCommon;
                imgChestTop.sprite = chestLowCommon;
                break;
            case ChestType.RARE:
                imgChestBottom.sprite = chestBottomRare;
                imgChestOpenTop.sprite = chestLowRare;
                imgChestTop.sprite = chestLowRare;
                break;
            case ChestType.EPIC:
                imgChestBottom.sprite = chestBottomEpic;
                imgChestOpenTop.sprite = chestLowEpic;
                imgChestTop.sprite = chestLowEpic;
                break;
            case ChestType.FREE:
                imgChestBottom.sprite = chestBottomFree;
                imgChestOpenTop.sprite = chestLowFree;
                imgChestTop.sprite = chestLowFree;
                break;
            case ChestType.CELL:
                imgChestBottom.sprite = chestBottomCell;
                imgChestOpenTop.sprite = chestLowCell;
                imgChestTop.sprite = chestLowCell;
                break;
            // A type with no case here leaves whatever sprites were already assigned.
            default:
                break;
        }
    }

    #region Animation Events
    public void OnChestInitialOpenDone()
    {
        openerChest.OnChestInitialOpenDone();
    }

    public void OnChestInitialOpenStarting()
    {
        openerChest.OnChestInitialOpenStarting();
    }

    public void OnPhaseOne()
    {
    }

    /// <summary>
    /// Second opening phase: the open lid changes from the low sprite to the mid sprite for the
    /// stored type.
    /// </summary>
    public void OnPhaseTwoe()
    {
        switch (_currentChestType)
        {
            case ChestType.COMMON:
                imgChestOpenTop.sprite = chestMidCommon;
                break;
            case ChestType.RARE:
                imgChestOpenTop.sprite = chestMidRare;
                break;
            case ChestType.EPIC:
                imgChestOpenTop.sprite = chestMidEpic;
                break;
            case ChestType.FREE:
                imgChestOpenTop.sprite = chestMidFree;
                break;
            case ChestType.CELL:
                imgChestOpenTop.sprite = chestMidCell;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Third opening phase: the open lid shows the high sprite for the stored type.
    /// </summary>
    public void OnPhaseThree()
    {
        switch (_currentChestType)
        {
            case ChestType.COMMON:
                imgChestOpenTop.sprite = chestHighCommon;
                break;
            case ChestType.RARE:
                imgChestOpenTop.sprite = chestHighRare;
                break;
            case ChestType.EPIC:
                imgChestOpenTop.sprite = chestHighEpic;
                break;
            case ChestType.FREE:
                imgChestOpenTop.sprite = chestHighFree;
                break;
            case ChestType.CELL:
                imgChestOpenTop.sprite = chestHighCell;
                break;
            default:
                break;
        }

    }
    public void CloseChest()
    {
        // Switches back to the closed lid, then plays the Animator state named "Closing" on this
        // same GameObject.
        imgChestOpenTop.gameObject.SetActive(false);
        imgChestTop.gameObject.SetActive(true);
        gameObject.GetComponent<Animator>().Play("Closing");
    }

    public void ResetWack()
    {
        // Turns the glow container and the sparkle object back on.
        contGlow.SetActive(true);
        objSparkle.SetActive(true);
    }

    #endregion
}
