/*
 * Builds the club leaderboard screen. Awake requests leaderboards from ClubManager. On success,
 * plates are created from ClubStat rows into the top-three, your-rank and top-ten tables, each
 * plate named for sort order, and the view recenters on the player's own club. On failure the
 * parent object is hidden.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Collection of data used by UIClubCompetitiveRanking
/// </summary>
public class ClubStat
{
    public int rank;
    public string name;
    public int points;
    public bool myClub;
	
	/// <summary>
	/// A value of zero or less is displayed as "-" by UIClubRankPlate.
	/// </summary>
	public int prizePoints = 0;

    public ClubStat(int rank, string name, int points, bool myClub, int prizePoints = 0)
    {
        this.rank = rank;
        this.name = name;
        this.points = points;
        this.myClub = myClub;
		this.prizePoints = prizePoints;
    }
}

/// <summary>
/// Passed in club rank info is then instatiated on Init
/// </summary>
public class UIClubCompetitiveRanking : MonoBehaviour
{
    [SerializeField] private GameObject ClubRankPlatePrefab;
    [SerializeField] private UITable TopThreeGrid;
    [SerializeField] private UITable YourRankGrid;
    [SerializeField] private UITable TopTenGrid;
    [SerializeField] private GameObject childTween;

    private void Awake()
    {
		ClubManager.GetLeaderboards(LeaderboardSyncCallback);
        
    }

    private void LeaderboardSyncCallback(bool success)
    {
        if (success)
        {
            SetupPlates();
            NGUITools.SetActive(childTween, true);
        }
        else
        {
            // Hides the whole parent panel instead of showing an empty board.
            NGUITools.SetActive(transform.parent.gameObject, false);
        }
    }

    private void SetupPlates()
    {
        ClearPlates(TopThreeGrid);
        ClearPlates(YourRankGrid);
		
        CreatePlates(ClubManager.getLeaderboardTop(3), TopThreeGrid, true); //Top 3
        CreatePlates(ClubManager.leaderboard, YourRankGrid);
        CreatePlates(ClubManager.getLeaderboardTop(10), TopTenGrid, true); // Top 10 List.
    }

    public void CreatePlates(System.Collections.Generic.List<ClubStat> clubsList, UITable grid, bool defaultSprite = false)
    {
        int size = clubsList.Count;
        for (int i = 0; i < size; i++)
        {
            GameObject obj = NGUITools.AddChild(grid.gameObject, ClubRankPlatePrefab, false);
            UIClubRankPlate plate = obj.GetComponent<UIClubRankPlate>();

            plate.gameObject.name = i.ToString("000") + "_ClubRankPlate";//The XXX_ makes the grids sort by 001, 002... (without it 001, 011, 021, 101, 111...)

            // Plates in a top list all use the gradient tile, while other lists alternate: odd
            // indices get tile_color_01 and even ones tile_color_02. UIClubRankPlate overrides
            // both for the player's club.
            string tileBG = "tile_gradient_01";
            if(!defaultSprite)
            {
                if(i % 2 != 0)
                {
                    tileBG = "tile_color_01";
                }
                else
                {
                    tileBG = "tile_color_02";
                }
            }
			
			plate.Init(clubsList[i], tileBG);
            // Repositions after each plate so it is laid out before any recentering on the
            // player's club.
            grid.Reposition();

            if (clubsList[i].myClub)
            {
                // Recentering happens only when the table has a UICenterOnTarget component.
                UICenterOnTarget centerOnTargetScript = grid.GetComponent<UICenterOnTarget>();
                 if( null != centerOnTargetScript)
                    {
                    centerOnTargetScript.RecenterOnGameObject(obj);
                    }
            }
        }
    }

    public void ClearPlates(UITable grid)
    {
        if (grid.children.Count <= 0)
        {
            return;
        }

        // Destroys children in list order and stops at the first null entry, leaving any later
        // children in place.
        for (int i = 0; i < grid.children.Count; i++)
        {
            if (grid.children[i] == null)
                return;
            NGUITools.Destroy(grid.children[i].gameObject);
        }
    }
}
