/*
 * Pairs two players over Photon and swaps their deck, consumables, name and trophies before a
 * battle. IEnStartMatchMaking resets the flags, connects, and waits until a room is joined and the
 * opponent's data has arrived or the timeout runs out; once connected the manager tries a random
 * room and creates one when none fits. The side that joins an existing room, or sees the second
 * player enter its own room, sends its data by RPC, and PRCReceiveOtherData fills the otherPlayer
 * properties. Later coroutines wait for the opponent's ready and consumable RPCs, and a disconnect
 * on either side ends those waits.
 */
using System.Collections;
using System.Collections.Generic;
using Game;
using UnityEngine;

public class MatchmakingManager : Photon.PunBehaviour
{
	[SerializeField]
	private bool findMatchBasedOnRank = default;
	
    [SerializeField]
    private float timeoutDuration = default;

	[SerializeField]
    private GameObject connectionFailPanel = null;

    [SerializeField]
    private GameObject disconnectedPanel = null;

    [SerializeField]
    private GameObject lastGameDisconnectPanel = null;

    [SerializeField]
    private GameObject waitingPanel = null;

    [SerializeField]
    private bool enableNetwork = true;

    [SerializeField]
    private int trophiesThreshold = 40;

    public int trophyDeductAmount = 25;
    public int trophyIncrementPerFind = 10;

    public int increaseRangeWaitTime = 2;
    public int findMatchCounter = 5;
	private int _currentTrophyRange;
    /// <summary>
    /// Counts reconnect attempts in OnDisconnectedFromPhoton; reset to zero each time matchmaking
    /// starts.
    /// </summary>
    private int _currentCounter;
	
	private bool randomRoomFound = false;
    private bool roomJoined = false;
    private bool opponentDataGet = false;
    private bool otherFinishLoading = false;
    private bool otherReady = false;
    private bool otherConsumableGet = false;

    const string GAME_END_KEY = "GameEnd";

    private Coroutine _increaseTrophyPoolRoutine;

    public bool cancelFindMatch = false;

    #region  property
    public int otherPlayerLevel { get; set; }

    public List<ConsumablesInfo> otherPlayerConsumablesInfos { get; set; }

    public DeckInfo otherPlayerDeck { get; set; }

    public string otherPlayerName { get; set; }

    public int otherPlayerTrophies { get; set; }

    /// <summary>
    /// True only once a room is joined and the opponent's data has been received.
    /// </summary>
    public bool matchFound {get {return roomJoined && opponentDataGet;}}

    public MatchmakingPanel matchmakingPanel { get; set;}

    public ConsumableType otherChoosenType{set; get;}

    /// <summary>
    /// Set on a client or server timeout and read each frame by NetworkBattleController and the
    /// waiting coroutines.
    /// </summary>
    public bool selfDisconnected{set;get;}
    public bool otherDisconnected{set;get;}
    #endregion

    private PhotonView myPhotonView;

    public static MatchmakingManager instance;

