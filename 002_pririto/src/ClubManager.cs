using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using pririto.storage;

/// <summary>
/// The player's club, kept by the game server. The game earns club points for actions
/// (contribute); they are held locally until the next sync, which sends them with the players
/// commended since, and reads back the club's standing, its ranked members, the bonuses
/// available to collect and the commendations. Leaderboards of all clubs come from a separate
/// request.
/// </summary>
public static class ClubManager
{
	const string SYNC_PATH = "/api/clubs/sync";
	const string LEADERBOARD_PATH = "/api/clubs/leaderboards";
	const string COLLECT_PATH = "/api/clubs/collect";
	const string PENDING_KEY = "club_pending_contribution";
	const int TIMEOUT = 10;

	// Club points earned per action.
	public static int ClubPointsEarned_BigWin = 10;
	public static int ClubPointsEarned_CollectBonus = 25;
	public static int ClubPointsEarned_LevelUp = 50;
	// Points per whole dollar of a purchase.
	public static int ClubPointsEarned_PurchaseMultiplier = 10;

	public static string clubName = string.Empty;
	public static int clubScore;
	public static int clubRank;
	public static int clubUserRank;
	public static int clubUserContribution;
	public static int clubUserCount;
	public static int lastThreshold;
	public static int nextThreshold = 1;
	public static int nextReward;
	// True when the club day changed since the previous sync (a daily report is due).
	public static bool hasRolledOver;

	public static int availableYesterdayClubMilestoneBonus;
	public static int availableClubRankBonus;
	public static int availableClubMilestoneBonus;
	public static int availableClubMvpBonus;

	// Members by contribution; each has "name", "avatar", "contribution", "vip" and "me". Null
	// until the first successful sync.
	public static List<Dictionary<string, object>> rankedClubUsers;
	public static List<Commendable> commendables = new List<Commendable>();
	public static List<Commendation> commendations = new List<Commendation>();
	public static List<string> commendedIdsToSync = new List<string>();

	// The clubs around the player's club, and all clubs from the top.
	public static List<ClubStat> leaderboard = new List<ClubStat>();
	static List<ClubStat> topClubs = new List<ClubStat>();

	static DateTime clubDayEnd = DateTime.UtcNow;
	static bool syncing;
	static List<Action<bool>> syncCallbacks = new List<Action<bool>>();
	static List<UIClubButton> syncButtons = new List<UIClubButton>();

	public static TimeSpan clubDayCountdown
	{
		get
		{
			TimeSpan left = clubDayEnd - DateTime.UtcNow;
			return left > TimeSpan.Zero ? left : TimeSpan.Zero;
		}
	}

	static int pendingContribution
	{
		get { return PlayerPrefs.GetInt(PENDING_KEY, 0); }
		set { PlayerPrefs.SetInt(PENDING_KEY, value); }
	}

	public static void contribute(int points, ContributionCondition condition)
	{
		contribute(points, condition, false, false, 0, 1);
	}

	public static void contribute(int points, ContributionCondition condition, bool syncNow)
	{
		contribute(points, condition, syncNow, false, 0, 1);
	}

	/// <summary>
	/// Adds club points for an action. They count locally at once and are sent with the next sync;
	/// syncNow (or a NONE call, made at the end of a round) sends them now. notify, priority and
	/// count are taken for the callers' club score popup, which this game does not have.
	/// </summary>
	public static void contribute(int points, ContributionCondition condition, bool syncNow, bool notify, int priority, int count = 1)
	{
		if (points > 0)
		{
			pendingContribution += points;
			clubScore += points;
			clubUserContribution += points;
			PlayerPrefs.Save();
		}
		if ((syncNow || condition == ContributionCondition.NONE) && pendingContribution > 0)
			sync(null);
	}

	/// <summary>Thanks a club member; the id goes to the server with the next sync.</summary>
	public static void commend(string id)
	{
		if (!commendedIdsToSync.Contains(id))
			commendedIdsToSync.Add(id);
	}

	public static void sync(Action<bool> callback)
	{
		sync(callback, null, false);
	}

	/// <summary>
	/// Sends the pending points and commendations and reads the club back. The callback and the
	/// button are told the result; full also asks for the member list.
	/// </summary>
	public static void sync(Action<bool> callback, UIClubButton button, bool full)
	{
		if (callback != null)
			syncCallbacks.Add(callback);
		if (button != null)
			syncButtons.Add(button);
		if (syncing)
			return;
		syncing = true;

		int sent = pendingContribution;
		List<string> commended = new List<string>(commendedIdsToSync);
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("user_public_id", App.Player.id);
		data.Add("name", App.Player.Properties.profile_name);
		data.Add("avatar", App.Player.Properties.profile_avatar_id);
		data.Add("contribution", sent);
		data.Add("commended", commended);
		data.Add("full", full);
		App.ApiRequester.DoPost(SYNC_PATH, data, delegate(string method, Dictionary<string, object> response)
		{
			syncing = false;
			bool success = response != null && !response.ContainsKey("error");
			if (success)
			{
				pendingContribution = Math.Max(0, pendingContribution - sent);
				PlayerPrefs.Save();
				foreach (string id in commended)
					commendedIdsToSync.Remove(id);
				readClub(new JsonDictionary(response));
			}
			finishSync(success);
		}, TIMEOUT, false, false);
	}

	static void finishSync(bool success)
	{
		List<Action<bool>> callbacks = new List<Action<bool>>(syncCallbacks);
		List<UIClubButton> buttons = new List<UIClubButton>(syncButtons);
		syncCallbacks.Clear();
		syncButtons.Clear();
		bool rewards = availableYesterdayClubMilestoneBonus > 0 || availableClubRankBonus > 0 || availableClubMilestoneBonus > 0 ||
			availableClubMvpBonus > 0 || commendables.Count > 0 || commendations.Count > 0;
		foreach (Action<bool> cb in callbacks)
			cb(success);
		foreach (UIClubButton b in buttons)
		{
			if (b != null)
				b.callback(success, rewards);
		}
	}

