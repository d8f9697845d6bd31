/*
 * Simulates a matchmaking wait. On enable it starts with a random number of players, then adds one
 * player at a time at random intervals until GameRoom.PLAYERS_COUNT is reached. A full room starts
 * a five-second countdown, after which the popup closes, records the player count and starts the
 * game. Update and findNextPlayer share the startSearching flag so only one findNextPlayer is
 * pending at a time, and stopSearching ends that loop. backToCardSelect cancels the wait and
 * returns the stake through the event or card-select window.
 */
using UnityEngine;
using System.Collections;

public class WaitingPlayersPopup : MonoBehaviour {
	public UILabel playersLabel;
	public GameObject gameStarting;
	public UILabel gameStartingLabel;
	public GameObject closeButton;
	public GameObject debugObject;

    private bool startSearching=false;
    private bool stopSearching=false;
    private bool waiting=true;
    private bool startCountdown = false;
    private int numOfPlayers = 0;
    private int countdownTime;

    private static int START_PLAYERS_MIN = 1;
    private static float FIND_NEXT_PLAYER_MIN = 0.25f;
	
    public void Start(){
		// The debug object stays active only on devices that AllowedDevices.CompanyDevice accepts.
		if( !AllowedDevices.CompanyDevice() )
			NGUITools.SetActive( debugObject, false );
	}
	/// <summary>
	/// Jumps straight to the full player count unless the countdown has already begun.
	/// </summary>
	public void DebugPlayersMax () {
        if(!startCountdown)
		    numOfPlayers = GameRoom.PLAYERS_COUNT;
	}
	
	// Update is called once per frame
	void Update () {
        if(startSearching && !stopSearching){
            startSearching = false;
            // Clearing startSearching first schedules a single call per cycle; findNextPlayer sets
            // the flag again when it runs.
            Invoke("findNextPlayer", Random.Range(FIND_NEXT_PLAYER_MIN, GameRoom.SEARCH_PLAYERS_INTERVAL_MAX));
        }
	}

    void OnEnable(){
        resetAll();
        // Overrides the zero set by resetAll; the integer Random.Range excludes its upper bound,
        // so with PLAYERS_COUNT 10 the start is 1 to 8.
        numOfPlayers = Random.Range(START_PLAYERS_MIN, GameRoom.PLAYERS_COUNT - 1);
        displayPlayers();
    }

    private void resetAll(){
        waiting = true;
        stopSearching = false;
        startSearching=true;
        startCountdown = false;
        numOfPlayers = 0;
        countdownTime = 5;
        gameStarting.SetActive(false);
        closeButton.SetActive(true);
    }

    private void findNextPlayer(){
        if(numOfPlayers < GameRoom.PLAYERS_COUNT)
            numOfPlayers ++;
        displayPlayers();

        // The startCountdown guard stops later findNextPlayer calls from starting a second
        // countdown once the room is full.
        if(numOfPlayers >= GameRoom.PLAYERS_COUNT && !startCountdown){
            startCountdown = true;
            gameStarting.SetActive(true);
            displayCountdown();
            coundownToStart();
        }
        startSearching = true;
    }

    /// <summary>
    /// Works in a loop with countdown: each step waits one second, decrements countdownTime and
    /// calls back here. At zero it hides the close button, stops searching and closes one second
    /// later.
    /// </summary>
    private void coundownToStart(){
        if (countdownTime > 0){
            StartCoroutine(countdown(1f));
        }
        else{
            closeButton.SetActive(false);
            stopSearching = true;
            Invoke("closeAndStopFinding", 1f);
        }
    }
    
    private IEnumerator countdown(float delay) {
        yield return new WaitForSeconds(delay);
        countdownTime -= 1;
        displayCountdown();
        coundownToStart();
    }

    private void closeAndStopFinding(){
        waiting = false;
        gameObject.SetActive(false);
        // The count is recorded and the game started only when a Game instance exists; the popup
        // is hidden either way.
        if (Game.getInstance() != null)
        {
            GameRoom.tournamentTotalPlayers = numOfPlayers;
            Game.getInstance().startGame();
        }
    }

	private void displayPlayers(){
		playersLabel.text = numOfPlayers.ToString() + " " + Localization.Localize("tournament_search_players","");
	}

	private void displayCountdown(){
		gameStartingLabel.text = Localization.Localize("tournament_search_end","") + " " + countdownTime.ToString() + "...";
	}
	
	public void backToCardSelect()
	{
		// Cancels a pending close so the game does not start after the player backs out.
		CancelInvoke("closeAndStopFinding");
		gameObject.SetActive(false);
        // The two event rooms refund tickets through EventsNewGame; every other room refunds
        // credits through CardSelectNewGame.
        if (GameRoom.room == GameRoom.Room.TurkeyEvent || GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
        {
            ConnectionlessPopupManager.GetWindow<EventsNewGame>().returnTickets();
            ConnectionlessPopupManager.EnableWindow<EventsNewGame>();
        }
        else
        {
		    ConnectionlessPopupManager.GetWindow<CardSelectNewGame>().returnCredits();
		    ConnectionlessPopupManager.EnableWindow<CardSelectNewGame>();
        }
	}

    /// <summary>
    /// Returns true while the wait is still running; closeAndStopFinding sets it to false.
    /// </summary>
    public bool waitingEnded(){
        return waiting;
    }
}
