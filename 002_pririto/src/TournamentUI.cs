/*
 * Pushes three players' rank, points and user flag into the first three TournamentPlayer rows and
 * remembers the user's rank for getUserRank. tournamentPlayers needs at least three entries, since
 * indexes 0–2 are written directly.
 */
using UnityEngine;

public class TournamentUI : MonoBehaviour {
    public TournamentPlayer[] tournamentPlayers;
    public Color[] winBorderColors;

    private int userRank;
    private int currColor;
    bool showBingoTime = false;
    private static float TIME_SHOW_BINGO = 3f;
    private int[] bingoNums = new int[4];

    public void updateTournamentPlayersUI(int player1Rank, int player1Points, bool player1User, int player2Rank, int player2Points, bool player2User, int player3Rank, int player3Points, bool player3User){
        tournamentPlayers[0].setPlayerRank(player1Rank, player1Points, player1User);
        tournamentPlayers[1].setPlayerRank(player2Rank, player2Points, player2User);
        tournamentPlayers[2].setPlayerRank(player3Rank, player3Points, player3User);

        // Scans every row, not only the three just set, and stops at the first user row; if no row
        // is flagged, userRank keeps its previous value.
        for (int i = 0; i < tournamentPlayers.Length; i++)
        {
            if (tournamentPlayers[i].getIsUser())
            {
                userRank = tournamentPlayers[i].getRank();
                break;
            }            
        }
    }

    public int getUserRank(){
        return userRank;
    }
}
