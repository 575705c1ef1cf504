/*
 * Drives the screen-space battle HUD: player names, each side's core count and the match timer.
 * CoreStateChanged only stores the new count and which tower changed; the label is written and
 * bounced later, when the "PanelEvent.CoreFlyingAnimationEnd" event fires, which OnEnable and
 * OnDisable subscribe and unsubscribe. GameTimeTick redraws the timer as minutes:seconds once per
 * whole second, and in the last ten seconds plays a countdown sound once and swaps the timer
 * sprite. The sprites come from InitializeController's async load, so that load must finish before
 * countdown ticks arrive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class C_BattleUI_ScreenSize : C_GameController {

    #region ///		PRIVATE VARIABLES	///
    /// <summary>
    /// Countdown sprites, indexed by seconds left minus one, so index 0 is shown at one second
    /// left.
    /// </summary>
    private Sprite[] _gameTimerSprites;
    #endregion

    #region ///         PUBLIC VARIABLES    ///

    [Header("References")]
    public GameObject contCoreCount_PlayerLeft;
    public GameObject contCoreCount_PlayerRight;

    public Text txtCoreCount_PlayerLeft;
    public Text txtCoreCount_PlayerRight;
    public Text txtGameTimeLeft;

    public Text txtPlayerLeftName;
    public Text txtPlayerRightName;

    public Image imgGameTimer;

    public Animator animGameTimer;
    #endregion

    public Vector2 contCoreBigSize = new Vector2(1.5f, 1.5f);
    public Vector2 contCoreNormalSize = new Vector2(1f, 1f);
    public float coreAnimTime = 0.15f;

    #region ///		REFERENCE VARIABLES	///
    public S_DamageIndicator damageIndicator;
    public C_BattleResult controllerBattleResult;
    #endregion

    /// <summary>
    /// Last whole second written to the timer text; a tick only redraws when the floored time
    /// differs from this.
    /// </summary>
    int currentGameTimeFloored = 0;
    int coreCount_PlayerLeft;
    int coreCount_PlayerRight;
    /// <summary>
    /// Tower id of the most recent core change, read by CoreFlyingAnimationEnd to decide which
    /// side's label to update.
    /// </summary>
    int currentTowerId;

    public override IEnumerator InitializeController() {
        ResourceRequest req = Resources.LoadAsync<GameObject>("Battle/UI/P_GameTimerSprites");
        yield return req;
        // The loaded prefab must carry an S_Container_Sprites component; its sprites array needs
        // at least ten entries for the countdown.
        _gameTimerSprites = (req.asset as GameObject).GetComponent<S_Container_Sprites>().sprites;
    }

    public override IEnumerator PostInitSetting() {
        yield break;
    }

    public void InitializeSettings(string playerLeftName, string playerRightName) {
        txtPlayerLeftName.text = playerLeftName ;
        txtPlayerRightName.text = playerRightName;
    }

    void OnEnable() {
        Framework.Common.Event.EventDispatcher.AddListener("PanelEvent.CoreFlyingAnimationEnd", CoreFlyingAnimationEnd);   
    }

    void OnDisable() {
        Framework.Common.Event.EventDispatcher.RemoveListener("PanelEvent.CoreFlyingAnimationEnd", CoreFlyingAnimationEnd);
    }

    public void CoreStateChanged(System.Object sender, CoreStateChangeInfo args) {

        // Tower ids other than 0 and 1 are ignored and leave currentTowerId unchanged.
        if (args.towerId == 0) {
            coreCount_PlayerLeft = args.coreCount;
            currentTowerId = args.towerId;
        }
        else if (args.towerId == 1) {
            coreCount_PlayerRight = args.coreCount;
            currentTowerId = args.towerId;
        }
    }

    /// <summary>
    /// Resetting to normal scale first lets a bounce restarted mid-animation begin from the resting
    /// size; grow and shrink each take coreAnimTime, so the default bounce lasts 0.3 seconds.
    /// </summary>
    void CoreBounceAnim(GameObject coreObj) {
        coreObj.transform.localScale = contCoreNormalSize;
        LTSeq seq = LeanTween.sequence();
        seq.append(LeanTween.scale(coreObj, contCoreBigSize, coreAnimTime));
        seq.append(LeanTween.scale(coreObj, contCoreNormalSize, coreAnimTime));
    }

    void CoreFlyingAnimationEnd() {
        if (currentTowerId == 0) {
            txtCoreCount_PlayerLeft.text = coreCount_PlayerLeft.ToString();
            CoreBounceAnim(contCoreCount_PlayerLeft);
        }
        else if (currentTowerId == 1) {
            txtCoreCount_PlayerRight.text = coreCount_PlayerRight.ToString();
            CoreBounceAnim(contCoreCount_PlayerRight);
        }
    }

    /// <summary>
    /// Waits 0.1 seconds, then shows the sprite for the given second (10 maps to index 9, 1 to
    /// index 0) and restarts the "CountDown" animation.
    /// </summary>
    IEnumerator GG(int value) {
        yield return new WaitForSeconds(0.1f);
        imgGameTimer.sprite = _gameTimerSprites[value - 1];
        animGameTimer.Play("CountDown");
    }

    /// <summary>
    /// Set on the first countdown second and never cleared here, so the ten-second sound plays at
    /// most once per component.
    /// </summary>
    bool _playedSound = false;
    public void GameTimeTick(object sender, GameTimeInfo args) {
        // Negative remaining time is ignored, so the timer stays at its last value.
        if (args.timeLeft < 0)
            return;
        // Example: timeLeft 75.4 floors to 75, which differs from the stored value, so the text
        // becomes "1:15"; later ticks within that second do nothing.
        if (currentGameTimeFloored != Math.Floor(args.timeLeft)) {
            currentGameTimeFloored = (int)Math.Floor(args.timeLeft);
            txtGameTimeLeft.text = string.Format("{0}:{1:00}",(currentGameTimeFloored / 60), (currentGameTimeFloored % 60));

            // The countdown runs for whole seconds 10 down to 1, not at 0.
            if (currentGameTimeFloored <= 10 && currentGameTimeFloored > 0) {
                if(Locator.AudioManager != null && !_playedSound) {
                    _playedSound = true;
                    Locator.AudioManager.PlaySoundWithRef(GameDefine.AudioDefine.SOUND_SFX_10SecondsCountdown);
                }
                animGameTimer.enabled = true;
                // Switching to "Empty" before the coroutine plays "CountDown" makes each second
                // replay the countdown animation from its start.
                animGameTimer.Play("Empty");
                StartCoroutine(GG(currentGameTimeFloored));
            }
        }
    }

    public void OnBattleStart() {
    }
}
