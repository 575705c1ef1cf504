/*
 * Drives the post-battle result screen. ShowWinLose starts BattleEndRoutine, which leaves Photon,
 * plays the BattleOver animation and waits for battleOverAnimEnd. It then fills in both sides'
 * names, result sprites and reward texts from winnerId, and settles a winnerId of -1 by comparing
 * core counts. OnShowEnd runs the left and right core count-up coroutines at the same time. Each
 * one sets its own flag and calls OnPopUpDone, which continues only once both flags are set, pops
 * up the winner's board and shows the confirm button. OnConfirmButtonPressed returns to the main
 * menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using GameDefine;

public class C_BattleResult : C_GameController
{
    /// <summary>
    /// Set by PopUpPlayerLeftCoreCollection after its last core; OnPopUpDone goes past its first
    /// line only when this and showRightEnd are both true.
    /// </summary>
    private bool showLeftEnd = false;

    /// <summary>
    /// Right-side counterpart of showLeftEnd, set by PopUpPlayerRightCoreCollection.
    /// </summary>
    private bool showRightEnd = false;

    /// <summary>
    /// Assigned only after the BattleOver wait in BattleEndRoutine, and read by the core coroutines
    /// and OnPopUpDone, so OnShowEnd must not run before it is set; its winnerId may be rewritten
    /// from -1 to 0 or 1.
    /// </summary>
    private BattleResult currentResult;

    /// <summary>
    /// BattleEndRoutine polls this every frame after starting BattleOver; nothing in this class
    /// sets it true or resets it.
    /// </summary>
    [Header( "Battle Over Settings" )]
    public bool battleOverAnimEnd = false;

    [Header( "Player Left References" )]
    public Text txtPlayerLeftName;
    public Image imgPlayerLeftResult;
    public Localize locPlayerLeftResult;
    public Image imgPlayerLeftWinGlow;
    public GameObject chestReward;
    public GameObject goldReward;
    /// <summary>
    /// Board that OnPopUpDone pops up when the left side is the winner.
    /// </summary>
    public S_PopUpFker playerLeftResultBoard;
    /// <summary>
    /// Indexed by core number in PopUpPlayerLeftCoreCollection, so it needs at least
    /// playerLeft.coreGain elements or the count-up throws IndexOutOfRangeException.
    /// </summary>
    public S_CoreCollect[] coreCollectLeft;

    [Header( "Player Right References" )]
    public Text txtPlayerRightName;
    public Image imgPlayerRightResult;
    public Localize locPlayerRightResult;
    public Image imgPlayerRightWinGlow;
    public S_PopUpFker playerRightResultBoard;
    /// <summary>
    /// Same rule as coreCollectLeft, sized by playerRight.coreGain.
    /// </summary>
    public S_CoreCollect[] coreCollectRight;

    [Header( "Shared References" )]
    public Text textScoreLeft;
    public Text textScoreRight;

    [Header( "References" )]
    public GameObject confirmButton;
    /// <summary>
    /// Coin and trophy texts are written only by the left-side and draw methods, so they always
    /// show the left player's gain or loss, whoever wins.
    /// </summary>
    public Text txtCoinCount;
    public Text txtTrophyCount;
    public Image imgChestGain;
    /// <summary>
    /// Parent for the chest highlight prefab; PlayerLeftWon destroys its children before adding a
    /// new one.
    /// </summary>
    public Transform starShinerTransform;

    [Header( "Art Assets" )]
    public Sprite playerLeftWinGlow;
    public Sprite playerRightWinGlow;
    /// <summary>
    /// Sprites passed to each S_CoreCollect.PopUpCore, one for each side.
    /// </summary>
    public Sprite leftCore;
    public Sprite rightCore;
    public Sprite leftVictory;
    public Sprite leftDefeat;
    public Sprite rightVictory;
    public Sprite rightDefeat;

    /// <summary>
    /// The initialize controller.
    /// </summary>
    /// <returns>The controller.</returns>
    public override IEnumerator InitializeController()
    {
        // Ends at once, so the controller's init step does no work here.
        yield break;
    }
    
    /// <summary>
    /// The post init setting. 
    /// </summary>
    /// <returns>The setting.</returns>
    public override IEnumerator PostInitSetting()
    {
        yield break;
    }

    /// <summary>
    /// The battle end routine.
    /// </summary>
    private IEnumerator BattleEndRoutine( BattleResult result )
    {
        // Leaves the Photon session before the result is shown, calling Disconnect only while
        // still connected.
        if( PhotonNetwork.connected )
            PhotonNetwork.Disconnect();

        GetComponent<Animator>().Play( "BattleOver" );

        // If battleOverAnimEnd never turns true, the routine stays here for good and the result is
        // never filled in.
        while( !battleOverAnimEnd )
        {
            yield return null;
        }

        yield return new WaitForSeconds( 1f );

        // Until this line runs, currentResult keeps its earlier value, which is null on first use.
        currentResult = result;

        /* cache the latest tutorial completed, for unlocking new stuffs */
        if( currentResult.ContainsTag( "tutorial" ) )
        {
            // Replaces any record C_GameManager already held with one that has a single
            // tutorialEnd tag, copied from the result's tutorial tag value.
            C_GameManager.Instance.prevBattleRecord = new PrevBattleRecord
            {
                tags = new KeyTag[]
                {
                    new KeyTag { tagName = "tutorialEnd", tagValue = currentResult.GetTagValue( "tutorial" ) }
                }
            };
        }
        
        txtPlayerLeftName.text = result.playerLeft.playerName;
        txtPlayerRightName.text = result.playerRight.playerName;

        // winnerId 0 means a left win and 1 a right win. Only the left-side methods take the
        // result, because only they write the reward texts. Any other value apart from -1 sets
        // only the names and plays no result animation.
        if( result.winnerId == 0 )
        {
            PlayerLeftWon( result );
            PlayerRightDefeat();
            GetComponent<Animator>().Play( "PlayerLeftWin" );
        }
        else if( result.winnerId == 1 )
        {
            PlayerRightWon();
            PlayerLeftDefeat( result );
            GetComponent<Animator>().Play( "PlayerRightWin" );
        }
        else if( result.winnerId == -1 )
        {
            // A winnerId of -1 is settled by core count. For example, coreGain 3 against 2 plays
            // the left win and rewrites currentResult.winnerId to 0, so the left cores shine and
            // OnPopUpDone pops the left board. Equal counts count as a draw.
            if( result.playerLeft.coreGain == result.playerRight.coreGain )
            {
                PlayerDraw( result );
                GetComponent<Animator>().Play( "BothDefeat" );
            }
                
            else if( result.playerLeft.coreGain > result.playerRight.coreGain )
            {
                PlayerLeftWon( result );
                PlayerRightDefeat();
                currentResult.winnerId = 0;
                GetComponent<Animator>().Play( "PlayerLeftWin" );
            }
            else if( result.playerRight.coreGain > result.playerLeft.coreGain )
            {
                PlayerRightWon();
                PlayerLeftDefeat( result );
                currentResult.winnerId = 1;
                GetComponent<Animator>().Play( "PlayerRightWin" );
            }
        }

        // Waits 1.5 s after the result animation starts before playing the rattle sound.
        yield return new WaitForSeconds( 1.5f );

        Locator.AudioManager.PlaySound( AudioDefine.SOUND_SFX_IntroRattleIn );
    }

    /// <summary>
    /// Player win.
    /// </summary>
    public void PlayerLeftWon( BattleResult result )
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(AudioDefine.SOUND_SFX_Win);
        }

        imgPlayerLeftResult.sprite = leftVictory;
        C_LocalizationManager.instance.LocalizeWinLose( locPlayerLeftResult, true );

        // rewards
        if( result.chestGranted )
        {
            // The chest sprite depends on both the chest's rarity and the battle's area.
            imgChestGain.sprite = D_AllStaticDatas.GetChestSprite( result.reward.chestRarity, result.areaId );
            
            // highlight
            for( int i = 0; i < starShinerTransform.childCount; i++ )
            {
                // Clears earlier highlights so only one shiner remains. Unity's Destroy takes
                // effect at the end of the frame, so childCount does not shrink during this loop.
                Destroy( starShinerTransform.GetChild( i ).gameObject );
            }

            // Rarities other than COMMON, RARE and EPIC get the chest sprite but no highlight.
            switch( result.reward.chestRarity )
            {
                case ChestRarity.COMMON:
                    Instantiate( D_AllStaticDatas.GetStarShinerPrefab( "Chest_Common" ), starShinerTransform, false );
                    break;
                case ChestRarity.RARE:
                    Instantiate( D_AllStaticDatas.GetStarShinerPrefab( "Chest_Rare" ), starShinerTransform, false );
                    break;
                case ChestRarity.EPIC:
                    Instantiate( D_AllStaticDatas.GetStarShinerPrefab( "Chest_Epic" ), starShinerTransform, false );
                    break;
            }
        }
        else
        {
            // With no chest, only the chest object is hidden; the coin and trophy gains below are
            // still written.
            chestReward.SetActive( false );
        }

        // For example, coinGain 25 shows "+25", and trophyGain 30 shows "+30".
        txtCoinCount.text = "+" + result.reward.coinGain.ToString();
        txtTrophyCount.text = "+" + result.reward.trophyGain.ToString();

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(AudioDefine.SOUND_SFX_Tile_Swap);
        }
    }

    /// <summary>
    /// Player lose.
    /// </summary>
    public void PlayerLeftDefeat( BattleResult result )
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(AudioDefine.SOUND_SFX_Lose);
        }

        // On a loss, only the trophy text changes: a minus sign plus penalty.trophyLoss, so 12
        // shows "-12". The coin text keeps whatever it held before.
        C_LocalizationManager.instance.LocalizeWinLose( locPlayerLeftResult, false );
        imgPlayerLeftResult.sprite = leftDefeat;
        // rewards
        // chest reward remains tha same
        txtTrophyCount.text = "-" + result.penalty.trophyLoss.ToString();
    }

    /// <summary>
    /// Player draw.
    /// </summary>
    public void PlayerDraw( BattleResult result )
    {
        // A draw uses the lose sound and marks both sides as defeated. It hides the chest, shows a
        // trophy change of "0" and still shows the coin gain.
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(AudioDefine.SOUND_SFX_Lose);
        }

        C_LocalizationManager.instance.LocalizeWinLose( locPlayerLeftResult, false );
        C_LocalizationManager.instance.LocalizeWinLose( locPlayerRightResult, false );
        imgPlayerLeftResult.sprite = leftDefeat;
        imgPlayerRightResult.sprite = rightDefeat;
        chestReward.SetActive( false );
        txtTrophyCount.text = "0";
        txtCoinCount.text = "+" + result.reward.coinGain.ToString();
    }
    #region RIGHT
    /// <summary>
    /// Player win.
    /// </summary>
    public void PlayerRightWon()
    {
        // The right-side methods only set the right label and sprite: they play no sound and touch
        // no reward text.
        C_LocalizationManager.instance.LocalizeWinLose( locPlayerRightResult, true );

        imgPlayerRightResult.sprite = rightVictory;
    }

    /// <summary>
    /// Player lose.
    /// </summary>
    public void PlayerRightDefeat()
    {
        C_LocalizationManager.instance.LocalizeWinLose( locPlayerRightResult, false );
        imgPlayerRightResult.sprite = rightDefeat;
    }
    #endregion

    /// <summary>
    /// Battle result received.
    /// </summary>
    public void ShowWinLose( object sender, BattleResult result )
    {
        // The (sender, result) signature fits an event handler; sender is ignored and all the work
        // happens in the coroutine.
        StartCoroutine( BattleEndRoutine( result ) );
    }

    public IEnumerator OnPopUpDone()
    {
        // Both core coroutines call this. The first to finish returns here, and the second, seeing
        // both flags set, goes on. If either count-up never ends, the confirm button never
        // appears.
        if( !showLeftEnd || !showRightEnd ) yield break;

        // Uses the same winner rule as BattleEndRoutine. Because a decided -1 was already
        // rewritten to 0 or 1, the -1 branch below normally sees only an exact draw, and then no
        // board pops up.
        if( currentResult.winnerId == 0 )
        {
            imgPlayerLeftWinGlow.gameObject.SetActive( true );
            yield return StartCoroutine( playerLeftResultBoard.PopUp() );
        }
        else if( currentResult.winnerId == 1 )
        {
            imgPlayerRightWinGlow.gameObject.SetActive( true );
            yield return StartCoroutine( playerRightResultBoard.PopUp() );
        }
        else if( currentResult.winnerId == -1 )
        {
            if( currentResult.playerLeft.coreGain == currentResult.playerRight.coreGain )
            {

            }
            else if( currentResult.playerLeft.coreGain > currentResult.playerRight.coreGain )
            {
                imgPlayerLeftWinGlow.gameObject.SetActive( true );
                yield return StartCoroutine( playerLeftResultBoard.PopUp() );
            }
            else if( currentResult.playerRight.coreGain > currentResult.playerLeft.coreGain )
            {
                imgPlayerRightWinGlow.gameObject.SetActive( true );
                yield return StartCoroutine( playerRightResultBoard.PopUp() );

            }
        }

        // Reached for every winnerId, including draws and unknown values, once both sides have
        // finished.
        confirmButton.SetActive( true );
    }

    /// <summary>
    /// Counts the left cores one at a time: set the text to i+1, wait for that core's pop-up, then
    /// play a sound. With coreGain 3 the text shows 1, 2, 3 while coreCollectLeft[0..2] animate;
    /// with 0 only the closing sound plays.
    /// </summary>
    public IEnumerator PopUpPlayerLeftCoreCollection()
    {
        int coreGain = currentResult.playerLeft.coreGain;

        for( int i = 0; i < coreGain; i++ )
        {
            textScoreLeft.text = ( i + 1 ).ToString();
            // Cores shine only when winnerId is 0, which includes left wins decided by core count
            // in BattleEndRoutine.
            yield return StartCoroutine( coreCollectLeft[ i ].PopUpCore( leftCore, currentResult.winnerId == 0 ) );

            Locator.AudioManager.PlaySound(AudioDefine.SOUND_SFX_UpgradeButton);
        }

        Locator.AudioManager.PlaySound(AudioDefine.SOUND_SFX_IntroThud);

        // Set only after every left core has finished; OnPopUpDone still waits for the right side.
        showLeftEnd = true;
        StartCoroutine( OnPopUpDone() );
    }

    /// <summary>
    /// Mirror of the left count-up, using the right arrays and shining when winnerId is 1.
    /// </summary>
    public IEnumerator PopUpPlayerRightCoreCollection()
    {
        int coreGain = currentResult.playerRight.coreGain;

        for( int i = 0; i < coreGain; i++ )
        {
            textScoreRight.text = ( i + 1 ).ToString();
            yield return StartCoroutine( coreCollectRight[ i ].PopUpCore( rightCore, currentResult.winnerId == 1 ) );

            Locator.AudioManager.PlaySound(AudioDefine.SOUND_SFX_UpgradeButton);
        }

        Locator.AudioManager.PlaySound(AudioDefine.SOUND_SFX_IntroThud);

        showRightEnd = true;
        StartCoroutine( OnPopUpDone() );
    }

    /// <summary>
    /// Tweening ended.
    /// </summary>
    public void OnShowEnd()
    {
        // Disabling the Animator stops it from overwriting the UI values the core coroutines
        // change. Both sides then count up in parallel.
        GetComponent<Animator>().enabled = false;

        StartCoroutine( PopUpPlayerLeftCoreCollection() );
        StartCoroutine( PopUpPlayerRightCoreCollection() );
    }

    public void OnConfirmButtonPressed()
    {
        C_GameManager.Instance.ButtonSFX();

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.StopMusic(); 
        }
            

        // Switches to the main menu scene with a 1 s fade-image transition, passing a FakeLoad
        // coroutine as extra loading work.
        StartCoroutine( C_GameManager.Instance.SwitchScene( 
            "01_MainMenuScene",
            new LoadingTransitionInfo( LoadingTransitionType.FADE_IMAGE, 1f ),
            new IEnumerator[] { C_GameManager.Instance.FakeLoad(0f, 0.5f, 1f) } ));
    }

    /// <summary>
    /// For Unity Animation Control
    /// </summary>
    public void PlaySoundEffect_NextButtonAnimFinish()
    {
        Locator.AudioManager.PlaySound(AudioDefine.SOUND_SFX_IntroThud2);
    }
}
