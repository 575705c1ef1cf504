/*
 * Runs a match-three board of xDim by yDim tiles held in the tiles array, where x grows to the
 * right and y grows downward from row 0 at the top. StartGrid builds the array, places custom
 * obstacles and EMPTY placeholders, then starts the single fill coroutine. Fill alternates
 * FillingRoutine, which drops existing tiles and spawns new ones through CheckTopRow, with
 * ClearAllValidMatches, until a pass clears nothing. Player input arrives through PressedTile,
 * EnteredTile and ReleasedTile and reaches SwapTiles; a matching swap clears and refills, and any
 * other swap bounces back. Cleared colors build up in clearedTiles, and Update publishes them each
 * frame while also timing the hint found by the potential-match search.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C_Grid : C_GameController
{
    /// <summary>
    /// World units added per index in GetWorldPosition, leaving a small gap between neighboring
    /// tiles: column 8 sits 0.08 further right than plain unit spacing would put it.
    /// </summary>
    private const float TILE_OFFSET = 0.01f;


    /// <summary>
    /// Set by OnOvertimeInit; while true, DropTime, FillTime and FillTimeWait apply the overtime
    /// multipliers from the grid settings.
    /// </summary>
    private bool _overtime = false;
    /// <summary>
    /// Set at the end of StartGrid; Update does nothing until then, and a second StartGrid call
    /// returns at once.
    /// </summary>
    private bool _gridStarted = false;
    /// <summary>
    /// True until the first fill ends with a playable board; while true, CheckTopRow feeds custom
    /// board data, and Fill raises OnFirstFillEnd when it turns false.
    /// </summary>
    private bool _firstFill = true;

    /// <summary>
    /// Number of CheckTopRow passes made during the first fill; it picks which custom-data row the
    /// next pass reads.
    /// </summary>
    private int _firstFillCounter = 0;
    /// <summary>
    /// Matches cleared since the last OnFillDone; ClearAllValidMatches raises it and
    /// ResetComboCounter zeroes it.
    /// </summary>
    private int _comboMatchCount = 0;

    /// <summary>
    /// The two tiles of the latest successful swap. When a later match contains one of them, the
    /// special tile that match earns goes to that tile's cell instead of a random cell of the
    /// match.
    /// </summary>
    private S_Tile tileSwappedOne;
    private S_Tile tileSwappedTwo;

    /// <summary>
    /// Pressable and matchable values given to every tile spawned from now on; SetAllTileActive can
    /// change them.
    /// </summary>
    private bool _tileDefaultPressableState = true;
    private bool _tileDefaultMatchableState = true; 

    /// <summary>
    /// Base timings copied from SO_GridSettings; the public getters add the overtime multipliers
    /// where they apply.
    /// </summary>
    private float _dropTime;
    private float _swapTime;
    private float _failSwapTime;
    private float _fillTime;
    private float _fillTimeWait;
    private float _tileTipsWaitTime;

    /// <summary>
    /// Four tower colors mapped to ColorForEachTowerPos entries 0 to 3, filled in
    /// InitializeController.
    /// </summary>
    private Dictionary<ColorType, Color> colorForEachTowerPosDict;
    private Dictionary<TileType, GameObject> tilePrefabDict;
    /// <summary>
    /// Movable tiles currently dropping. FillingRoutine keeps looping until it is empty, so a tile
    /// added here has to leave when it lands or is cleared.
    /// </summary>
    private List<S_Tile_Movable> _fillingList;

    /// <summary>
    /// Board indexed [x, y], x from 0 to xDim - 1 left to right and y from 0 at the top to yDim - 1
    /// at the bottom. Gaps are represented by EMPTY tiles rather than by null.
    /// </summary>
    private S_Tile[,] tiles;
    /// <summary>
    /// Tile under the pointer at press time and the last tile the pointer entered; ReleasedTile
    /// swaps them, and ClearAllValidMatches reads them to choose a line direction.
    /// </summary>
    private S_Tile pressedTile;
    private S_Tile enteredTile;

    public int towerId;

    /// <summary>
    /// Seconds of idle time counted toward the hint; Update shows the hint once this reaches
    /// _tileTipsWaitTime.
    /// </summary>
    [SerializeField] public float ShowTimer = 0;
    /// <summary>
    /// Tile highlighted as a hint, chosen by the potential-match search through SetTile.
    /// </summary>
    [SerializeField] public S_Tile TipsTile;

    private GameObject[] lastMatchIndicators;

    public ColorType ColorClear;
    public CustomGridData customGridData;
    public Transform controllerGridUITransform;

    private TilePosition[] levelTiles;

    private int xDim = 9;// width
    private int yDim = 6;// height

    // flags
    private bool inverse = false;
    private bool needsRefill = false;        // Fill Again after tile destroy
    private bool isFilling = false;         // flag for checking if the grid are currently filling
    private bool gameOver = false;
    /// <summary>
    /// True from ShowTips until ResetTipsTile; the idle timer is paused while a hint is up.
    /// </summary>
    private bool _showingTips = false;

    /// <summary>
    /// Set through ActivedCrystal; while non-null, Update stops counting toward the hint.
    /// </summary>
    private S_Tile _activatedCrystal;

    /// <summary>
    /// Raised by SwapTiles once for each swapped tile whose move makes a match, carrying the
    /// highest generic type, the tile color and the match size.
    /// </summary>
    public event EventHandler<TileSwipedInfo> OnTileSwiped;
    /// <summary>
    /// Raised next to OnTileSwiped when the match's highest generic type is POWER_TILE or above;
    /// its count is the number of tiles of that type in the match.
    /// </summary>
    public event EventHandler<TileSwipedInfo> OnPowerTileSwiped;
    /// <summary>
    /// Raised from Update with the colors and cells gathered since the previous frame.
    /// </summary>
    public event EventHandler<ClearedTiles> OnTilesCleared;

    public event EventHandler OnTileSwapEnd;
    /// <summary>
    /// Raised once, when the first fill ends with at least one possible move.
    /// </summary>
    public event EventHandler OnFirstFillEnd;
    /// <summary>
    /// Raised each time Fill finishes cascading, before the stuck-board check; InitializeController
    /// subscribes the combo and hint resets.
    /// </summary>
    public event EventHandler OnFillDone;
    public event EventHandler OnLightningCrystalActivated;

    public bool IsFilling
    {
        get { return isFilling; } set { isFilling = value; }
    }

    public int ComboMatchCounter
    {
        get
        {
            return _comboMatchCount;
        }
    }

    public S_Tile ActivedCrystal
    {
        get { return _activatedCrystal; }
        // Assigning any value, null included, raises OnLightningCrystalActivated, which
        // InitializeController wires to ResetTipsTile, so a visible hint is hidden and the idle
        // timer restarts.
        set 
        { 
            _activatedCrystal = value;
            OnLightningCrystalActivated(this, null);
        }
    }

    // Script timing controller
    public float DropTime
    {
        // Example: with _dropTime 0.2 and overtimeDropTimeMultiplier 0.5, a drop during overtime
        // takes 0.1 seconds.
        get
        {
            if (_overtime)
                return _dropTime * _gridSettings.overtimeDropTimeMultiplier;
            else return _dropTime;
        }
    }
    /// <summary>
    /// Not scaled by overtime, unlike DropTime, FillTime and FillTimeWait; FailSwapTime behaves the
    /// same.
    /// </summary>
    public float SwapTime
    {
        get
        {
            return _swapTime;
        }
    }
    public float FailSwapTime
    {
        get
        {
            return _failSwapTime;
        }
    }
    /// <summary>
    /// Used for FillingRoutine's wait between rounds, passed to each movable tile at spawn, and
    /// used as the bounce time in ReleasedTile.
    /// </summary>
    public float FillTime
    {
        get
        {
            if (_overtime)
                return _fillTime * _gridSettings.overtimeFillTimeMultiplier;
            else return _fillTime;
        }
    }
    /// <summary>
    /// Pause at the start of each pass of Fill's cascade loop.
    /// </summary>
    public float FillTimeWait
    {
        get
        {
            if (_overtime)
                return _fillTimeWait * _gridSettings.overtimeFillTimeWaitMultiplier;
            else return _fillTimeWait;
        }
    }

    /// <summary>
    /// Per-frame accumulator of cleared colors and cells; ClearTile and
    /// ClearTileIncludingUnbreakable add to it and Update flushes it.
    /// </summary>
    private ClearedTiles clearedTiles = new ClearedTiles();

    public TilePrefab[] tilePrefabs;
    public Transform tileClearEffectTransform;          // Tile clear effect holder
    public GameObject lastMatchPoint;
    public Color[] ColorForEachTowerPos;
    public ColorCodeData[] powerupTileColor;            // power up tile color array, will be fill up accordingly to the tile power up enum
    public S_Tile_Clearable clearableTemplate;

    public bool gridInteractable = true;
    public GameObject comboCounterPrefab;               // The prefab that we instantiate and initialize to the combo counter script 
    public AudioClip swapTile;
    public AudioClip clearTile;

    /// <summary>
    /// Colors queued by AddCustomColorDrop; CheckTopRow hands them out first in, first out to the
    /// next normal tiles it spawns, then falls back to random colors.
    /// </summary>
    private List<ColorType> _customColorDropList = new List<ColorType>();
    /// <summary>
    /// Combo text objects created by SpawnCounterText, kept so inactive ones can be shown again.
    /// </summary>
    private List<GameObject> _comboCounterList = new List<GameObject>();

    /// <summary>
    /// Components on this object, read in StartGrid; ClearAllValidMatches reads entries 0 and 1.
    /// </summary>
    private AudioSource[] audioSource;
    private Vector2 latestMatch;
    private Transform _pMovableParent;
    private Transform _controllerUItransform;
    public C_TileClearEffect controllerTileClearEffect;

    // using a single routine so that we can stop the filling
    private IEnumerator fillRoutine;
    /// <summary>
    /// Loaded in InitializeController; the overtime getters read their multipliers from it.
    /// </summary>
    SO_GridSettings _gridSettings;

    /// <summary>
    /// Runs every frame once both InitializeController and StartGrid have finished, counting idle
    /// time toward the hint and publishing the cleared-tile batch.
    /// </summary>
    void Update()
    {
        if (_initialized == false || _gridStarted == false)
            return;

        // The timer only advances while the board is settled, no hint is showing and no crystal is
        // active; any of those pauses it without resetting it.
        if (IsFilling == false 
            && _showingTips == false
            && ActivedCrystal == null)
        {
            if (ShowTimer < _tileTipsWaitTime)
            {
                ShowTimer += Time.deltaTime;
            }
            else
            {
                ShowTips();
            }
        }

        // Because of this batching, every tile cleared within one frame, whether by a cascade or a
        // power, reaches OnTilesCleared listeners as a single event; Init then empties the batch
        // for the next frame.
        if (clearedTiles.clean == false)
        {
            if (OnTilesCleared != null)
                OnTilesCleared(this, clearedTiles);
            clearedTiles.Init();
        }
    }

    /// <summary>
    /// Loads timings from the Resources asset and pushes the momentum and shake values into static
    /// fields of S_Tile_Movable, which all movable tiles share. The handler wiring below makes
    /// OnFillDone, OnTileSwapEnd and OnLightningCrystalActivated non-null for the rest of the
    /// class. _initialized is set only after the optional clear-effect controller has finished its
    /// own initialization.
    /// </summary>
    public override IEnumerator InitializeController()
    {
        _gridSettings = Resources.Load<SO_GridSettings>("21_ScriptableObjects/00_Global/GridSettings");
        _dropTime = _gridSettings.dropTime;
        _swapTime = _gridSettings.swapSpeed;
        _fillTime = _gridSettings.fillTime;
        _fillTimeWait = _gridSettings.fillTimeWait;
        _failSwapTime = _gridSettings.failSwapTime;
        _tileTipsWaitTime = _gridSettings.tileTipsWaitTime;
        S_Tile_Movable.momentumSpeed = _gridSettings.momentumSpeed;
        S_Tile_Movable.shakeAmplitude = _gridSettings.shakeAmplitude;
        S_Tile_Movable.shakeSpeed = _gridSettings.shakeSpeed;

        _customColorDropList = new List<ColorType>();
        // ColorForEachTowerPos needs at least four entries; a color not added here, such as
        // YELLOW, makes GetColorValueByColorType throw KeyNotFoundException.
        colorForEachTowerPosDict = new Dictionary<ColorType, Color>();
        colorForEachTowerPosDict.Add(ColorType.BLUE, ColorForEachTowerPos[0]);
        colorForEachTowerPosDict.Add(ColorType.RED, ColorForEachTowerPos[1]);
        colorForEachTowerPosDict.Add(ColorType.GREEN, ColorForEachTowerPos[2]);
        colorForEachTowerPosDict.Add(ColorType.PURPLE, ColorForEachTowerPos[3]);

        _pMovableParent = this.transform.FindChild("P_Movable").transform;
        _controllerUItransform = controllerGridUITransform.gameObject.transform;
        _fillingList = new List<S_Tile_Movable>();

        // A finished fill zeroes the combo count and drops the hint; a swap end or a crystal
        // activation also drops the hint.
        OnFillDone += ResetComboCounter;
        OnFillDone += ResetTipsTile;
        OnTileSwapEnd += ResetTipsTile;
        OnLightningCrystalActivated += ResetTipsTile;

        if (controllerTileClearEffect != null)
        {
            controllerTileClearEffect.Initialize(tileClearEffectTransform);
            yield return controllerTileClearEffect.InitializeController();
        }
        _initialized = true;
        yield return null;
    }

    /// <summary>
    /// Chooses where the board layout comes from: the debug board when the battle screen manager is
    /// in debug mode, otherwise the game manager's battle board. It has to run before StartGrid,
    /// which reads customGridData.
    /// </summary>
    public override IEnumerator PostInitSetting()
    {
        var battleScreenManager = (C_BattleScreenManager)screenManager;
        if(battleScreenManager.debugMode)
        {
            customGridData = battleScreenManager.debugBoard.boardData.customGridData;
        }
        else
        {
            customGridData = C_GameManager.Instance.battleBoard.customGridData;
        }
        yield return null;
    }

    /// <summary>
    /// Called by Update when the idle timer expires. With no hint tile recorded it resets instead,
    /// so the timer starts over and a full wait passes before the next try.
    /// </summary>
    void ShowTips()
    {
        _showingTips = true;
        if (TipsTile == null)
        {
            ResetTipsTile(this, null);
            return;
        }
        SetTipsTileActive(true);
    }

    /// <summary>
    /// Records a new hint tile, hiding the previous one first so at most one hint is lit.
    /// </summary>
    void SetTile(S_Tile a)
    {
        if (TipsTile != null)
        {
            SetTipsTileActive(false);
        }
        TipsTile = a;
    }

    /// <summary>
    /// Handler for OnFillDone, OnTileSwapEnd and OnLightningCrystalActivated, and also called by
    /// ShowTips; it hides and forgets the hint and restarts the idle timer.
    /// </summary>
    void ResetTipsTile(object sender, EventArgs args)
    {
        if (TipsTile != null)
            SetTipsTileActive(false);

        ShowTimer = 0;
        _showingTips = false;
        TipsTile = null;
    }

    void SetTipsTileActive(bool value)
    {
        if (TipsTile != null)
        {
            if (value)
                TipsTile.ShowTips();
            else
                TipsTile.HideTips();
        }
    }

    #region TILE CHECK IS BOARD STUCK
    /// <summary>
    /// Scans the board column by column for any single move that would make three in a line, using
    /// the eight pattern checks. It stops at the first hit, and that check has already stored,
    /// through SetTile, the tile the player would move. A false result means no pattern fits, which
    /// Fill treats as a stuck board.
    /// </summary>
    bool IsGetPotentialMatches()
    {
        for (int i = 0; i < xDim; i++)
        {
            for (int j = 0; j < yDim; j++)
            {

                if (tiles[i, j] == null) continue;

                if (tiles[i, j].ColoredInfo == null) continue;

                // Cells without color info, or with the color ANY, are not used as anchors.
                if (tiles[i, j].ColoredInfo.color == ColorType.ANY) continue;

                // The checks run in a fixed order and the loop returns on the first success, so
                // the hint comes from the earliest cell and the earliest check in scan order.
                if (CheckHorizontal1(i, j) == true)
                    return true;
                if (CheckHorizontal2(i, j) == true)
                    return true;
                if (CheckHorizontal3(i, j) == true)
                    return true;
                if (CheckHorizontal4(i, j) == true)
                    return true;
                if (CheckVertical1(i, j) == true)
                    return true;
                if (CheckVertical2(i, j) == true)
                    return true;
                if (CheckVertical3(i, j) == true)
                    return true;
                if (CheckVertical4(i, j) == true)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The row parameter receives the x index and column the y index. Looks for a same-colored pair
    /// at x and x + 1, with a third tile at (x - 1, y + 1) or (x - 1, y - 1); moving it into (x -
    /// 1, y) completes the row, so it becomes the hint. Example: matching colors at (3,2), (4,2)
    /// and (2,3) give the hint (2,3).
    /// </summary>
    bool CheckHorizontal1(int row, int column)
    {
        if ((row <= xDim - 2) && row >= 1 && column <= yDim - 2)
            if (tiles[row, column] != null && tiles[row + 1, column] != null && tiles[row - 1, column + 1] != null)
                if (tiles[row, column].ColoredInfo != null && tiles[row + 1, column].ColoredInfo != null && tiles[row - 1, column + 1].ColoredInfo != null)
                    if (tiles[row, column].ColoredInfo.color == tiles[row + 1, column].ColoredInfo.color && tiles[row, column].ColoredInfo.color == tiles[row - 1, column + 1].ColoredInfo.color)
                    {
                        SetTile(tiles[row - 1, column + 1]);
                        return true;
                    }
        if ((row <= xDim - 2) && (row >= 1) && column >= 1)
            if (tiles[row, column] != null && tiles[row + 1, column] != null && tiles[row - 1, column - 1] != null)
                if (tiles[row, column].ColoredInfo != null && tiles[row + 1, column].ColoredInfo != null && tiles[row - 1, column - 1].ColoredInfo != null)
                    if (tiles[row, column].ColoredInfo.color == tiles[row + 1, column].ColoredInfo.color && tiles[row, column].ColoredInfo.color == tiles[row - 1, column - 1].ColoredInfo.color)
                    {
                        SetTile(tiles[row - 1, column - 1]);
                        return true;
                    }

        return false;
    }

    /// <summary>
    /// Mirror of CheckHorizontal1: the pair sits at x - 1 and x, and the third tile at (x + 1, y +
    /// 1) or (x + 1, y - 1) is the hint because moving it into (x + 1, y) completes the row.
    /// </summary>
    bool CheckHorizontal2(int row, int column)
    {
        if (row <= xDim - 2 && row >= 1 && column <= yDim - 2)
            if (tiles[row, column] != null && tiles[row - 1, column] != null && tiles[row + 1, column + 1] != null)
                if (tiles[row, column].ColoredInfo != null && tiles[row - 1, column].ColoredInfo != null && tiles[row + 1, column + 1].ColoredInfo != null)
                    if (tiles[row, column].ColoredInfo.color == tiles[row - 1, column].ColoredInfo.color && tiles[row, column].ColoredInfo.color == tiles[row + 1, column + 1].ColoredInfo.color)
                    {
                        SetTile(tiles[row + 1, column + 1]);
                        return true;
                    }

        if (row <= xDim - 2 && row >= 1 && column >= 1)
            if (tiles[row, column] != null && tiles[row - 1, column] != null && tiles[row + 1, column - 1] != null)
                if (tiles[row, column].ColoredInfo != null && tiles[row - 1, column].ColoredInfo != null && tiles[row + 1, column - 1].ColoredInfo != null)
                    if (tiles[row, column].ColoredInfo.color == tiles[row - 1, column].ColoredInfo.color && tiles[row, column].ColoredInfo.color == tiles[row + 1, column - 1].ColoredInfo.color)
                    {
                        SetTile(tiles[row + 1, column - 1]);
                        return true;
                    }

        return false;
    }

    /// <summary>
    /// Finds a row of three with a one-cell gap. First case: x - 1 and x match x + 2, so the tile
    /// at x + 2 slides left into x + 1 and is the hint. Second case: x + 1 and x + 2 match x - 1,
    /// so the tile at x - 1 slides into x. The bound x &lt;= xDim - 3 keeps x + 2 on the board.
    /// </summary>
    bool CheckHorizontal3(int row, int column)
    {
        if (row <= xDim - 3 && row >= 1)
            if (tiles[row, column] != null && tiles[row - 1, column] != null && tiles[row + 2, column] != null)
                if (tiles[row, column].ColoredInfo != null && tiles[row - 1, column].ColoredInfo != null && tiles[row + 2, column].ColoredInfo != null)
                    if (tiles[row, column].ColoredInfo.color == tiles[row - 1, column].ColoredInfo.color && tiles[row, column].ColoredInfo.color == tiles[row + 2, column].ColoredInfo.color)
                    {
                        SetTile(tiles[row + 2, column]);
                        return true;
                    }

        if (row <= xDim - 3 && row >= 1)
            if (tiles[row + 1, column] != null && tiles[row - 1, column] != null && tiles[row + 2, column] != null)
                if (tiles[row + 1, column].ColoredInfo != null && tiles[row - 1, column].ColoredInfo != null && tiles[row + 2, column].ColoredInfo != null)
                    if (tiles[row + 1, column].ColoredInfo.color == tiles[row - 1, column].ColoredInfo.color && tiles[row + 1, column].ColoredInfo.color == tiles[row + 2, column].ColoredInfo.color)
                    {
                        SetTile(tiles[row - 1, column]);
                        return true;
                    }

        return false;
    }

    /// <summary>
    /// Finds a row where x - 1 and x + 1 share a color: a matching tile directly above at (x, y -
    /// 1), or below at (x, y + 1), can move into (x, y) and is the hint. Example: red at (2,3),
    /// (4,3) and (3,2) gives the hint (3,2). The anchor cell's own color is not compared.
    /// </summary>
    bool CheckHorizontal4(int row, int column)
    {
        if (row <= xDim - 2 && row >= 1 && column >= 1)
            if (tiles[row - 1, column] != null && tiles[row, column - 1] != null && tiles[row + 1, column] != null)
                if (tiles[row - 1, column].ColoredInfo != null && tiles[row, column - 1].ColoredInfo != null && tiles[row + 1, column].ColoredInfo != null)
                    if (tiles[row - 1, column].ColoredInfo.color == tiles[row, column - 1].ColoredInfo.color && tiles[row - 1, column].ColoredInfo.color == tiles[row + 1, column].ColoredInfo.color)
                    {
                        SetTile(tiles[row, column - 1]);
                        return true;
                    }

        if (row <= xDim - 2 && row >= 1 && column <= yDim - 2)
            if (tiles[row - 1, column] != null && tiles[row, column + 1] != null && tiles[row + 1, column] != null)
                if (tiles[row - 1, column].ColoredInfo != null && tiles[row, column + 1].ColoredInfo != null && tiles[row + 1, column].ColoredInfo != null)
                    if (tiles[row - 1, column].ColoredInfo.color == tiles[row, column + 1].ColoredInfo.color && tiles[row - 1, column].ColoredInfo.color == tiles[row + 1, column].ColoredInfo.color)
                    {
                        SetTile(tiles[row, column + 1]);
                        return true;
                    }

        return false;
    }

    /// <summary>
    /// Column form of CheckHorizontal1: the pair is at (x, y - 1) and (x, y), and a third tile
    /// diagonally below at (x - 1, y + 1) or (x + 1, y + 1) can move sideways into (x, y + 1), so
    /// it is the hint.
    /// </summary>
    bool CheckVertical1(int row, int column)
    {
        if (row >= 1 && column <= yDim - 2 && column >= 1)
            if (tiles[row, column] != null && tiles[row - 1, column + 1] != null && tiles[row, column - 1] != null)
                if (tiles[row, column].ColoredInfo != null && tiles[row - 1, column + 1].ColoredInfo != null && tiles[row, column - 1].ColoredInfo != null)
                    if (tiles[row, column].ColoredInfo.color == tiles[row - 1, column + 1].ColoredInfo.color && tiles[row, column].ColoredInfo.color == tiles[row, column - 1].ColoredInfo.color)
                    {
                        SetTile(tiles[row - 1, column + 1]);
                        return true;
                    }

        if (row <= xDim - 2 && column <= yDim - 2 && column >= 1)
            if (tiles[row, column] != null && tiles[row + 1, column + 1] != null && tiles[row, column - 1] != null)
                if (tiles[row, column].ColoredInfo != null && tiles[row + 1, column + 1].ColoredInfo != null && tiles[row, column - 1].ColoredInfo != null)
                    if (tiles[row, column].ColoredInfo.color == tiles[row + 1, column + 1].ColoredInfo.color && tiles[row, column].ColoredInfo.color == tiles[row, column - 1].ColoredInfo.color)
                    {
                        SetTile(tiles[row + 1, column + 1]);
                        return true;
                    }

        return false;
    }

    /// <summary>
    /// The pair is at (x, y) and (x, y + 1), and a third tile diagonally above at (x - 1, y - 1) or
    /// (x + 1, y - 1) can move into (x, y - 1) to make three in the column.
    /// </summary>
    bool CheckVertical2(int row, int column)
    {
        if (row >= 1 && column <= yDim - 2 && column >= 1)
            if (tiles[row, column] != null && tiles[row - 1, column - 1] != null && tiles[row, column + 1] != null)
                if (tiles[row, column].ColoredInfo != null && tiles[row - 1, column - 1].ColoredInfo != null && tiles[row, column + 1].ColoredInfo != null)
                    if (tiles[row, column].ColoredInfo.color == tiles[row - 1, column - 1].ColoredInfo.color && tiles[row, column].ColoredInfo.color == tiles[row, column + 1].ColoredInfo.color)
                    {
                        SetTile(tiles[row - 1, column - 1]);
                        return true;
                    }

        if (row <= xDim - 2 && column <= yDim - 2 && column >= 1)
            if (tiles[row, column] != null && tiles[row + 1, column - 1] != null && tiles[row, column + 1] != null)
                if (tiles[row, column].ColoredInfo != null && tiles[row + 1, column - 1].ColoredInfo != null && tiles[row, column + 1].ColoredInfo != null)
                    if (tiles[row, column].ColoredInfo.color == tiles[row + 1, column - 1].ColoredInfo.color && tiles[row, column].ColoredInfo.color == tiles[row, column + 1].ColoredInfo.color)
                    {
                        SetTile(tiles[row + 1, column - 1]);
                        return true;
                    }

        return false;
    }

    /// <summary>
    /// Finds a column of three with a one-cell gap. First case: y - 2, y and y + 1 match, so the
    /// tile at y - 2 moves down into y - 1 and is the hint. Second case: y - 2, y - 1 and y + 1
    /// match, so the tile at y + 1 moves up into y. The bounds need rows y - 2 through y + 1, so y
    /// runs from 2 to yDim - 2.
    /// </summary>
    bool CheckVertical3(int row, int column)
    {
        if (column <= yDim - 2 && column >= 2)
            if (tiles[row, column] != null && tiles[row, column - 2] != null && tiles[row, column + 1] != null)
                if (tiles[row, column].ColoredInfo != null && tiles[row, column - 2].ColoredInfo != null && tiles[row, column + 1].ColoredInfo != null)
                    if (tiles[row, column].ColoredInfo.color == tiles[row, column - 2].ColoredInfo.color && tiles[row, column].ColoredInfo.color == tiles[row, column + 1].ColoredInfo.color)
                    {
                        SetTile(tiles[row, column - 2]);
                        return true;
                    }

        if (column <= yDim - 2 && column >= 2)
            if (tiles[row, column - 1] != null && tiles[row, column - 2] != null && tiles[row, column + 1] != null)
                if (tiles[row, column - 1].ColoredInfo != null && tiles[row, column - 2].ColoredInfo != null && tiles[row, column + 1].ColoredInfo != null)
                    if (tiles[row, column - 1].ColoredInfo.color == tiles[row, column - 2].ColoredInfo.color && tiles[row, column - 1].ColoredInfo.color == tiles[row, column + 1].ColoredInfo.color)
                    {
                        SetTile(tiles[row, column + 1]);
                        return true;
                    }

        return false;
    }

    /// <summary>
    /// Finds a column where (x, y - 1) and (x, y + 1) share a color: a matching tile to the left at
    /// (x - 1, y), or to the right at (x + 1, y), can move into (x, y) and is the hint.
    /// </summary>
    bool CheckVertical4(int row, int column)
    {
        if (row >= 1 && column >= 1 && column <= yDim - 2)
            if (tiles[row - 1, column] != null && tiles[row, column - 1] != null && tiles[row, column + 1] != null)
                if (tiles[row - 1, column].ColoredInfo != null && tiles[row, column - 1].ColoredInfo != null && tiles[row, column + 1].ColoredInfo != null)
                    if (tiles[row - 1, column].ColoredInfo.color == tiles[row, column - 1].ColoredInfo.color && tiles[row - 1, column].ColoredInfo.color == tiles[row, column + 1].ColoredInfo.color)
                    {
                        SetTile(tiles[row - 1, column]);
                        return true;
                    }

        if (row <= xDim - 2 && column >= 1 && column <= yDim - 2)
            if (tiles[row + 1, column] != null && tiles[row, column - 1] != null && tiles[row, column + 1] != null)
                if (tiles[row + 1, column].ColoredInfo != null && tiles[row, column - 1].ColoredInfo != null && tiles[row, column + 1].ColoredInfo != null)
                    if (tiles[row + 1, column].ColoredInfo.color == tiles[row, column - 1].ColoredInfo.color && tiles[row + 1, column].ColoredInfo.color == tiles[row, column + 1].ColoredInfo.color)
                    {
                        SetTile(tiles[row + 1, column]);
                        return true;
                    }

        return false;
    }
    #endregion

    /// <summary>
    /// Runs from inside Fill when no move exists. Each cell is cleared with byRefill, so nothing is
    /// counted; CLEAR_COLOR tiles stay because isFilling is still true, and tiles that are not
    /// clearable stay as well.
    /// </summary>
    private void RefillTiles()
    {
        for (int i = 0; i < yDim; i++)
        {
            for (int j = 0; j < xDim; j++)
            {
                ClearTile(j, i, true);
            }
        }

        // fillRoutine is the Fill that called this method; stopping it and nulling the field lets
        // DoFill start a fresh fill. The fresh fill has no callback, so the OnFillEnd given to the
        // stopped fill is never invoked.
        if (fillRoutine != null)
            StopCoroutine(fillRoutine);

        fillRoutine = null;
        DoFill(null);
    }

    /// <summary>
    /// Called once per cleared match; combo text is shown only once this count exceeds 1.
    /// </summary>
    public void MatchComboPopUp()
    {
        _comboMatchCount++;
    }

    public void ResetComboCounter(object sender, EventArgs args)
    {
        _comboMatchCount = 0;
    }

    /// <summary>
    /// Each call queues one color, so adding BLUE twice makes the next two spawned normal tiles
    /// blue.
    /// </summary>
    public void AddCustomColorDrop(ColorType color)
    {
        _customColorDropList.Add(color);
    }

    /// <summary>
    /// Throws KeyNotFoundException for colors that InitializeController did not map.
    /// </summary>
    public Color GetColorValueByColorType(ColorType color)
    {
        return colorForEachTowerPosDict[color];
    }

    /// <summary>
    /// Applies to each existing tile, though rainbow tiles keep their own matchable value. The two
    /// nullable arguments change the spawn defaults only when given, so SetAllTileActive(false,
    /// false) locks the current board while new tiles still arrive with the old defaults.
    /// </summary>
    public void SetAllTileActive(bool pressable = true, bool matchable = true, bool? defaultPressableState = null, bool? defaultMatchableState = null)
    {
        for (int x = 0; x < xDim; x++)
        {
            for (int y = 0; y < yDim; y++)
            {
                if (tiles[x, y] != null)
                {
                    tiles[x, y].pressable = pressable;
                    if(tiles[x, y].genericType != GenericTileType.RAINBOW_TILE)
                    {
                        tiles[x, y].matchable = matchable;
                    }
                }
            }
        }

        if (defaultPressableState != null)
            _tileDefaultPressableState = defaultPressableState.Value;

        if (defaultMatchableState != null)
            _tileDefaultMatchableState = defaultMatchableState.Value;
    }

    /// <summary>
    /// Same rule for one cell: rainbow tiles keep their matchable value. The cell must already hold
    /// a tile, so this is only usable after StartGrid.
    /// </summary>
    public void SetTileActive(int posX, int posY, bool pressable, bool matchable)
    {
        tiles[posX, posY].pressable = pressable;
        if (tiles[posX, posY].genericType != GenericTileType.RAINBOW_TILE)
        {
            tiles[posX, posY].matchable = matchable;
        }
    }

    /// <summary>
    /// Subscribes to the tile object now in that cell. Tiles move during drops and swaps, so the
    /// handler follows that object rather than staying with the cell.
    /// </summary>
    public void SetTileOnClearCallback(int posX, int posY, EventHandler ev)
    {
        tiles[posX, posY].OnTileCleared += ev;
    }

    /// <summary>
    /// Builds the board once. Custom obstacles are placed first at the coordinates stored in their
    /// data, every remaining cell gets an EMPTY placeholder, and then the first fill starts
    /// dropping tiles in from the top.
    /// </summary>
    public void StartGrid()
    {
        if (_gridStarted) return;

        var useCustomData = customGridData.CustomDataExist();
        // Configure components
        audioSource = GetComponents<AudioSource>();

        // Fill static objects
        tilePrefabDict = new Dictionary<TileType, GameObject>();
        tiles = new S_Tile[xDim, yDim];

        // When two prefab entries share a type, the first one wins.
        for (int i = 0; i < tilePrefabs.Length; i++)
        {
            if (!tilePrefabDict.ContainsKey(tilePrefabs[i].type))
            {
                tilePrefabDict.Add(tilePrefabs[i].type, tilePrefabs[i].prefab);
            }
        }

        if (useCustomData)
        {
            for(int x = 0; x < xDim; x++)
            {
                for(int y = 0; y < yDim; y++)
                {
                    if (tiles[x, y] == null)
                    {
                        var tileData = customGridData.GetCustomTileData(x, y);
                        // An x of -1 marks a cell with no custom data. Only obstacles are placed
                        // here; other custom tiles drop in later through CheckTopRow.
                        if (tileData.x != -1)
                        {
                            if (tileData.type == TileType.OBSTACLE_BREAKABLE
                                || tileData.type == TileType.OBSTACLE_UNBREAKABLE)
                            {
                                SpawnNewTile(tileData.x, tileData.y, tileData.type, tileData.color);
                            }
                        }
                    }
                }
            }
        }

        // Ensure all tiles have been created
        for (int i = 0; i < xDim; i++)
        {
            for (int j = 0; j < yDim; j++)
            {
                if (tiles[i, j] == null)
                {
                    SpawnNewTile(i, j, TileType.EMPTY, ColorType.ANY);
                }
            }
        }

        // Initialize clearedTiles
        clearedTiles.Init();

        // Fill the grid
        DoFill();

        // StartCoroutine runs Fill up to its first wait before DoFill returns, so isFilling is
        // already true here and the idle hint timer in Update stays paused.
        _gridStarted = true;

        // Only placeholders and obstacles exist at this point, since Fill spawns nothing before
        // its first wait.
        SetAllTileActive(true, true);
    }

    /// <summary>
    /// Centers the board on this transform with y growing downward. With xDim 9, yDim 6 and the
    /// transform at the origin, cell (0, 0) is at (-4, 2.5), cell (8, 5) at (4.08, -2.55), and y =
    /// -1 gives 3.51, one cell above the top row, where new tiles appear.
    /// </summary>
    public Vector2 GetWorldPosition(int x, int y)                            // get world position using grid coordinate, split according to tile size
    {
        return new Vector2(transform.position.x - xDim / 2.0f + x + 0.5f + (TILE_OFFSET * x), transform.position.y + yDim / 2.0f - y - 0.5f - (TILE_OFFSET * y));
    }

    /// <summary>
    /// Same formula for fractional coordinates, giving points between cells.
    /// </summary>
    public Vector2 GetWorldPosition(float x, float y)
    {
        return new Vector2(transform.position.x - xDim / 2.0f + x + 0.5f + (TILE_OFFSET * x), transform.position.y + yDim / 2.0f - y - 0.5f - (TILE_OFFSET * y));
    }

    /// <summary>
    /// Instantiates the prefab for type at the cell's world position and stores it in tiles[x, y].
    /// The cell's previous tile is overwritten, not destroyed, so callers deal with the old object
    /// first. Throws when tilePrefabs has no entry for type.
    /// </summary>
    public S_Tile SpawnNewTile(int x, int y, TileType type, ColorType _customColor)               // this SpawnTile is for Fill handling for game instantiate
    {
        GameObject prefab = Instantiate(tilePrefabDict[type], GetWorldPosition(x, y), Quaternion.identity);  // instantiate the tile prefab in grid array

        // Line tiles get this grid, the given color, and an overlay tinted from powerupTileColor
        // at that color's index.
        if ((int)_customColor < 5
            && (type == TileType.CLEAR_LINE_HORIZONTAL || type == TileType.CLEAR_LINE_CROSS || type == TileType.CLEAR_LINE_VERTICAL))
        {
            prefab.GetComponent<S_Tile_Clearable_Line>().Init(this);             // init the prefab 
            prefab.GetComponent<S_Tile_Colored>().SetColor(_customColor);        // set the color in the prefab's color parameter
            prefab.transform.FindChild("OverlayEffect").GetComponent<SpriteRenderer>().color = powerupTileColor[(int)prefab.GetComponent<S_Tile>().ColoredInfo.color].color;
        }
        if (type == TileType.CLEAR_COLOR)
        {
            prefab.GetComponent<S_Tile_Colored>().SetColor(_customColor);
            prefab.GetComponent<S_Tile_Clearable_Color>().Initialize(_customColor);
        }
        // Movable tiles receive the live tiles array and FillTime as its value at this moment.
        if (prefab.GetComponent<S_Tile_Movable>() != null)
        {
            prefab.GetComponent<S_Tile_Movable>().Initialize(tiles, FillTime, this);
        }
        prefab.transform.parent = this.transform.FindChild("P_Movable").transform;             // set the prefab's parent to be grid's movable child holder
        tiles[x, y] = prefab.GetComponent<S_Tile>();                                            // fill up the grid tile array
        tiles[x, y].Init(x, y, type, this);                                                     // init the tile
        if (tiles[x, y].GetComponent<S_Tile_TowerObject>() != null)
        {
            tiles[x, y].GetComponent<S_Tile_TowerObject>().towerId = towerId;
        }
        // Spawned tiles take the current defaults, so tiles created while SetAllTileActive has
        // locked the board follow the defaults rather than the lock.
        tiles[x, y].pressable = _tileDefaultPressableState;
        if (tiles[x, y].genericType != GenericTileType.RAINBOW_TILE)
        {
            tiles[x, y].matchable = _tileDefaultMatchableState;
        }
        return tiles[x, y];                                                                     // return the tile created using the grid coordinates 
    }

    /// <summary>
    /// Public entry that starts a fill with a callback; like DoFill, it does nothing while a fill
    /// is running, and the callback is then dropped.
    /// </summary>
    public void FillNow(Action OnFillEnd)
    {
        DoFill(OnFillEnd);
    }

    #region CONTROLLING THE FILL STATE
    /// <summary>
    /// Keeps at most one Fill running through fillRoutine. A call made while one runs only logs, so
    /// its OnFillEnd is never called.
    /// </summary>
    public void DoFill(Action OnFillEnd = null)
    {
        if (fillRoutine == null)
        {
            if (OnFillEnd != null)
                fillRoutine = Fill(OnFillEnd);
            else
                fillRoutine = Fill();
            StartCoroutine(fillRoutine);
        }
        else
        {
            Debug.Log("Already Filling");
        }
    }

    /// <summary>
    /// Cascades until the board settles: each pass waits FillTimeWait, drops and spawns tiles until
    /// nothing moves, then clears every match, and loops only if something was cleared. Example: a
    /// swap clears three tiles, the first pass fills the gap, a chain match then sets needsRefill
    /// again, and a second pass fills that gap.
    /// </summary>
    public IEnumerator Fill(Action OnFillEnd = null)
    {
        // isFilling stays true for the whole cascade; ReleasedTile and ClearTile both behave
        // differently while it is set.
        needsRefill = true;
        isFilling = true;

        while (needsRefill)
        {
            yield return new WaitForSeconds(FillTimeWait);
            yield return StartCoroutine(FillingRoutine());
            needsRefill = ClearAllValidMatches();
        }

        // OnFillDone runs before IsGetPotentialMatches, so ResetTipsTile forgets the old hint
        // before the search records a new one through SetTile.
        if (OnFillDone != null)
            OnFillDone(this, null);

        // When no move is possible, every cell is cleared and the board is filled again. These
        // clears are not counted as cleared tiles. The new fill owns the state from here, so this
        // one ends at once.
        if (!IsGetPotentialMatches())
        {
            RefillTiles();
            yield break;
        }

        isFilling = false;
        if (_firstFill)
        {
            if (OnFirstFillEnd != null)
                OnFirstFillEnd(this, null);
            _firstFill = false;
        }

        // The callback runs while fillRoutine is still set, so a DoFill or FillNow made from
        // inside it only logs and starts nothing.
        if (OnFillEnd != null)
        {
            OnFillEnd();
        }

        // Reopens input that a bounce during the fill may have closed, then frees fillRoutine for
        // the next DoFill.
        gridInteractable = true;
        fillRoutine = null;
    }

    /// <summary>
    /// One fill pass. Each round drops settled tiles, waits FillTime, then spawns into empty top
    /// cells. It repeats while a tile is still dropping or a tile was just spawned, so it ends only
    /// after a round in which nothing new appears and every drop has landed.
    /// </summary>
    public IEnumerator FillingRoutine()
    {
        bool newTileExist = false;
        do
        {
            CheckGridTilesDrop();

            yield return new WaitForSeconds(FillTime);

            newTileExist = CheckTopRow();

        } 
        while(_fillingList.Count > 0 || newTileExist);
    }

    /// <summary>
    /// Scans from row yDim - 2 upward because the bottom row cannot drop, and lower tiles go first
    /// so the gaps they leave are seen by tiles above in the same pass. Tiles already mid-drop are
    /// skipped so they are not started twice.
    /// </summary>
    public void CheckGridTilesDrop()
    {
        // Flipping on each pass alternates both the column order below and the diagonal preference
        // in DropTileDiagonally.
        inverse = !inverse;
        for (int y = yDim - 2; y >= 0; y--)
        {
            for (int x = 0; x < xDim; x++)
            {
                int xPos = x;
                if (inverse)
                    xPos = xDim - 1 - x;

                S_Tile tile = tiles[xPos, y];

                if (tile.Movable())
                {
                    if (tile.MovableInfo.doingFill)
                        continue;

                    DropTile(tile);
                }
            }
        }
    }

    /// <summary>
    /// Subscribed by OnTileStartDrop. A landed tile first tries to slide diagonally; if it slides,
    /// it stays in _fillingList and subscribed, and this runs again when that move ends. Only when
    /// no slide is possible does the tile leave the list, which lets FillingRoutine finish.
    /// </summary>
    public void OnTileDropEnd(S_Tile tile)
    {
        if (DropTileDiagonally(tile) == false)
        {
            tile.MovableInfo.doingFill = false;
            _fillingList.Remove(tile.MovableInfo);
            tile.OnTileDropEnd -= OnTileDropEnd;
        }
    }

    /// <summary>
    /// Marks a tile as dropping: FillingRoutine waits on _fillingList, and CheckGridTilesDrop skips
    /// tiles with doingFill set.
    /// </summary>
    public void OnTileStartDrop(S_Tile tile)
    {
        tile.MovableInfo.doingFill = true;
        _fillingList.Add(tile.MovableInfo);
        tile.OnTileDropEnd += OnTileDropEnd;
    }
    #endregion

    /// <summary>
    /// Slides a tile one cell down and sideways into an EMPTY cell that nothing above can fill.
    /// Tiles in the edge columns or the bottom row never slide. The target column is scanned from
    /// the tile's row upward: a movable tile found first will drop into the gap itself, so no
    /// slide; reaching row 0 through EMPTY cells only also means no slide, since new tiles arrive
    /// from the top; a non-EMPTY, non-movable tile such as an obstacle allows the slide.
    /// </summary>
    public bool DropTileDiagonally(S_Tile tile)
    {
        if (tile.YInfo + 1 < yDim && tile.XInfo > 0 && tile.XInfo + 1 < xDim)
        {
            int x = tile.XInfo;
            int y = tile.YInfo;

            // The offset -1 is tried before +1, and the order is reversed while inverse is set, so
            // the left/right preference alternates each pass.
            for (int i = -1; i <= 1; i++)
            {
                if (i != 0)
                {
                    int targetX = tile.XInfo + i;
                    if (inverse)
                        targetX = tile.XInfo - i;

                    if (targetX >= 0 && targetX < xDim)
                    {
                        S_Tile targetTile = tiles[targetX, tile.YInfo + 1];
                        if (targetTile.TypeInfo == TileType.EMPTY)
                        {
                            bool checkStatus = true;
                            for (int j = tile.YInfo; j >= 0; j--)
                            {
                                S_Tile newTile = tiles[targetX, j];
                                if (newTile.Movable())
                                    break;
                                if (newTile.Movable() == false && newTile.TypeInfo != TileType.EMPTY)
                                {
                                    checkStatus = false;
                                    break;
                                }
                            }

                            // Example: a tile at (4,2) with an obstacle at (3,2) and an EMPTY at
                            // (3,3) slides to (3,3), and (4,2) receives a new EMPTY.
                            if (checkStatus == false)
                            {
                                // The EMPTY placeholder at the target is destroyed before the tile
                                // takes its cell, and the vacated cell gets a fresh placeholder so
                                // it still holds a tile.
                                Destroy(targetTile.gameObject);
                                tile.MovableInfo.Move(targetX, tile.YInfo + 1, true, 0, DropTime);

                                tiles[targetX, tile.YInfo + 1] = tile;
                                SpawnNewTile(x, y, TileType.EMPTY, ColorType.ANY);
                                return true;
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Moves a tile straight down to the lowest cell of the unbroken EMPTY run directly below it.
    /// The cell below must exist: CheckGridTilesDrop starts at row yDim - 2, and CheckTopRow passes
    /// new tiles at row -1.
    /// </summary>
    public void DropTile(S_Tile tile)
    {
        int x = tile.XInfo;
        int y = tile.YInfo;

        int lastEmptyHolder = tile.YInfo;
        // Example: a tile at (2,1) with EMPTY at (2,2) and (2,3) and a normal tile at (2,4):
        // lastEmptyHolder goes 1, 2, 3 and stops, so the tile lands at (2,3). The break keeps the
        // next read on the board when the run reaches the bottom row.
        while (tiles[tile.XInfo, lastEmptyHolder + 1].TypeInfo == TileType.EMPTY)
        {
            lastEmptyHolder++;
            if (lastEmptyHolder + 1 >= yDim)
                break;
        }

        // With no EMPTY directly below, only a diagonal slide is tried, and that path does not add
        // the tile to _fillingList.
        if (lastEmptyHolder == tile.YInfo)
        {
            DropTileDiagonally(tile);
        }
        else
        {
            OnTileStartDrop(tile);

            // The landing cell's EMPTY placeholder is destroyed and the tile takes its place in
            // the array.
            Destroy(tiles[tile.XInfo, lastEmptyHolder].gameObject);
            tile.MovableInfo.Move(tile.XInfo, lastEmptyHolder, true, 0, DropTime, true);

            tiles[tile.XInfo, lastEmptyHolder] = tile;

            // A tile from CheckTopRow starts at row -1, off the board, so no cell was vacated and
            // none needs a placeholder.
            if (y != -1)
                SpawnNewTile(x, y, TileType.EMPTY, ColorType.ANY);
        }
    }

    /// <summary>
    /// Spawns a tile above each column whose top cell is EMPTY and sends it down, returning true
    /// when at least one column got a tile. Colors come from _customColorDropList first, then at
    /// random.
    /// </summary>
    public bool CheckTopRow()
    {
        bool newTile = false;

        for (int i = 0; i < xDim; i++)
        {
            S_Tile outTile = tiles[i, 0];

            // During the first fill, custom board data is fed in from the bottom up. Call n reads
            // row yDim - n - 1, so with yDim = 6 the first call reads row 5 and the sixth reads
            // row 0. Obstacles are skipped here because StartGrid has already placed them, and a
            // custom tile drops in only where the top cell is empty, as a random one does.
            if (_firstFill)
            {
                var useCustomData = customGridData.CustomDataExist();
                if (useCustomData)
                {
                    var tileData = customGridData.GetCustomTileData(i, yDim - _firstFillCounter - 1);
                    if(tileData.x != -1)
                    {
                        if (tileData.type != TileType.OBSTACLE_BREAKABLE
                            && tileData.type != TileType.OBSTACLE_UNBREAKABLE
                            && outTile.TypeInfo == TileType.EMPTY)
                        {
                            // break tile in grid
                            Destroy(outTile.gameObject);
                            
                            //instantiate tile
                            GameObject newTilePrefab = Instantiate(tilePrefabDict[tileData.type], GetWorldPosition(i, -1), Quaternion.identity);

                            newTilePrefab.transform.parent = this.transform.FindChild("P_Movable").transform;   // set the prefab's parent to grid's movable child holder
                            if (tileData.type == TileType.CLEAR_LINE_HORIZONTAL || tileData.type == TileType.CLEAR_LINE_CROSS || tileData.type == TileType.CLEAR_LINE_VERTICAL)
                            {
                                newTilePrefab.GetComponent<S_Tile_Clearable_Line>().Init(this);             // init the prefab 
                                newTilePrefab.GetComponent<S_Tile_Colored>().SetColor(tileData.color);        // set the color in the prefab's color parameter
                                newTilePrefab.transform.FindChild("OverlayEffect").GetComponent<SpriteRenderer>().color = powerupTileColor[(int)newTilePrefab.GetComponent<S_Tile>().ColoredInfo.color].color;
                            }
                            else if (tileData.type == TileType.CLEAR_COLOR)
                            {
                                newTilePrefab.GetComponent<S_Tile_Colored>().SetColor(tileData.color);
                                newTilePrefab.GetComponent<S_Tile_Clearable_Color>().Initialize(tileData.color);
                            }
                            if (newTilePrefab.GetComponent<S_Tile_Movable>() != null)
                            {
                                newTilePrefab.GetComponent<S_Tile_Movable>().Initialize(tiles, FillTime, this);
                            }

                            tiles[i, 0] = newTilePrefab.GetComponent<S_Tile>();                                            // fill up the grid tile array
                            // Placed into row 0 from row -1 directly rather than through DropTile;
                            // the next CheckGridTilesDrop pass carries it further down. The EMPTY
                            // it replaces was destroyed above.
                            tiles[i, 0].Init(i, -1, tileData.type, this);

                            tiles[i, 0].MovableInfo.Move(i, 0, true, 0, DropTime);

                            tiles[i, 0].ColoredInfo.SetColor(tileData.color);

                            if (tiles[i, 0].GetComponent<S_Tile_TowerObject>() != null)
                            {
                                tiles[i, 0].GetComponent<S_Tile_TowerObject>().towerId = towerId;
                            }
                            tiles[i, 0].pressable = _tileDefaultPressableState;
                            if (tiles[i, 0].genericType != GenericTileType.RAINBOW_TILE)
                            {
                                tiles[i, 0].matchable = _tileDefaultMatchableState;
                            }

                            newTile = true;
                            continue;
                        }
                    }
                }
            }

            // Here the row-0 EMPTY is not destroyed; DropTile destroys the placeholder of the cell
            // where the new tile lands, and the row-0 placeholder stays when the tile lands lower.
            if (outTile.TypeInfo == TileType.EMPTY)
            {
                // instantiate the new tile prefab
                GameObject newTilePrefab = Instantiate(tilePrefabDict[TileType.NORMAL], GetWorldPosition(i, -1), Quaternion.identity);

                // set tile target location at index 0 in grid tile
                // initialize target location
                S_Tile outTile2 = newTilePrefab.GetComponent<S_Tile>();

                newTilePrefab.transform.parent = this.transform.FindChild("P_Movable").transform;   // set the prefab's parent to grid's movable child holder
                outTile2.Init(i, -1, TileType.NORMAL, this);
                outTile2.MovableInfo.Initialize(tiles, FillTime, this);
                outTile2.pressable = _tileDefaultPressableState;
                if (outTile2.GetComponent<S_Tile_TowerObject>() != null)
                {
                    outTile2.GetComponent<S_Tile_TowerObject>().towerId = towerId;
                }
                if (outTile2.genericType != GenericTileType.RAINBOW_TILE)
                {
                    outTile2.matchable = _tileDefaultMatchableState;
                }

                ColorType _color = ColorType.ANY;
                if (_customColorDropList.Count > 0)       // checking if there is any custom color drop
                {
                    _color = _customColorDropList[0];
                    _customColorDropList.RemoveAt(0);
                }
                else
                {
                    // The int overload of Random.Range excludes its upper bound, so the color
                    // index runs from 0 to NumColors - 1.
                    _color = (ColorType)UnityEngine.Random.Range(0, outTile2.ColoredInfo.NumColors);
                }
                outTile2.ColoredInfo.SetColor(_color);

                if (!newTile)
                    newTile = true;

                DropTile(outTile2);
            }
        }

        // One count per call during the first fill, moving the next custom-data read up one row.
        if (_firstFill)
        {
            _firstFillCounter++;
        }

        return newTile;
    }

    /// <summary>
    /// Hands the effect to controllerTileClearEffect, which InitializeController prepared if it was
    /// assigned.
    /// </summary>
    public void CreateTileClearEffect(Vector3 pos, ColorType color)
    {
        controllerTileClearEffect.SpawnTileClearEffectColorShiftAtPos(color, pos);
    }

    /// <summary>
    /// True only for orthogonal neighbors: (2,3) and (2,4) pass, while (2,3) and (3,4), or a tile
    /// paired with itself, fail.
    /// </summary>
    public bool Adjacent(S_Tile tile1, S_Tile tile2)
    {
        return (tile1.XInfo == tile2.XInfo && Mathf.Abs(tile1.YInfo - tile2.YInfo) == 1) || (tile1.YInfo == tile2.YInfo && Mathf.Abs(tile1.XInfo - tile2.XInfo) == 1);
    }

    #region CHECK OBJECT ON THE GRID

    /// <summary>
    /// Largest genericType by integer value; a null or empty list gives the enum value 0.
    /// </summary>
    GenericTileType GetHighestGeneric(List<S_Tile> tileList)
    {
        int highestGeneric = 0;
        if (tileList != null)
        {
            foreach (S_Tile tile in tileList)
            {
                if ((int)tile.genericType > highestGeneric)
                {
                    highestGeneric = (int)tile.genericType;
                }
            }
        }

        return (GenericTileType)highestGeneric;
    }

    /// <summary>
    /// Counts tiles of exactly targetType; a null list gives 0.
    /// </summary>
    int GetGenericTypeCount(List<S_Tile> tileList, GenericTileType targetType)
    {
        int typeCount = 0;
        if (tileList != null)
        {
            foreach (S_Tile tile in tileList)
            {
                if (tile.genericType == targetType)
                {
                    typeCount++;
                }
            }
        }

        return typeCount;
    }

    /// <summary>
    /// Handles a player swap of two tiles. Both must be pressable and movable, and input must be
    /// open. The array is swapped tentatively so GetMatch sees the new layout; with a match the
    /// tiles animate into place and a fill starts, otherwise they bounce back and the array is
    /// restored.
    /// </summary>
    public void SwapTiles(S_Tile tile1, S_Tile tile2)
    {
        if (gameOver || 0 == Time.timeScale || gridInteractable == false)
            return;

        if ((tile1.pressable == false) || (tile2.pressable == false))
            return;

        if (Locator.AudioManager != null)
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Tile_Swap);

        if (tile1.Movable() && tile2.Movable())
        {
            // Swapped before the match checks while XInfo and YInfo still hold the old positions,
            // which is why each tile is checked at its partner's coordinates.
            tiles[tile1.XInfo, tile1.YInfo] = tile2;
            tiles[tile2.XInfo, tile2.YInfo] = tile1;

            // -1 stands for no match; GetMatch returns null unless it finds at least three tiles.
            int tile1MatchCount = -1;
            int tile2MatchCount = -1;

            var tile1Matches = GetMatch(tile1, tile2.XInfo, tile2.YInfo);
            var tile2Matches = GetMatch(tile2, tile1.XInfo, tile1.YInfo);

            // Find out how many tiles are involved in the matches
            if (tile1Matches != null)
                tile1MatchCount = tile1Matches.Count;

            if (tile2Matches != null)
                tile2MatchCount = tile2Matches.Count;

            // Find the highest generic tile type in each match
            var tile1GenericType = GetHighestGeneric(tile1Matches);
            var tile2GenericType = GetHighestGeneric(tile2Matches);

            // Invoke the TileSwiped event
            if (tile1MatchCount >= 0)
            {
                if (OnTileSwiped != null)
                    OnTileSwiped(this, new TileSwipedInfo(tile1GenericType, tile1.ColoredInfo.color, tile1MatchCount));

                // Invoke the PowerTileSwiped event only for swaps involving power tiles
                if ((int)tile1GenericType >= (int)GenericTileType.POWER_TILE)
                {
                    if (OnPowerTileSwiped != null)
                        OnPowerTileSwiped(this, new TileSwipedInfo(tile1GenericType, tile1.ColoredInfo.color, GetGenericTypeCount(tile1Matches, tile1GenericType)));
                }
            }

            // ...same as above
            if (tile2MatchCount >= 0)
            {
                if (OnTileSwiped != null)
                    OnTileSwiped(this, new TileSwipedInfo(tile2GenericType, tile2.ColoredInfo.color, tile2MatchCount));

                if ((int)tile2GenericType >= (int)GenericTileType.POWER_TILE)
                {
                    if (OnPowerTileSwiped != null)
                        OnPowerTileSwiped(this, new TileSwipedInfo(tile2GenericType, tile2.ColoredInfo.color, GetGenericTypeCount(tile2Matches, tile2GenericType)));
                }
            }

            // Play a sound to telegraph the swap
            if (Locator.AudioManager != null)
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Tile_Move);

            // If either tile matches
            if (tile1MatchCount != -1 || tile2MatchCount != -1)
            {
                // Remembered so ClearAllValidMatches places a special tile earned by this swap at
                // a swapped tile's cell.
                tileSwappedOne = tile1;
                tileSwappedTwo = tile2;
                // Play a sound when the match succeeds
                if (Locator.AudioManager != null)
                    Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_TileMatch_0);

                // tile1's coordinates are copied first so tile2 moves to tile1's old cell whatever
                // Move does to tile1's fields.
                int tile1X = tile1.XInfo;
                int tile1Y = tile1.YInfo;
                tile1.MovableInfo.Move(tile2.XInfo, tile2.YInfo, false, SwapTime, 0);
                tile2.MovableInfo.Move(tile1X, tile1Y, false, SwapTime, 0);

                // Line tiles store the partner's current position as their effect target.
                if (tile1.TypeInfo == TileType.CLEAR_LINE_HORIZONTAL
                    || tile1.TypeInfo == TileType.CLEAR_LINE_VERTICAL
                    || tile1.TypeInfo == TileType.CLEAR_LINE_CROSS)
                {
                    tile1.GetComponent<S_Tile_Clearable_Line>().targetTransform = tile2.transform.position;
                }

                if (tile2.TypeInfo == TileType.CLEAR_LINE_HORIZONTAL
                 || tile2.TypeInfo == TileType.CLEAR_LINE_VERTICAL
                 || tile2.TypeInfo == TileType.CLEAR_LINE_CROSS)
                {
                    tile2.GetComponent<S_Tile_Clearable_Line>().targetTransform = tile1.transform.position;
                }

                // Horizontal and vertical line tiles that are part of a match are cleared at once;
                // cross tiles are not cleared here.
                if (tile1.TypeInfo == TileType.CLEAR_LINE_HORIZONTAL
                    || tile1.TypeInfo == TileType.CLEAR_LINE_VERTICAL
                    )
                {
                    if (tile1MatchCount != -1)
                        ClearTile(tile1.XInfo, tile1.YInfo);
                }

                if (tile2.TypeInfo == TileType.CLEAR_LINE_HORIZONTAL
                || tile2.TypeInfo == TileType.CLEAR_LINE_VERTICAL
                )
                {
                    if (tile2MatchCount != -1)
                        ClearTile(tile2.XInfo, tile2.YInfo);
                }

                // Because these are cleared before the fill, ClearAllValidMatches sees them as
                // null unless the player presses and enters new tiles before it runs.
                pressedTile = null;
                enteredTile = null;

                // DoFill sets isFilling, so until the cascade ends further releases only bounce
                // tiles in ReleasedTile.
                DoFill();

                if (OnTileSwapEnd != null)
                    OnTileSwapEnd(this, null);
            }
            else // else if there is no match back force swap
            {
                // Input stays closed until OnFailSwap runs at the end of tile1's bounce.
                gridInteractable = false;
                tile1.MovableInfo.MoveBackAndForth(tile2.XInfo, tile2.YInfo, FailSwapTime, OnFailSwap);        // perform out tile animation
                tile2.MovableInfo.MoveBackAndForth(tile1.XInfo, tile1.YInfo, FailSwapTime);

                // Undoes the tentative swap, so the array again matches where the tiles stand.
                tiles[tile1.XInfo, tile1.YInfo] = tile1;
                tiles[tile2.XInfo, tile2.YInfo] = tile2;
            }
        }
    }

    /// <summary>
    /// Completion of a bounce: reopens input and forgets the pointer pair.
    /// </summary>
    public void OnFailSwap()
    {
        gridInteractable = true;

        pressedTile = null;
        enteredTile = null;
    }

    /// <summary>
    /// Finds the match tile would make if it stood at (newX, newY), reading every other cell from
    /// the current array. It first collects the horizontal run through that cell, the tile plus
    /// same-colored matchable tiles left and right; with three or more, it adds the first vertical
    /// arm of at least two tiles hanging from a run member, making L and T shapes. Failing that,
    /// the same is done with the vertical run and horizontal arms. Returns null when tile is not
    /// colored, not matchable, or in no run of three.
    /// </summary>
    public List<S_Tile> GetMatch(S_Tile tile, int newX, int newY)                // this is checking if there is any match color occurance in our grid
    {
        if (tile.Colored() && tile.matchable)
        {
            ColorType color = tile.ColoredInfo.Color;

            // Storing output for the match horizontal
            List<S_Tile> horOut = new List<S_Tile>();
            // Storing output for the match vertical
            List<S_Tile> verOut = new List<S_Tile>();
            // Storing output for the matches
            List<S_Tile> finishedOut = new List<S_Tile>();

            horOut.Add(tile);

            for (int dir = 0; dir <= 1; dir++)
            {
                for (int xOffset = 1; xOffset < xDim; xOffset++)
                {
                    int x;

                    if (dir == 0)                                               // left
                    {
                        x = newX - xOffset;
                    }
                    else                                                        // right
                    {
                        x = newX + xOffset;
                    }

                    if ((x < 0 || x >= xDim) || (tiles[x, newY].Colored() == false || tiles[x, newY].ColoredInfo.Color != color) || (tiles[x, newY].matchable == false))
                    {
                        break;
                    }

                    horOut.Add(tiles[x, newY]);
                }
            }

            // Example: a red run at (2,3), (3,3), (4,3) gives three tiles; if (3,4) and (3,5) are
            // also red, the arm adds two and the result has five.
            if (horOut.Count >= 3)
            {
                for (int i = 0; i < horOut.Count; i++)
                    finishedOut.Add(horOut[i]);
            }

            if (horOut.Count >= 3)
            {
                for (int xCount = 0; xCount < horOut.Count; xCount++)
                {
                    for (int dir = 0; dir <= 1; dir++)
                    {
                        for (int yOffset = 1; yOffset < yDim; yOffset++)
                        {
                            int y;

                            if (dir == 0)            // up
                            {
                                y = newY - yOffset;
                            }
                            else                        // down
                            {
                                y = newY + yOffset;
                            }

                            if (y < 0 || y >= yDim)
                            {
                                break;
                            }

                            if ((tiles[horOut[xCount].XInfo, y].Colored() == false || tiles[horOut[xCount].XInfo, y].ColoredInfo.Color != color) || (tiles[horOut[xCount].XInfo, y].matchable == false))
                            {
                                break;
                            }

                            verOut.Add(tiles[horOut[xCount].XInfo, y]);
                        }
                    }


                    // Arms shorter than two are dropped and the next run member is tried; the
                    // first long enough arm is kept and the search stops, so at most one arm is
                    // added.
                    if (verOut.Count < 2)
                    {
                        verOut.Clear();
                        continue;
                    }
                    else
                    {
                        for (int i = 0; i < verOut.Count; i++)
                            finishedOut.Add(verOut[i]);

                        break;
                    }
                }
            }

            // A horizontal result takes priority; the vertical pass runs only when the horizontal
            // run was shorter than three.
            if (finishedOut.Count >= 3)
            {
                return finishedOut;
            }

            // Storing output for the match horizontal
            horOut.Clear();
            // Storing output for the match vertical
            verOut.Clear();

            // finishedOut is still empty here, since any horizontal run of three would already
            // have been returned.
            verOut.Add(tile);

            for (int dir = 0; dir <= 1; dir++)
            {
                for (int yOffset = 1; yOffset < yDim; yOffset++)
                {
                    int y;

                    if (dir == 0)            // up
                    {
                        y = newY - yOffset;
                    }
                    else                        // down
                    {
                        y = newY + yOffset;
                    }

                    if (y < 0 || y >= yDim)
                    {
                        break;
                    }

                    if ((tiles[newX, y].Colored() == false || tiles[newX, y].ColoredInfo.Color != color) || (tiles[newX, y].matchable == false))
                    {
                        break;
                    }

                    verOut.Add(tiles[newX, y]);
                }
            }

            if (verOut.Count >= 3)
            {
                for (int i = 0; i < verOut.Count; i++)
                    finishedOut.Add(verOut[i]);
            }

            if (verOut.Count >= 3)
            {
                for (int yCount = 0; yCount < verOut.Count; yCount++)
                {
                    for (int dir = 0; dir <= 1; dir++)
                    {
                        for (int xOffset = 1; xOffset < xDim; xOffset++)
                        {
                            int x;

                            if (dir == 0)            // left
                            {
                                x = newX - xOffset;
                            }
                            else                        // right
                            {
                                x = newX + xOffset;
                            }

                            if (x < 0 || x >= xDim)
                            {
                                break;
                            }

                            if ((tiles[x, verOut[yCount].YInfo].Colored() == false || tiles[x, verOut[yCount].YInfo].ColoredInfo.Color != color) || (tiles[x, verOut[yCount].YInfo].matchable == false))
                            {
                                break;
                            }

                            horOut.Add(tiles[x, verOut[yCount].YInfo]);
                        }
                    }


                    // Same arm rule as the horizontal pass: the first horizontal arm of at least
                    // two tiles is added and the search stops.
                    if (horOut.Count < 2)
                    {
                        horOut.Clear();
                        continue;
                    }
                    else
                    {
                        for (int i = 0; i < horOut.Count; i++)
                            finishedOut.Add(horOut[i]);

                        break;
                    }
                }
            }

            if (finishedOut.Count >= 3)
            {
                return finishedOut;
            }
        }


        return null;
    }

    /// <summary>
    /// Clears every match found in row-major order and reports whether anything was cleared. Each
    /// match bumps the combo count, may show combo text, and earns a special tile by size: 3 earns
    /// none, 4 a clear-color or line tile, 5 a cross, 6 or more a clear-color tile.
    /// </summary>
    public bool ClearAllValidMatches()                       // this is check the clearing of the matched tile when a match has been verified
    {
        bool needsRefill = false;               // check if we need to refill the gap with new tile

        for (int y = 0; y < yDim; y++)
        {
            for (int x = 0; x < xDim; x++)
            {
                if (tiles[x, y].Clearable())
                {
                    List<S_Tile> match = GetMatch(tiles[x, y], x, y);     //Call the method to match the color and get the match physical element

                    if (match != null)
                    {
                        // TileType.COUNT marks "no special tile", the case for three-tile matches.
                        TileType specialTile = TileType.COUNT;            // This is for specialized tile of line or tile color 

                        // Default cell for the special tile is a random member of the match,
                        // replaced below by a swapped tile when one is in it.
                        S_Tile randomTile = match[UnityEngine.Random.Range(0, match.Count)];
                        int specialTileX = randomTile.XInfo;
                        int specialTileY = randomTile.YInfo;

                        MatchComboPopUp();
                        // Combo text appears only once ComboMatchCounter exceeds 1: an inactive
                        // pooled object is reused when one exists, otherwise SpawnCounterText is
                        // called, and it returns early for the first match.
                        if (_comboCounterList.Count <= 0)
                        {
                            SpawnCounterText(match[0].transform.position);
                        }
                        else
                        {
                            bool spawn = false;
                            foreach (var c in _comboCounterList)
                            {
                                if (c.activeInHierarchy == false && ComboMatchCounter > 1)
                                {
                                    c.transform.position = match[0].transform.position;
                                    c.SetActive(true);
                                    spawn = true;
                                    break;
                                }
                            }

                            if (!spawn)
                            {
                                SpawnCounterText(match[0].transform.position);
                            }
                        }

                        if (match.Count == 4)
                        {
                            if (pressedTile == null || enteredTile == null)
                            {
                                // The int Random.Range excludes its upper bound, so this yields
                                // CLEAR_COLOR.
                                specialTile = (TileType)UnityEngine.Random.Range((int)TileType.CLEAR_COLOR, (int)TileType.CLEAR_COLOR + 1);
                            }
                            else if (pressedTile.YInfo == enteredTile.YInfo)
                            {
                                // A press and enter on the same row give a horizontal line tile;
                                // different rows give a vertical one.
                                specialTile = TileType.CLEAR_LINE_HORIZONTAL;
                            }
                            else
                            {
                                specialTile = TileType.CLEAR_LINE_VERTICAL;
                            }
                        }
                        else if (match.Count == 5)
                        {
                            specialTile = TileType.CLEAR_LINE_CROSS;
                        }
                        else if (match.Count >= 6)
                        {
                            specialTile = TileType.CLEAR_COLOR;
                        }

                        // audioSource needs at least two entries; each AudioManager sound plays
                        // only while the matching local source is not playing.
                        if (audioSource[0].isPlaying == false)
                        {
                            if (Locator.AudioManager != null)
                                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Tile_Move);
                        }

                        if (audioSource[1].isPlaying == false)
                        {
                            if (Locator.AudioManager != null)
                                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Tile_Clear);
                        }

                        // If both swapped tiles are in the match, the one later in the list sets
                        // the special tile's cell.
                        for (int i = 0; i < match.Count; i++)
                        {
                            if (match[i] == tileSwappedOne)
                            {
                                specialTileX = match[i].XInfo;
                                specialTileY = match[i].YInfo;
                            }
                            else if (match[i] == tileSwappedTwo)
                            {
                                specialTileX = match[i].XInfo;
                                specialTileY = match[i].YInfo;
                            }

                            // ClearTile returns false for tiles it leaves standing, so needsRefill
                            // is set only when at least one tile actually went away.
                            if (ClearTile(match[i].XInfo, match[i].YInfo))
                            {
                                needsRefill = true;
                            }
                        }


                        // The special tile is spawned into the cell ClearTile just filled with an
                        // EMPTY, replacing it in the array, and takes the color of the first tile
                        // in the match.
                        if (specialTile != TileType.COUNT)
                        {
                            Destroy(tiles[specialTileX, specialTileY]);

                            if (specialTile == TileType.CLEAR_LINE_HORIZONTAL           // if the specialized tile is clear line
                               || specialTile == TileType.CLEAR_LINE_VERTICAL)
                            {
                                if (match[0].Colored())                                 // if our match is a colored tile
                                {
                                    S_Tile newTile = SpawnNewTile(specialTileX, specialTileY, specialTile, match[0].ColoredInfo.Color);
                                    newTile.ColoredInfo.SetColor(match[0].ColoredInfo.Color);
                                }
                            }
                            else if (specialTile == TileType.CLEAR_LINE_CROSS && match[0].Colored())
                            {
                                S_Tile newTile = SpawnNewTile(specialTileX, specialTileY, specialTile, match[0].ColoredInfo.Color);
                                newTile.ColoredInfo.SetColor(match[0].ColoredInfo.Color);
                            }
                            else if (specialTile == TileType.CLEAR_COLOR)
                            {
                                S_Tile newTile = SpawnNewTile(specialTileX, specialTileY, specialTile, match[0].ColoredInfo.Color);
                                newTile.ColoredInfo.SetColor(match[0].ColoredInfo.Color);
                            }
                        }
                    }
                }
            }
        }

        return needsRefill;
    }

    //Combo Match Counter
    private void SpawnCounterText(Vector3 matchPos)
    {
        // Nothing is shown for the first match of a fill; from the second on, a new combo text is
        // created under the UI transform at the match position and pooled for reuse.
        if (ComboMatchCounter <= 1)
            return;

        GameObject _comboCounter = Instantiate(comboCounterPrefab);
        _comboCounter.GetComponent<S_ComboTxt>().Initialize(this);
        _comboCounter.transform.SetParent(_controllerUItransform);
        _comboCounter.transform.localScale = new Vector2(1, 1);
        _comboCounter.transform.position = matchPos;

        _comboCounterList.Add(_comboCounter);
    }

    private IEnumerator SpawnTileWithWait(float waitTime, int x, int y)
    {
        yield return new WaitForSeconds(waitTime);
    }

    /// <summary>
    /// Clears one cell and puts an EMPTY in its place. Returns true only when a tile was cleared.
    /// With byRefill, the tile is not counted in clearedTiles and no power sound plays. With
    /// byPower, no power sound plays. CLEAR_COLOR tiles are left standing by a power clear and while
    /// the grid is filling, when their Clear would be dropped. Cells without
    /// S_Tile_Colored, not clearable, or already clearing are left unchanged.
    /// </summary>
    public bool ClearTile(int x, int y, bool byRefill = false, bool byPower = false)           // this is clearing tile called by clear match
    {
        S_Tile tile = tiles[x, y];

        // Power sounds play only for ordinary match clears; line powers and refills pass byPower
        // or byRefill and stay silent.
        if (!byRefill && !byPower)
        {
            if (tile.TypeInfo == TileType.CLEAR_LINE_HORIZONTAL || tile.TypeInfo == TileType.CLEAR_LINE_VERTICAL)
            {
                if (Locator.AudioManager != null) Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_PowerTile_1);
            }
            else if (tile.TypeInfo == TileType.CLEAR_LINE_CROSS)
            {
                if (Locator.AudioManager != null) Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_PowerTile_2);
            }
        }

        if (tile != null && tile.GetComponent<S_Tile_Colored>() != null)                    // check if tile is valid
        {
            if (tile.TypeInfo == TileType.CLEAR_COLOR && (byPower || isFilling))            // tile color special case
            {
                return false;
            }
            else if (tile.Clearable()
                && tile.ClearableInfo.IsClearing == false)
            {
                if (!byRefill)                                                              // if this is not refill, add clear tile information
                {
                    switch (tile.GetComponent<S_Tile_Colored>().Color)
                    {
                        case ColorType.BLUE: clearedTiles.AddBlue(); break;
                        case ColorType.RED: clearedTiles.AddRed(); break;
                        case ColorType.YELLOW: clearedTiles.AddYellow(); break;
                        case ColorType.PURPLE: clearedTiles.AddPurple(); break;
                        case ColorType.GREEN: clearedTiles.AddGreen(); break;
                        default: break;
                    }

                    // Besides the color counts, each cleared cell is recorded with its color and
                    // coordinates for OnTilesCleared listeners.
                    clearedTiles.AddTilePosition(new TileClearInfo(tile.GetComponent<S_Tile_Colored>().Color, new Vector2(x, y)));
                }

                // A tile cleared mid-drop is taken out of _fillingList here, so FillingRoutine's
                // loop condition no longer counts it.
                if (_fillingList.Contains(tile.MovableInfo))
                {
                    _fillingList.Remove(tile.MovableInfo);
                    Debug.Log("came here");
                }

                // The tile stops accepting presses while its clear plays out; its cell gets a new
                // EMPTY right after, so the array no longer refers to it.
                tile.pressable = false;
                tile.OnTileClear();
                tile.ClearableInfo.Clear();

                SpawnNewTile(x, y, TileType.EMPTY, ColorType.ANY);

                // Breakable obstacles next to the cleared cell break as well.
                ClearObstacles(x, y);

                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Used by ClearAllIncludingUnbreakable: no sounds, no byRefill or byPower options, no
    /// CLEAR_COLOR guard and no _fillingList cleanup. Clearable tiles are counted and recorded as
    /// in ClearTile. A breakable obstacle is broken and replaced with an EMPTY but not counted, and
    /// the method still returns false for it. Only cells whose tile has an S_Tile_Colored component
    /// are considered.
    /// </summary>
    public bool ClearTileIncludingUnbreakable(int x, int y)
    {
        if (tiles[x, y] != null && tiles[x, y].GetComponent<S_Tile_Colored>() != null)         // check if tile is valid
        {
            if (tiles[x, y].Clearable()
                && tiles[x, y].ClearableInfo.IsClearing == false)
            {
                switch (tiles[x, y].GetComponent<S_Tile_Colored>().Color)
                {
                    case ColorType.BLUE: clearedTiles.AddBlue(); break;
                    case ColorType.RED: clearedTiles.AddRed(); break;
                    case ColorType.YELLOW: clearedTiles.AddYellow(); break;
                    case ColorType.PURPLE: clearedTiles.AddPurple(); break;
                    case ColorType.GREEN: clearedTiles.AddGreen(); break;
                    default: break;
                }

                clearedTiles.AddTilePosition(new TileClearInfo(tiles[x, y].GetComponent<S_Tile_Colored>().Color, new Vector2(x, y)));

                tiles[x, y].OnTileClear();
                tiles[x, y].ClearableInfo.Clear();

                SpawnNewTile(x, y, TileType.EMPTY, ColorType.ANY);

                ClearObstacles(x, y);

                return true;
            }
            else if (tiles[x, y].TypeInfo == TileType.OBSTACLE_BREAKABLE)
            {
                tiles[x, y].ClearableInfo.Clear();
                SpawnNewTile(x, y, TileType.EMPTY, ColorType.ANY);
            }
        }

        return false;
    }

    /// <summary>
    /// Checks the four orthogonal neighbors of (x, y), skipping those off the board. Each clearable
    /// breakable obstacle there is cleared and replaced by an EMPTY, without being counted in
    /// clearedTiles and without spreading further. Example: clearing (0,3) checks (1,3), (0,2) and
    /// (0,4).
    /// </summary>
    public void ClearObstacles(int x, int y)            // check if our tile have near obstacle so we clear the obstacle aswell when theres match
    {
        for (int i = x - 1; i <= x + 1; i++)
        {
            if (i != x && i >= 0 && i < xDim)
                if (tiles[i, y].TypeInfo == TileType.OBSTACLE_BREAKABLE)
                    if (tiles[i, y].Clearable())
                    {
                        tiles[i, y].ClearableInfo.Clear();
                        SpawnNewTile(i, y, TileType.EMPTY, ColorType.ANY);
                    }
        }
        for (int i = y - 1; i <= y + 1; i++)
        {
            if (i != y && i >= 0 && i < yDim)
                if (tiles[x, i].TypeInfo == TileType.OBSTACLE_BREAKABLE)
                    if (tiles[x, i].Clearable())
                    {
                        tiles[x, i].ClearableInfo.Clear();
                        SpawnNewTile(x, i, TileType.EMPTY, ColorType.ANY);
                    }
        }
    }

    /// <summary>
    /// Power clear of row y = row across all columns. With byPower, CLEAR_COLOR tiles stay and no
    /// sound plays; no fill starts here.
    /// </summary>
    public void ClearHorizontal(int row)
    {
        for (int i = 0; i < xDim; i++)
        {
            ClearTile(i, row, false, true);
        }
    }

    /// <summary>
    /// Same for column x = col across all rows.
    /// </summary>
    public void ClearVertical(int col)
    {
        for (int i = 0; i < yDim; i++)
        {
            ClearTile(col, i, false, true);
        }
    }

    /// <summary>
    /// Clears each tile of the given color, or every tile when color is ANY, skipping tiles whose
    /// clearable component is exactly S_Tile_Clearable_Color. Ends with DoFill, which is ignored
    /// while another fill is running.
    /// </summary>
    public void ClearColor(ColorType color)
    {
        for (int i = 0; i < xDim; i++)
        {
            for (int j = 0; j < yDim; j++)
            {
                if ((tiles[i, j].Colored() && tiles[i, j].ColoredInfo.Color == color) || color == ColorType.ANY)
                {
                    if (tiles[i, j].clearable.GetType() == typeof(S_Tile_Clearable_Color))
                        continue;

                    ClearTile(i, j, false, true);
                }
            }
        }

        DoFill();
    }

    /// <summary>
    /// Power clear of every cell; CLEAR_COLOR tiles and tiles that are not clearable stay, and no
    /// fill starts here.
    /// </summary>
    public void ClearAll()
    {
        for (int i = 0; i < xDim; i++)
        {
            for (int j = 0; j < yDim; j++)
            {
                ClearTile(i, j, false, true);
            }
        }
    }

    /// <summary>
    /// Calls the static S_Tile.makeUnbreakableBreakable first, then clears each cell through
    /// ClearTileIncludingUnbreakable; no fill starts here.
    /// </summary>
    public void ClearAllIncludingUnbreakable()
    {
        S_Tile.makeUnbreakableBreakable();

        for (int i = 0; i < xDim; i++)
        {
            for (int j = 0; j < yDim; j++)
            {
                ClearTileIncludingUnbreakable(i, j);
            }
        }

    }

    public List<S_Tile> GetTilesOfType(TileType _type)
    {
        List<S_Tile> tileList = new List<S_Tile>();

        for (int i = 0; i < xDim; i++)
        {
            for (int j = 0; j < yDim; j++)
            {
                // Unity's implicit bool on tiles[i, j] is false for destroyed objects, so a tile
                // destroyed but still in the array is left out; GetPiecesOfType has no such check.
                if (tiles[i, j].TypeInfo == _type
                    && tiles[i, j])
                    tileList.Add(tiles[i, j]);
            }
        }


        return tileList;
    }

    /// <summary>
    /// The index is a hero tower position and must fall inside lastMatchIndicators.
    /// </summary>
    public bool GetLatestMatchStatus(int heroTowerPosIndex)
    {
        return lastMatchIndicators[heroTowerPosIndex].activeSelf;
    }

    public Vector3 GetLatestMatch(int heroTowerPosIndex)
    {
        return lastMatchIndicators[heroTowerPosIndex].transform.position;
    }

    public List<S_Tile> GetPiecesOfType(TileType type)
    {
        List<S_Tile> output = new List<S_Tile>();

        for (int i = 0; i < xDim; i++)
        {
            for (int j = 0; j < yDim; j++)
            {
                if (tiles[i, j].TypeInfo == type)
                {
                    output.Add(tiles[i, j]);
                }
            }
        }

        return output;
    }

    #endregion

    /// <summary>
    /// Records the press only for a pressable tile; the return value tells the caller whether it
    /// was recorded.
    /// </summary>
    public bool PressedTile(S_Tile tile)
    {
        if (tile.pressable)
        {
            pressedTile = tile;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Overwritten on each enter, so ReleasedTile pairs the press with the last tile the pointer
    /// entered.
    /// </summary>
    public void EnteredTile(S_Tile tile)
    {
        enteredTile = tile;
    }

    /// <summary>
    /// On a settled board an adjacent pair is flagged through playerInv and passed to SwapTiles,
    /// which applies its own input checks. A non-adjacent pair does nothing, and pressedTile and
    /// enteredTile stay until replaced.
    /// </summary>
    public void ReleasedTile()                              // this is mouse up release tile
    {
        if (isFilling == false)
        {
            if (pressedTile != null && enteredTile != null)                         // if we press one of the object and didnt just clicked on nothing
            {
                if (Adjacent(pressedTile, enteredTile))                             // and one of the tile next to each other
                {
                    pressedTile.playerInv = true;
                    enteredTile.playerInv = true;
                    SwapTiles(pressedTile, enteredTile);                            // swap the tiles 
                }
            }
        }

        else
        {
            // During a fill no real swap happens: two idle adjacent movable tiles, neither
            // CLEAR_COLOR, bounce toward each other and back over FillTime, and input stays closed
            // until pressedTile's bounce ends.
            if (pressedTile != null && enteredTile != null
                && Adjacent(pressedTile, enteredTile)
                && pressedTile.Movable()
                && enteredTile.Movable()
                && pressedTile.MovableInfo.isMoving == false
                && enteredTile.MovableInfo.isMoving == false
                && pressedTile.TypeInfo != TileType.CLEAR_COLOR
                && enteredTile.TypeInfo != TileType.CLEAR_COLOR)
            {
                gridInteractable = false;
                if (ActivedCrystal == null)
                {
                    pressedTile.MovableInfo.MoveBackAndForth(enteredTile.XInfo, enteredTile.YInfo, FillTime, OnFailSwap);
                }
                else 
                {
                    // With a crystal active, the completion is an inline lambda doing the same
                    // three assignments as OnFailSwap.
                    pressedTile.MovableInfo.MoveBackAndForth(enteredTile.XInfo, enteredTile.YInfo, FillTime, () => 
                    {
                        gridInteractable = true;
                        pressedTile = null;
                        enteredTile = null; 
                    }); 
                }
                enteredTile.MovableInfo.MoveBackAndForth(pressedTile.XInfo, pressedTile.YInfo, FillTime);
            }
        }
    }

    /// <summary>
    /// From here the three overtime getters scale their timings; tiles spawned earlier were given
    /// FillTime's earlier value.
    /// </summary>
    public void OnOvertimeInit()
    {
        _overtime = true;
    }

}
