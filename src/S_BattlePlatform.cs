/*
 * Represents one hero slot on a tower and tracks the unit on it, whether it is locked and whether
 * the player is choosing a platform. The player's tower control switches selection on and off, and
 * a click then either goes to that control or is passed to the unit. InitPlatform and
 * OnUnitLeavePlatform bracket a unit's stay. They tint the platform, drive the
 * S_BattlePlatformIndicator, hook special-ammo gains and move the special-ready animator between
 * the unit and the platform. Initialize must run before them, since it caches the Animator and the
 * tower control and prepares the indicator.
 */
using UnityEngine;

public class S_BattlePlatform : MonoBehaviour
{
    [Header("References")] public S_BattlePlatformIndicator platformIndicator;
    public S_PlatformSelectionActive selectionActive;
    public Animator specialReadyAnim;
    public GameObject platformLock;

    public int towerId;
    public int platformId;
    public UnitBattleRole platformRole;
    
    private bool _locked = false;
    private bool _selectionActive = false;
    private bool _selectionCurrentState = false;
    private HeroType? _selectionCurrentHeroType = null;
    private S_Unit _unit;
    private Animator _anim;

    private C_Tower _controllerTower;
    private C_TowerControl_Player _towerControl;

    public bool PlatformAvailable => !_locked;
    
    public S_Unit Unit => _unit;
    public bool UnitExists => _unit != null;

    private void OnMouseDown()
    {
        // A selection click takes precedence, so the unit sees the press only when no selection is
        // active.
        if (TryPlaceHero())
        {
            return;
        }

        if (_unit == null)
        {
           return;
        }

        _unit.OnPlatformPressed();
    }
    
    public void Initialize(int platformId, int towerId, C_Tower controllerTower, C_TowerControl_Player towerControl)
    {
        this.platformId = platformId;
        this._towerControl = towerControl;
        this._controllerTower = controllerTower;
        this.towerId = towerId;
        _anim = GetComponent<Animator>();
        
        platformIndicator.Initialize();
    }

    public void InitPlatform(S_Unit unit)
    {
        _unit = unit;
        _unit.OnUnitGainSpecialAmmo += OnHeroGainSpecialAmmo;
        Color color = D_AllStaticDatas.GetColorByHeroType(_unit.heroType);

        platformIndicator.OnUnitEnterPlatform(_unit.heroType);
        SetPlatformColor(color);

        // Reparented keeping its world position so the ready visual follows the unit;
        // OnUnitLeavePlatform moves it back.
        specialReadyAnim.transform.SetParent(_unit.transform, true);
        _unit.objectSpecialReadyUnitBubble.SetActive(false);
        
        // This also records "no selection" as the current state, which OnUnitLeavePlatform later
        // reapplies.
        SetPlatformSelectionActive(false);
    }

    public void SetPlatformSelectionActive(bool value, HeroType? platformTargetColor = null)
    {
        if (value)
        {
            // On a locked platform, a request to activate returns here and leaves the recorded
            // selection state unchanged.
            if (!PlatformAvailable)
            {
                return;
            }
            _selectionActive = true;

            if (platformTargetColor.HasValue)
            {
                selectionActive.SetArrowColor(D_AllStaticDatas.GetColorByHeroType(platformTargetColor.Value));
            }
            
            // UnitExists picks the replace icon over the arrow when the platform is occupied.
            selectionActive.SetStateActive(true, UnitExists);
        }
        else
        {
            _selectionActive = false;
            
            selectionActive.SetStateActive(false, UnitExists);
        }
        _selectionCurrentState = value;
        _selectionCurrentHeroType = platformTargetColor;
    }

    public void SetPlatformColor(Color color)
    {
        GetComponent<SpriteRenderer>().color = color;
    }
    
    public void SetPlatformLockedState(bool value)
    {
        _locked = value;

        if (_locked)
        {
            platformLock.SetActive(true);
        }
        else
        {
            platformLock.SetActive(false);
        }
    }

    public bool TryPlaceHero()
    {
        // Returns true even when _towerControl is null, so OnMouseDown still treats the click as
        // handled.
        if (_selectionActive && PlatformAvailable)
        {
            if (_towerControl != null)
            _towerControl.OnPlatformPressedDuringSelection(this);
            return true;
        }

        return false;
    }

    public void DeactivateSpecialReadyVisual()
    {
        // The flag is cleared only once the Animator is initialized; the fill bar is reset either
        // way.
        if (specialReadyAnim.isInitialized)
        {
            specialReadyAnim.SetBool("SpecialReady", false);
        }
        
        platformIndicator.ResetBarValue();
    }

    public void OnUnitLeavePlatform()
    {
        _unit = null;
        SetPlatformColor(Color.white);
        platformIndicator.OnUnitLeavePlatform();
        DeactivateSpecialReadyVisual();
        specialReadyAnim.gameObject.SetActive(false);
        specialReadyAnim.transform.SetParent(this.transform, true);
        
        // Reapplies the last selection so the marker switches from replace icon to arrow now that
        // UnitExists is false.
        SetPlatformSelectionActive(_selectionCurrentState, _selectionCurrentHeroType);
    }

    public void OnHeroGainSpecialAmmo(object sender, SpecialBulletState state)
    {
        // The float cast avoids integer division, so 2 of 4 ammo gives 0.5 instead of 0.
        platformIndicator.SetBarValue((float) state.count / state.specialMaxAmmo);
        
        if (specialReadyAnim!= null && state.count == state.specialMaxAmmo)
        {
            if (!specialReadyAnim.gameObject.activeSelf)
            {
                specialReadyAnim.gameObject.SetActive(true);

                if (!specialReadyAnim.GetBool("SpecialReady"))
                {
                    specialReadyAnim.SetBool("SpecialReady", true);
                }
            }
            
            // The bubble and the sound play only while the bubble is hidden, so repeated full-ammo
            // notices do not replay the sound.
            if (_unit.objectSpecialReadyUnitBubble != null && !_unit.objectSpecialReadyUnitBubble.activeSelf)
            {
                _unit.objectSpecialReadyUnitBubble.SetActive(true);
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_SpecialSkillReady);
            }
            
        }
    }
}
