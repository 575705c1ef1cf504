/*
 * Shows one PVP area tile and keeps its locked or unlocked look in step with the PVPPanel that
 * owns it. InitAreaInfo stores the panel and the area data and subscribes CheckIfUnlock to the
 * panel's CheckAreaUnlock event. Start then puts the area sprite on the child image, and OnDestroy
 * removes the subscription.
 */
using UnityEngine.UI;
using UnityEngine;

public class S_AreaDetail : MonoBehaviour
{
    #region  Variables    
    private PVPPanel _pvpRef;
    private AreaStaticInfo _areaInfo;
    private Image _areaImg;
    /// <summary>
    /// Dark grey tint for the tile image while the area is locked; _defaultColor, plain white,
    /// shows the sprite untinted.
    /// </summary>
    private Color _lockedColor = new Color(0.34f, 0.34f, 0.34f, 1.0f);
    private Color _defaultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    #endregion

    void Awake()
    {
        _areaImg = transform.FindChild("Image").GetComponent<Image>();
    }

    void OnDestroy()
    {
        _pvpRef.CheckAreaUnlock -= CheckIfUnlock;
    }

    void Start()
    {        
        // Reads _areaInfo, so InitAreaInfo has to run before this object's first frame.
        _areaImg.sprite = _areaInfo.areaSprite;
    }

    public void InitAreaInfo(PVPPanel pvpRef, AreaStaticInfo areaInfo)
    {
        _pvpRef = pvpRef;
        _pvpRef.CheckAreaUnlock += CheckIfUnlock;
        _areaInfo = areaInfo;
    }

    void CheckIfUnlock(AreaId areaId)
    {
        // Every tile receives every broadcast, so each tile reacts only to its own area id; the
        // tile tint and the panel's battle button are always set together.
        if (areaId == _areaInfo.areaId)
        {
            // DIMENSION_0 is unlocked whatever the trophies or tutorial progress.
            if (areaId == AreaId.DIMENSION_0)
            {
                _areaImg.color = _defaultColor;
                _pvpRef.EnableBattleButton(true);
            }
            else
            {
                // Locked while trophies fall short, or before the tutorial ends (progress 7)
                // outside test mode.
                if (C_PlayerManager.Instance.playerData.PlayerTrophies < _areaInfo.throphyRequired || (C_PlayerManager.Instance.playerData.TutorialProgress < 7 && C_PlayFabManager.Instance.testMode == false))
                {
                    _areaImg.color = _lockedColor;
                    _pvpRef.EnableBattleButton(false);
                }
                else
                {
                    _areaImg.color = _defaultColor;
                    _pvpRef.EnableBattleButton(true);
                }
            }
        }
    }

    public void OnButtonClicked()
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button);
        }
    }
}