	static void readClub(JsonDictionary club)
	{
		clubName = club.getString("club_name", clubName);
		// Points earned while the request was out stay counted on top of the server's values.
		clubScore = club.getInt("club_score", 0) + pendingContribution;
		clubRank = club.getInt("club_rank", 0);
		clubUserRank = club.getInt("user_rank", 0);
		clubUserContribution = club.getInt("user_contribution", 0) + pendingContribution;
		clubUserCount = club.getInt("user_count", 0);
		lastThreshold = club.getInt("last_threshold", 0);
		nextThreshold = Math.Max(lastThreshold + 1, club.getInt("next_threshold", lastThreshold + 1));
		nextReward = club.getInt("next_reward", 0);
		hasRolledOver = club.getBool("rolled_over");
		clubDayEnd = DateTime.UtcNow.AddSeconds(club.getInt("day_ends_in", 0));
		availableYesterdayClubMilestoneBonus = club.getInt("yesterday_milestone_bonus", 0);
		availableClubRankBonus = club.getInt("rank_bonus", 0);
		availableClubMilestoneBonus = club.getInt("milestone_bonus", 0);
		availableClubMvpBonus = club.getInt("mvp_bonus", 0);

		List<object> users = club.getList("users");
		if (users != null)
		{
			rankedClubUsers = new List<Dictionary<string, object>>();
			foreach (object o in users)
			{
				JsonDictionary u = toJson(o);
				if (u == null)
					continue;
				Dictionary<string, object> user = new Dictionary<string, object>();
				user.Add(UIClub.nameKey, u.getString("name", string.Empty));
				user.Add(UIClub.avatarKey, u.getInt("avatar", 0));
				user.Add(UIClub.contributionKey, u.getInt("contribution", 0));
				user.Add(UIClub.vipKey, u.getInt("vip", 0));
				user.Add(UIClub.meKey, u.getString("id", string.Empty) == App.Player.id);
				rankedClubUsers.Add(user);
			}
		}
		else if (rankedClubUsers == null)
		{
			rankedClubUsers = new List<Dictionary<string, object>>();
		}

		List<object> list = club.getList("commendables");
		if (list != null)
		{
			commendables.Clear();
			foreach (object o in list)
			{
				JsonDictionary c = toJson(o);
				if (c != null && !commendedIdsToSync.Contains(c.getString("id", string.Empty)))
					commendables.Add(new Commendable(c.getString("id", string.Empty), c.getString("name", string.Empty), c.getInt("contribution", 0), c.getInt("avatar", 0)));
			}
		}
		list = club.getList("commendations");
		if (list != null)
		{
			commendations.Clear();
			foreach (object o in list)
			{
				JsonDictionary c = toJson(o);
				if (c != null)
					commendations.Add(new Commendation(c.getString("name", string.Empty), c.getInt("contribution", 0), c.getInt("group", 0)));
			}
		}
	}

	static JsonDictionary toJson(object o)
	{
		IDictionary d = o as IDictionary;
		return d == null ? null : new JsonDictionary(d);
	}

	/// <summary>Reads the club leaderboards: "clubs" from the top and "around" the player's club.</summary>
	public static void GetLeaderboards(Action<bool> callback)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("user_public_id", App.Player.id);
		App.ApiRequester.DoPost(LEADERBOARD_PATH, data, delegate(string method, Dictionary<string, object> response)
		{
			bool success = response != null && !response.ContainsKey("error");
			if (success)
			{
				JsonDictionary json = new JsonDictionary(response);
				topClubs = readClubs(json.getList("clubs"));
				leaderboard = readClubs(json.getList("around"));
			}
			if (callback != null)
				callback(success);
		}, TIMEOUT, false, false);
	}

	static List<ClubStat> readClubs(List<object> list)
	{
		List<ClubStat> clubs = new List<ClubStat>();
		if (list == null)
			return clubs;
		foreach (object o in list)
		{
			JsonDictionary c = toJson(o);
			if (c != null)
				clubs.Add(new ClubStat(c.getInt("rank", 0), c.getString("name", string.Empty), c.getInt("points", 0), c.getBool("mine"), c.getInt("prize", 0)));
		}
		clubs.Sort((a, b) => a.rank.CompareTo(b.rank));
		return clubs;
	}

	/// <summary>The first count clubs of the leaderboard.</summary>
	public static List<ClubStat> getLeaderboardTop(int count)
	{
		return topClubs.GetRange(0, Math.Min(count, topClubs.Count));
	}

	// The caller pays the credits; these clear the bonus and tell the server it was taken.
	public static void collectedYesterdayClubMilestoneBonus()
	{
		availableYesterdayClubMilestoneBonus = 0;
		collected("yesterday_milestone");
	}

	public static void collectedClubRankBonus()
	{
		availableClubRankBonus = 0;
		collected("rank");
	}

	public static void collectedClubMilestoneBonus()
	{
		availableClubMilestoneBonus = 0;
		collected("milestone");
	}

	public static void collectedClubMvpBonus()
	{
		availableClubMvpBonus = 0;
		collected("mvp");
	}

	static void collected(string bonus)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("user_public_id", App.Player.id);
		data.Add("bonus", bonus);
		App.ApiRequester.DoPost(COLLECT_PATH, data, delegate(string method, Dictionary<string, object> response)
		{
			if (response == null)
				Debug.LogWarning("ClubManager: collecting the " + bonus + " bonus was not confirmed by the server");
		}, TIMEOUT, false, false);
	}
}
