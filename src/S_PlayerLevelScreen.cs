/*
 * Level-up screen that first shows the player's previous level and stats, then counts them up to
 * the new level's values. Start derives both levels from experience, and InitTowerInfo fills the
 * base values and the increments. OnLevelUp swaps in the new level and starts six counting
 * coroutines. The first tap finishes the counting at once, and the second tap closes the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class S_PlayerLevelScreen : MonoBehaviour, IPointerClickHandler
{
    #region Variables
    [HeaderAttribute("References")]
    public Text playerLevel;
    public Text towerCurrentHp;
    public Text mainTowerCurrentHp;

    public Text towerIncrement;
    public Text mainTowerIncrement;

    public Text maxEnergyCurrent;
    public Text maxEnergyIncrement;

    private bool _canClosePanel;

    private int _currentLevel;
    private int _prevLevel;

    private int _currentTowerHp;
    private int _currentTowerIncrement;

    private int _mainTowerHp;
    private int _mainTowerIncrement;

    private int _maxEnergy;
    private int _maxEnergyIncrement;

    private float _scoreCountWait = 0.01f;
    #endregion

    // Use this for initialization
    void Start()
    {
        _currentLevel = D_AllStaticDatas.ExpToLevel(C_PlayerManager.Instance.playerData.PlayerExperience);
        // The previous level is taken as one below the current level and clamped to 1, so at level
        // 1 both match and every increment works out to zero.
        _prevLevel = D_AllStaticDatas.ExpToLevel(C_PlayerManager.Instance.playerData.PlayerExperience) - 1;

        if (_prevLevel <= 0)
        {
            _prevLevel = 1;
        }
     
        playerLevel.text = _prevLevel.ToString();

        InitTowerInfo();
    }

    public void OnEndAnim()
    {
    }

    public void OnLevelUp()
    {
        playerLevel.text = _currentLevel.ToString();

        // Stat lines count from the old value to the old value plus its increment, while the
        // increment lines count up from 0 under the default " + " label.
        StartCoroutine(CountScore(_currentTowerHp, _currentTowerHp + _currentTowerIncrement, towerCurrentHp, "HP: "));
        StartCoroutine(CountScore(_mainTowerHp, _mainTowerHp + _mainTowerIncrement, mainTowerCurrentHp, "HP: "));
        StartCoroutine(CountScore(_maxEnergy, _maxEnergy + _maxEnergyIncrement, maxEnergyCurrent, "EN: "));

        StartCoroutine(CountScore(0, _currentTowerIncrement, towerIncrement));
        StartCoroutine(CountScore(0, _mainTowerIncrement, mainTowerIncrement));
        StartCoroutine(CountScore(0, _maxEnergyIncrement, maxEnergyIncrement));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The first tap only sets the flag that makes running counters jump to their end values;
        // the second tap destroys the screen.
        if (!_canClosePanel)
        {
            _canClosePanel = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Writes the label and value on each step. If currentValue already reaches endValue, the loop
    /// never runs and the text stays as it was.
    /// </summary>
    IEnumerator CountScore(int currentValue, int endValue, Text thisText, string label = " + ")
    {
        int scoreCountStep = 0;

        while (currentValue < endValue)
        {
            if (_canClosePanel == false)
            {
                //faster when higher value 
                if (endValue - currentValue > 5000)
                {
                    scoreCountStep = 1000;
                }
                else if (endValue - currentValue > 1000)
                {
                    scoreCountStep = 100;
                }
                else if (endValue - currentValue > 100)
                {
                    scoreCountStep = 10;
                }
                else
                {
                    scoreCountStep = 1;
                }

                currentValue += scoreCountStep;

            }
            else
            {
                currentValue = endValue;
            }

            thisText.text = label + currentValue;
            // The realtime wait keeps the counters moving even when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(_scoreCountWait);
        }
    }

    void InitTowerInfo()
    {
        // tower level of current profile 
        _currentTowerHp = System.Convert.ToInt32(G_FormulaOne.GetNormalBatteryHealth(_prevLevel));
        // Each increment is the formula's value at the new level minus its value at the previous
        // level.
        _currentTowerIncrement = System.Convert.ToInt32(G_FormulaOne.GetNormalBatteryHealth(_currentLevel)) - _currentTowerHp;
        towerCurrentHp.text = "HP: " + _currentTowerHp.ToString();

        // main battery tower level of current profile
        _mainTowerHp = System.Convert.ToInt32(G_FormulaOne.GetMainBatteryHealth(_prevLevel));
        
        _mainTowerIncrement = System.Convert.ToInt32(G_FormulaOne.GetMainBatteryHealth(_currentLevel)) - _mainTowerHp;
        mainTowerCurrentHp.text = "HP: " + _mainTowerHp.ToString();

        // Energy level of current profile
        _maxEnergy = G_FormulaOne.GetMaxEnergy(_prevLevel);
        _maxEnergyIncrement = G_FormulaOne.GetMaxEnergy(_currentLevel) - _maxEnergy;

        maxEnergyCurrent.text = "EN: " + _maxEnergy.ToString();
    }
}
