using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's conversation with its server, over App.ApiRequester. A data flush posts the player's
/// state; the answer brings the server's view of the player, pending awards and data updates,
/// which are applied before "OnServerResponded" is posted ("OnServerFailed" when it fails). Awards
/// are paid here when cashed out, so they are tracked as "Award" gains.
/// </summary>
public class ServerHandler
{
	public const string FLUSH_PATH = "/data/flush";
	public const string IMPORT_PATH = "/data/import";
	public const string CASH_OUT_PATH = "/awards/cashout";
	private const int TIMEOUT = 10;

	private static ServerHandler instance;
	private static List<Award> awards = new List<Award>();

	// Awards paid here whose cash out the server has not confirmed yet; an answer that still
	// lists them does not bring them back.
	private HashSet<string> cashedOut = new HashSet<string>();
	private bool flushPending;

	public static ServerHandler Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ServerHandler();
			}
			return instance;
		}
	}

	/// <summary>
	/// Awards from the last server answer that are not cashed out yet.
	/// </summary>
	public static List<Award> Awards
	{
		get { return awards; }
	}

	/// <summary>
	/// Posts the player's data. Without force the call is skipped while an earlier flush is still
	/// waiting for its answer; a forced flush (going to the background, new data to send) is always
	/// posted.
	/// </summary>
	public void RequestDataFlush(bool force = true)
	{
		if (App.ApiRequester == null || (flushPending && !force))
		{
			return;
		}
		Player player = App.Player;
		Dictionary<string, object> data = PlayerKey(player);
		data.Add("user", player.Encode());
		data.Add("device", player.GetDeviceProperties());
		flushPending = true;
		App.ApiRequester.DoPost(FLUSH_PATH, data, OnFlushAnswer, TIMEOUT, false, false);
	}

	/// <summary>
	/// Asks the server to copy the progress of the account with this support id and link code to
	/// this player. Posts "OnServerImportResponded" (then "OnServerResponded") or
	/// "OnServerImportFailed".
	/// </summary>
	public void importProgress(string supportId, string linkCode)
	{
		if (App.ApiRequester == null)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnServerImportFailed");
			return;
		}
		Dictionary<string, object> data = PlayerKey(App.Player);
		data.Add("import_support", supportId);
		data.Add("import_link_code", linkCode);
		App.ApiRequester.DoPost(IMPORT_PATH, data, OnImportAnswer, TIMEOUT, false, false);
	}

	/// <summary>
	/// Pays a pending award to the player, drops it from Awards and tells the server. Unknown ids
	/// are ignored, so an award is paid once.
	/// </summary>
	public void CashOutAward(string id)
	{
		Award award = awards.Find(a => a.id == id);
		if (award == null)
		{
			return;
		}
		awards.Remove(award);
		cashedOut.Add(id);
		Pay(award);
		App.Player.SaveState();
		if (App.ApiRequester != null)
		{
			Dictionary<string, object> data = PlayerKey(App.Player);
			data.Add("award_id", id);
			App.ApiRequester.DoPost(CASH_OUT_PATH, data, (string path, Dictionary<string, object> answer) =>
			{
				if (answer != null)
				{
					cashedOut.Remove(id);
				}
			}, TIMEOUT, false, false);
		}
	}

	private static Dictionary<string, object> PlayerKey(Player player)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("uuid", player.uuid);
		data.Add("id", player.id);
		data.Add("support", player.support);
		return data;
	}

	private void Pay(Award award)
	{
		Player player = App.Player;
		switch (string.IsNullOrEmpty(award.kind) ? "credits" : award.kind)
		{
		case "credits":
			player.AddCredits(award.amount, true);
			break;
		case "coins":
		case "alternate_credits":
			player.AddCoins(award.amount, true);
			break;
		case "keys":
			player.AddKeys(award.amount, true);
			break;
		case "powerups":
			player.AddPowerups(award.amount, true);
			break;
		default:
			Debug.Log("ServerHandler: award " + award.id + " of kind " + award.kind + " has nothing to pay");
			break;
		}
	}

	private void OnFlushAnswer(string path, Dictionary<string, object> answer)
	{
		flushPending = false;
		if (answer == null)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnServerFailed");
			return;
		}
		Apply(answer);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnServerResponded");
	}

	private void OnImportAnswer(string path, Dictionary<string, object> answer)
	{
		if (answer == null || !answer.ContainsKey(App.USERS) || !(answer[App.USERS] is IDictionary))
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnServerImportFailed");
			return;
		}
		// The imported account replaces local progress whatever its level.
		App.Player.forceUpdateFromServer = true;
		Apply(answer);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnServerImportResponded");
		NotificationCenter.DefaultCenter.PostNotification(this, "OnServerResponded");
	}

	/// <summary>
	/// "users": the player as the server has it (Player.UpdateData decides what is taken);
	/// "awards": the pending awards; data keys (knobs, specials ...) go to App.Storage.
	/// </summary>
	private void Apply(Dictionary<string, object> answer)
	{
		IDictionary user = answer.ContainsKey(App.USERS) ? answer[App.USERS] as IDictionary : null;
		if (user != null)
		{
			App.Player.UpdateData(user);
		}
		IList list = answer.ContainsKey("awards") ? answer["awards"] as IList : null;
		if (list != null)
		{
			awards.Clear();
			foreach (object item in list)
			{
				Award award = Award.FromData(item as IDictionary);
				if (award != null && !cashedOut.Contains(award.id))
				{
					awards.Add(award);
				}
			}
		}
		if (App.Storage != null)
		{
			App.Storage.updateFromServer(answer);
		}
	}
}
