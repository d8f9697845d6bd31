/*
 * Holds game-wide static state and helpers. These cover scene detection and the number format set
 * in Awake, static entry points that drive the SlotsEngine singleton for autospin and bonus spins,
 * the tournament tables, and the DubZilch double-up gamble. Because most fields are static, every
 * instance shares them and they outlive scene loads. SlotsEngine reads tournamentMode and
 * tournamentSpins, and after each payout it writes DubZilch.last_awarded_amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotsLiteGame : MonoBehaviour
{

    public enum GameScenes {
        mainMenu,
        game,
        other
    }

    SlotsEngine slotsEngine; //{get; private set;}

    public static GameScenes currentScene;
    public static string lastSceneLoaded = null;
    public static string levelName;
    public static bool playing_miniGame = false;
    public static int double_xp_spins = 0;

    public static string numberFormat = "#,##0"; // yes "c" may be desirable, but we use our own symbol
    public static int levelNo = 0;
    public static bool progressiveJackPot = false;
    public static int jackpotSeed = 1234567;
    public static System.Random rand = new System.Random();

    public static bool tournamentMode = false;
    public static bool wasPlayingTournamentMode = false;
    public static int tournamentSpins = 0;
    static string tournamentName = string.Empty;
    public static int tournamentTotalPlayers = 100;
    /// <summary>
    /// The human player uses id -1, so it never collides with the ids 0 to 98 that
    /// initTournamentSystem gives the other players.
    /// </summary>
    public static TourneyPlayer tournamentPlayer = new TourneyPlayer(-1, 0);
    static List<TourneyPlayer> tournamentPlayers = new List<TourneyPlayer>(); 
    

    public class TourneyPlayer : System.IComparable
    {
        public int id;
        public decimal score;

        public TourneyPlayer(int i, decimal s)
        {
            id = i;
            score = s;
        }

        /// <summary>
        /// For equal scores the lower id comes first. Otherwise the sign follows the other player's
        /// score minus this one, which puts higher scores earlier in a sort.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (((TourneyPlayer)obj).score == score)
                return id - ((TourneyPlayer)obj).id;
            else
                return (int)(((TourneyPlayer)obj).score - score);
        }
    }

    /// <summary>
    /// One multiplier per finishing place, 50 entries in all. Places 1 to 10 get 25 down to 3, and
    /// places 11 to 50 get 0.25.
    /// </summary>
    public static decimal[] tournamentPayoutMults =
    {
        25, 15, 11, 11, 3,3, 3, 3, 3, 3,
        0.25m, 0.25m, 0.25m, 0.25m,  0.25m,  0.25m, 0.25m, 0.25m, 0.25m, 0.25m,
        0.25m, 0.25m, 0.25m, 0.25m,  0.25m,  0.25m, 0.25m, 0.25m, 0.25m, 0.25m,
        0.25m, 0.25m, 0.25m, 0.25m,  0.25m,  0.25m, 0.25m, 0.25m, 0.25m, 0.25m,
        0.25m, 0.25m, 0.25m, 0.25m,  0.25m,  0.25m, 0.25m, 0.25m, 0.25m, 0.25m
    };
    /// <summary>
    /// Experience multipliers by place, in the same 50-entry layout: from 5 for first place down to
    /// 2, then 1.5 from place 11.
    /// </summary>
    public static decimal[] tournamentExpMults =
    {
        5,4,3,3,2,2,2,2,2,2,
        1.5m,1.5m,1.5m,1.5m,1.5m,  1.5m,1.5m,1.5m,1.5m,1.5m,
        1.5m,1.5m,1.5m,1.5m,1.5m,  1.5m,1.5m,1.5m,1.5m,1.5m,
        1.5m,1.5m,1.5m,1.5m,1.5m,  1.5m,1.5m,1.5m,1.5m,1.5m,
        1.5m,1.5m,1.5m,1.5m,1.5m,  1.5m,1.5m,1.5m,1.5m,1.5m
    };
    /// <summary>
    /// Static initializers run in textual order, so this takes tournamentTotalPlayers' initial
    /// value of 100.
    /// </summary>
    static int tournamentMinPlace = tournamentTotalPlayers;

    public static decimal tournamentBuyin = 0;
    
    /// <summary>
    /// Fixed at 5. InitBonusSpins uses it for both the spin count and the winnings cap.
    /// </summary>
    public static int numberOfBonusSpins    { get { return 5; }}

    public static bool useMetricDisplay {
        get{
            if(SlotsLiteConstants.getGame() == SlotsLiteConstants.GameNames.Shakespeare)
            {
                return true;
            }
            return false;
        }
    }
    
    public void Awake()
    {

        if(SlotsLiteConstants.getGame() == SlotsLiteConstants.GameNames.SlotsHeaven)
        {
            numberFormat = "#,##0";
        } else if(SlotsLiteConstants.getGame() == SlotsLiteConstants.GameNames.Shakespeare)
        {
            numberFormat = "#,##0";
        }

        lastSceneLoaded = Application.loadedLevelName;
        
        DetectCurrentScene();

        GameColorTheme.LoadGameColorTheme(SlotsLiteConstants.getGame().ToString());
        
        LoadingDialogPlugin.hide();
    }
    
    public void Start()
    {
        slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
    }

    void DetectCurrentScene()
    {
        // The match ignores case and checks for mainmenu first. A level name that matches neither
        // leaves currentScene as it was.
        if(Application.loadedLevelName.ToLower().Contains("mainmenu"))
            currentScene = GameScenes.mainMenu;
        else if(Application.loadedLevelName.ToLower().Contains("game"))
            currentScene = GameScenes.game;
    }

    public static void StartAutoSpin()
    {
        // Notifies listeners and then turns AUTOSPIN on. The toggle spins at once only if the
        // engine is idle or in pure autospin.
        NotificationCenter.DefaultCenter.PostNotification(null, "OnAutoSpinStart");
        MonoSingletonSelfGenerating<SlotsEngine>.Instance.PlayerToggleAutospinButton(true);
        TrackAutoSpin(true);
    }

    public static void TrackAutoSpin(bool started) {
        var info = new Dictionary<string, object>();
        info.Add("missionName", LevelManager.CurrentLevel.levelName);
        info.Add("autoSpinState", (started) ? "ENABLED" : "DISABLED");
    }

    public static void StopAutoSpin()
    {
        MonoSingletonSelfGenerating<SlotsEngine>.Instance.PlayerToggleAutospinButton(false);
        TrackAutoSpin(false);
    }

    public static void InitBonusSpins()
    {
        // Queues five BONUS tokens at bet level 1 with a winnings cap of 200 per spin, 1000 in
        // total.
        MonoSingletonSelfGenerating<SlotsEngine>.Instance.ActivateBonusSpins(numberOfBonusSpins, 
            1,
            200 * numberOfBonusSpins);

    }
    #region Tournament Functions

    static void initTournamentSystem()
    {
        // Rebuilds the field from scratch: the human player plus tournamentTotalPlayers minus one
        // others at score 0, which is 100 players with the defaults.
        tournamentPlayers.Clear();

        tournamentPlayers.Add(tournamentPlayer);

        for (int i = 0; i < tournamentTotalPlayers - 1; i++)
        {
            tournamentPlayers.Add(new TourneyPlayer(i, 0));
        }

        activateTourneyWithCurrentLevel();
    }

    public static void activateTourneyWithCurrentLevel()
    {
        activateTournamentMode(Localization.Localize(LevelManager.currentLevelName));
    }

    public static void activateTournamentMode(string name)
    {
    }

    public static void playedTournamentSpin()
    {
    }

    public static decimal getTournamentPayout(int index)
    {
        return 0;
    }

    public static decimal getTournamentExp(int index)
    {
        return 0;
    }

    static void updateTourneyTable()
    {
    }

    #endregion

    public class DubZilch {
        public DubZilch()
        {
        }
        /// <summary>
        /// The suits are distinct bits, so a choice can be one suit or a color mask. BLACK is 5 and
        /// RED is 10.
        /// </summary>
        public static int SPADE = 1;
        public static int HEART = 2;
        public static int CLUB = 4;
        public static int DIAMOND = 8;
        public static int BLACK = SPADE | CLUB;
        public static int RED = HEART | DIAMOND;

        public static bool cheat = false;
        public static decimal last_awarded_amount = 0;
        public static List<int> cardList = new List<int>();
        public static int cardDrawn = 0;
        public static decimal winLoss = 0;

        /// <summary>
        /// Gambles last_awarded_amount on a drawn card, where choice may be a suit or a color. Any
        /// shared bit doubles the stake, and an exact single-suit match doubles it again. With a
        /// stake of 100, RED with a heart drawn gives 200, HEART with a heart gives 400, and a miss
        /// leaves 0.
        /// </summary>
        public static void draw(int choice)
        {
            // With nothing to gamble, no card is drawn or recorded.
            if (last_awarded_amount == 0)
            {
                return;
            }

            // The drawn card is a single suit bit. With cheat on, it becomes the choice itself, so
            // any choice is an exact match and pays four times the stake.
            cardDrawn = 1 << RandomSet.singleInRange(0, 3);
            if (cheat)
            {
                cardDrawn = choice;
            }

            // Every draw is appended to cardList, and nothing in this class clears it.
            cardList.Add(cardDrawn);
            
            if ((choice & cardDrawn) != 0)
            {
                winLoss = last_awarded_amount * 2;
                if ((choice ^ cardDrawn) == 0)
                {
                    winLoss *= 2;
                }
                // The doubled amount becomes the new stake, so repeated wins compound until a miss
                // zeroes it.
                last_awarded_amount = winLoss;
            }
            else
            {
                last_awarded_amount = 0;
            }
        }

        public static void CheatToggle()
        {
            if (!cheat)
            {
                cheat = true;
            }
            else
            {
                cheat = false;
            }
        }
    }

}