    #region native
    /// <summary>
    /// Keeps a single instance across scene loads; a later copy destroys its own object and stops.
    /// </summary>
    void Awake()
    {
        if(instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
        instance = this;

        myPhotonView = GetComponent<PhotonView>();
		// A fixed view id lets the RPCs sent from one client reach the manager with the same id on
		// the other client.
		myPhotonView.viewID = 999;
    }

    void Start()
    {
        // A previous game left unmarked as finished costs trophyDeductAmount trophies once, since
        // DeductPlayerTrophy marks it finished before saving.
        if(!LastGameEnded())
        {
            DeductPlayerTrophy();
            this.lastGameDisconnectPanel.SetActive(true);
        }
    }
    #endregion

    #region PUN callbase
    /// <summary>
    /// Reached when no open room fits; the new room holds two players and stays visible so the next
    /// searcher can join it.
    /// </summary>
    void OnPhotonRandomJoinFailed()
    {
        Debug.Log("No room found, creating room.");
		randomRoomFound = false;  

        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = 2;
        roomOptions.IsOpen = true;
        roomOptions.IsVisible = true;

        if(findMatchBasedOnRank)
        {
            // Exposes this player's trophies as lobby property C0 so the SQL filter in FindMatch
            // can match against it.
            roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable() {{"C0",C_PlayerManager.Instance.playerData.PlayerTrophies}};
            roomOptions.CustomRoomPropertiesForLobby = new string[] {"C0"};
            TypedLobby tbLobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
            PhotonNetwork.CreateRoom(null, roomOptions, tbLobby);
        }
        else
        {
            PhotonNetwork.CreateRoom(null);
        }
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        Debug.Log("Connection fail("+ cause.ToString() +").");
        
        // Stops every coroutine run by this component before the disconnect cause is checked.
        StopAllCoroutines();

        if(cause == DisconnectCause.DisconnectByClientTimeout || cause == DisconnectCause.DisconnectByServerTimeout)
            selfDisconnected = true;
    }

    //calls when connection fails (even after in matchmaking)
    public override void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        // Closes the matchmaking panel, if one is set, and shows the connection failure panel.
        if (this.matchmakingPanel != null)
        {
            this.matchmakingPanel.ClosePanel();
        }
        this.connectionFailPanel.gameObject.SetActive(true);
    }

	public override void OnDisconnectedFromPhoton()
    {
        base.OnDisconnectedFromPhoton();

        // Reconnects while still searching. With findMatchCounter at 5, disconnects one to five
        // reconnect and the sixth returns without reconnecting.
        if(!matchFound && !cancelFindMatch){
            _currentCounter ++;
            if(_currentCounter > findMatchCounter) return;
        
		    PhotonNetwork.ConnectUsingSettings("0.1");
        }
    }

    public override void OnConnectedToMaster()
    {
        Debug.Log("OnConnectedToMaster");
        if (this.connectionFailPanel.activeInHierarchy)
        {
            this.connectionFailPanel.SetActive(false);
        }

        Debug.Log("Match found... = "+matchFound);
        // A new search starts only while no match is found and the search is not cancelled.
        if(!matchFound && !cancelFindMatch){
		    FindMatch();
        }
    }

	public override void OnJoinedRoom()
	{
        roomJoined = true;

		// Only the client that found an existing room sends here; the room creator sends from
		// OnPhotonPlayerConnected instead.
		if(randomRoomFound){
            SendSelfDataToOther();
        }
	}

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        roomJoined = true;
        // The room is hidden and closed once the second player arrives, so no third player can
        // find it.
        PhotonNetwork.room.IsVisible = false;
        PhotonNetwork.room.IsOpen = false;

        SendSelfDataToOther();
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        Debug.Log("Discconnect...");
        base.OnPhotonPlayerDisconnected(otherPlayer);
        otherDisconnected = true;
    }
    #endregion
    void StopTrophyRangeRoutine()
    {
        if (_increaseTrophyPoolRoutine != null)
        {
            StopCoroutine(_increaseTrophyPoolRoutine);
        }
    }

    /// <summary>
    /// Sets randomRoomFound before joining, so OnJoinedRoom can tell a found room from one made in
    /// OnPhotonRandomJoinFailed.
    /// </summary>
    void FindMatch()
    {
        randomRoomFound = true;
        if(findMatchBasedOnRank)
        {
            TypedLobby tbLobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
            int myTrophies = C_PlayerManager.Instance.playerData.PlayerTrophies;

            string lowerTrophies = (myTrophies - trophiesThreshold).ToString();
            string upperTrophies = (myTrophies + trophiesThreshold).ToString();

            // For example, 100 trophies with a threshold of 40 give "(C0 > 60 AND C0 < 140)", so
            // rooms at exactly 60 or 140 do not match.
            string sqlLobbyFilter = "(C0 > " + lowerTrophies + " AND C0 < " + upperTrophies + ")";

            PhotonNetwork.JoinRandomRoom(null, (byte)2, MatchmakingMode.FillRoom, tbLobby, sqlLobbyFilter);
        }
        else
        {
            PhotonNetwork.JoinRandomRoom();
            Debug.Log("Find match on random...");
        }
    }

    IEnumerator StartDisconnectTimer(){
        yield return new WaitForSeconds(increaseRangeWaitTime);
        _currentTrophyRange += trophyIncrementPerFind;

        if(!matchFound && !cancelFindMatch)
            PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Packs the current deck, consumables, name and trophies and sends them to the other player;
    /// the level sent is always 1.
    /// </summary>
    void SendSelfDataToOther()
    {
        StopTrophyRangeRoutine();

        var townManager = C_PlayerManager.Instance;

        var finalConsumables = townManager.playerData.PlayerConsumables.consumablesList;
        var finalDeck = new DeckInfo();
        string finalName = townManager.playerData.PlayerName;
        int finalLevel = 1;

        int currentDeckHeroesCount = townManager.playerData.CurrentDeck.currentDeckHeroes.Count;
        int validHeroesCount = 0;

        foreach(HeroId heroId in townManager.playerData.CurrentDeck.currentDeckHeroes)
        {
            if(heroId != HeroId.HERO_ID_NOHERO)
                validHeroesCount++;
        }

        // The card array is sized to the deck slots that hold a hero, skipping HERO_ID_NOHERO.
        finalDeck.cards = new CardInfo[validHeroesCount];

        for (int i = 0; i < currentDeckHeroesCount; i++)
        {
            if(townManager.playerData.CurrentDeck.currentDeckHeroes[i] != HeroId.HERO_ID_NOHERO)
            {
                CardInfo tempCard = new CardInfo();
                tempCard.heroId = townManager.playerData.CurrentDeck.currentDeckHeroes[i];
                tempCard.level = townManager.playerData.GetHeroDataByHeroId(tempCard.heroId).heroLevel;
                // validHeroesCount doubles as a write index counting down, so cards are stored
                // back to front: a deck of A, empty, B becomes [B, A].
                finalDeck.cards[validHeroesCount-1] = tempCard;
                validHeroesCount--;
            }
        }

        string serializedDeck = JsonUtility.ToJson(finalDeck);
        string serializedConsumables = string.Empty;

        for (int i = 0; i < finalConsumables.Count; i++)
        {
            // Each consumable becomes JSON followed by "|", leaving a trailing separator that the
            // receiver skips as an empty piece.
            serializedConsumables += JsonUtility.ToJson(finalConsumables[i])+"|";
        }
        // The RPC name must match the receiving method name exactly, including its PRC spelling.
        myPhotonView.RPC("PRCReceiveOtherData", PhotonTargets.Others, serializedDeck, serializedConsumables, finalLevel, finalName, townManager.playerData.PlayerTrophies);
    }

    void DeductPlayerTrophy()
    {
         // Nothing is deducted when no player manager exists.
         if(C_PlayerManager.Instance != null)
         {
             //deduct trophy
             C_PlayerManager.Instance.playerData.PlayerTrophies -= trophyDeductAmount;
             C_PlayerManager.Instance.playerData.GameFinished = 1;
             C_PlayerManager.Instance.SavePlayerPenalty(false);
         }
    }

    public void SetGameFinish(bool _ended)
    {
        // Writes 1 or 0 under GAME_END_KEY in PlayerPrefs.
        PlayerPrefs.SetInt(GAME_END_KEY, _ended ? 1 : 0);
    }

    public void ReportFinishLoad()
    {
        myPhotonView.RPC("RPCReportFinishLoad" , PhotonTargets.Others);
    }

    public bool ReportReady()
    {
        // Returns false without sending anything when not connected, so callers can tell the
        // report failed.
        if(PhotonNetwork.connectionState != ConnectionState.Connected)
        {
            return false;
        }

        myPhotonView.RPC("RPCReportReady" , PhotonTargets.Others);
        return true;
    }

    public void ReportChoosenConsumable(ConsumableType _type)
    {
        Debug.Log("ReportChoosenConsumable: "+_type);
        myPhotonView.RPC("RPCReceiveOtherChoosenConsumable", PhotonTargets.Others, (int)_type);
    }

    public void BackToMainAfterDisconnected()
    {
        if(Locator.AudioManager != null)
            Locator.AudioManager.StopMusic();
        // Loads the main menu scene with a fade-image transition and FakeLoad as its loading step.
        StartCoroutine(C_GameManager.Instance.SwitchScene("01_MainMenuScene", new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1f), new IEnumerator[]{C_GameManager.Instance.FakeLoad()}));
    }

    public bool LastGameEnded()
    {
		return C_PlayerManager.Instance.playerData.GameFinished == 1;
    }

	public IEnumerator IEnStartMatchMaking()
	{
        if(enableNetwork)
        {
            // All per-match flags are reset here, so this coroutine must run before each new
            // search.
            _currentTrophyRange = trophyIncrementPerFind;
            _currentCounter = 0;
            cancelFindMatch = false;
            roomJoined = false;
            opponentDataGet = false;
            otherFinishLoading = false;
            otherReady = false;
            otherConsumableGet = false;
            otherChoosenType = ConsumableType.NO_CONSUMABLE;
            selfDisconnected = false;
            otherDisconnected = false;

            float waitime = timeoutDuration;

            PhotonNetwork.ConnectUsingSettings("0.1");
                
            // The timeout counts down by frame time, one frame per loop pass.
            while ((!roomJoined || !opponentDataGet) && waitime > 0)
            {
                waitime -= Time.deltaTime;
                yield return null;
            }

            if(waitime <= 0)
            {
                // The search is over: the disconnect must not start a new one.
                cancelFindMatch = true;
                PhotonNetwork.Disconnect();
            }
            
            // tell player other is joined
            opponentDataGet = true;
            StopTrophyRangeRoutine();

            if(Locator.AudioManager != null)
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_FoundMatch);
        }
        else 
        {
            yield return new WaitForSeconds(0.5f);
        }
        
        Debug.Log("match making end");
    }

    public IEnumerator IEnWaitOtherReady()
    {
        // Shows the waiting panel, which IEnAddOtherConsumable hides, so this runs before that
        // coroutine.
        waitingPanel.SetActive(true);
        while(!otherReady)
        { 
            if(otherDisconnected || selfDisconnected)
                otherReady = true;     
            yield return null;          
        }
    }

    public IEnumerator IEnAddOtherConsumable()
    {
        while(!otherConsumableGet)
        { 
            if(selfDisconnected || otherDisconnected)
                otherConsumableGet = true;     
            yield return null;          
        }

        // Hidden once the opponent's consumable choice arrives or either side disconnects.
        waitingPanel.SetActive(false);
    }

    #region  rpc
    [PunRPC]
    void RPCReportReady()
    {
        otherReady = true;
    }

    [PunRPC]
    void RPCReportFinishLoad()
    {
        otherFinishLoading = true;
    }

    [PunRPC]
    void PRCReceiveOtherData(string _deckInfo, string _consumableInfo, int _playerLevel, string _playerName, int _trophies)
    {
        DeckInfo deck = JsonUtility.FromJson<DeckInfo>(_deckInfo);
        List<ConsumablesInfo> consumableInfo = new List<ConsumablesInfo>();
        // Splitting on "|" leaves an empty last piece, which the loop skips; an empty string sends
        // no consumables.
        string[] splitStr = _consumableInfo.Split('|');
        for (int i = 0; i < splitStr.Length; i++)
        {
            if (string.IsNullOrEmpty(splitStr[i]))
                continue;
            consumableInfo.Add(JsonUtility.FromJson<ConsumablesInfo>(splitStr[i]));
        }

        otherPlayerConsumablesInfos = consumableInfo;
        otherPlayerDeck = deck;
        otherPlayerLevel = _playerLevel;
        otherPlayerName = _playerName;
        otherPlayerTrophies = _trophies;
        // Setting this lets the loop in IEnStartMatchMaking end once the room is also joined.
        opponentDataGet = true;
    }

    [PunRPC]
    void RPCReceiveOtherChoosenConsumable(int _type)
    {
        // Logs the incoming type before it replaces the stored one.
        Debug.Log(_type +" -> "+otherChoosenType);
        otherChoosenType = (ConsumableType)_type;
        otherConsumableGet = true;
    }
    #endregion
}
