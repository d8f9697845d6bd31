// Covers: profile (avatar choice, name edit), player card, news flash, daily reminders, help, settings toggles, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using pririto.plugins;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests share the booted game through the "game" collection, so most of them put back, in a
/// finally block, the player fields, prefs and windows they change.
/// </summary>
[Collection("game")]
public class ProfileAndSettingsTests
{
	readonly BootedGame game;
	/// <summary>
	/// These are the root objects Make created without a parent. DestroyMade destroys them, and
	/// their children go with them.
	/// </summary>
	readonly List<GameObject> made = new List<GameObject>();

	public ProfileAndSettingsTests(BootedGame game) { this.game = game; }

	/// <summary>A scene object, inactive until the test has set its fields.</summary>
	GameObject Make(string name, GameObject parent = null)
	{
		// A child is parented and left active, and only a root starts inactive. The components on
		// the whole tree therefore get their Awake and OnEnable only when the test activates the
		// root, after it has filled every field.
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		else { go.SetActive(false); made.Add(go); }
		return go;
	}

	/// <summary>
	/// The list is never cleared. xUnit builds a new class instance for each test, so each test
	/// starts with an empty list.
	/// </summary>
	void DestroyMade()
	{
		foreach (GameObject go in made) UnityEngine.Object.DestroyImmediate(go);
	}

	/// <summary>A server answer to a data flush, waited for.</summary>
	static void FlushAndWait()
	{
		// The counter is registered before the flush is requested, so an answer that arrives
		// during the request is still counted. Forget in finally unregisters it even when the wait
		// fails.
		NoteCounter counter = NoteCounter.Observe("OnServerResponded");
		try
		{
			ServerHandler.Instance.RequestDataFlush(true);
			// The wait's result is asserted, so a server that does not answer within the limit
			// fails the test instead of letting it go on.
			Assert.True(BootedGame.RunUntil(() => counter.Received.Contains("OnServerResponded"), 600));
		}
		finally { NoteCounter.Forget(counter, "OnServerResponded"); }
	}

	[Fact]
	public void PickingAnAvatarFromTheGridSavesItsIndexAndShowsIt()
	{
		// The avatar index is put back and saved in finally.
		int saved = App.Player.Properties.profile_avatar_id;
		UIAtlas atlas = Make("avatar-atlas").AddComponent<UIAtlas>();
		// The atlas has "bigstar" between the avatar sprites. The grid assertion below expects
		// only the av sprites, in atlas order, so slot index 2 shows "av2".
		atlas.spriteList = new[] { "av0", "bigstar", "av1", "av2" }.Select(n => new UIAtlas.Sprite { name = n }).ToList();
		try
		{
			GameObject managerObject = Make("avatar-manager");
			AvatarManager manager = managerObject.AddComponent<AvatarManager>();
			manager.avatarAtlas = atlas;
			manager.playerIcon = Make("player-icon", managerObject).AddComponent<UISprite>();
			// The selection object is a child of the manager, so it becomes active with the
			// manager root; the click is expected to hide it again.
			manager.avatarSelection = Make("avatar-selection", managerObject);
			// The slot prefab: a slot whose icon sprite uses the avatar atlas.
			GameObject slotPrefab = Make("avatar-slot");
			AvatarSlot slot = slotPrefab.AddComponent<AvatarSlot>();
			slot.icon = Make("icon", slotPrefab).AddComponent<UISprite>();
			slot.icon.atlas = atlas;
			slot.icon.spriteName = "av0";
			// The grid sits under the selection object, so the populator wakes only when the
			// manager root is activated.
			AvatarPopulator populator = Make("grid", manager.avatarSelection).AddComponent<AvatarPopulator>();
			populator.grid = populator.gameObject.AddComponent<UIGrid>();
			populator.prefab = slotPrefab;
			// The edit-profile object is an inactive root; the slot click is expected to activate
			// it.
			populator.editProfile = Make("edit-profile");
			managerObject.SetActive(true);
			// The condition is never true, so this simply runs three steps to let the new
			// components start before the assertions.
			BootedGame.RunUntil(() => false, 3);

			Assert.Equal(new[] { "av0", "av1", "av2" }, populator.avatarSlots.Select(s => s.icon.spriteName).ToArray());
			// The third slot is clicked. It should save index 2, show "av2" on the player icon,
			// close the selection and open the profile edit.
			populator.avatarSlots[2].gameObject.SendMessage("OnClick");

			Assert.Equal(2, App.Player.Properties.profile_avatar_id);
			Assert.Equal("av2", manager.playerIcon.spriteName);
			Assert.False(manager.avatarSelection.activeSelf);
			Assert.True(populator.editProfile.activeSelf);
		}
		finally
		{
			DestroyMade();
			App.Player.Properties.profile_avatar_id = saved;
			// The running player is saved after the index is restored, so the stored state matches
			// it again.
			App.Player.SaveState();
		}
	}

	[Fact]
	public void EditingTheProfileNameSavesWhatThePlayerTyped()
	{
		string saved = App.Player.Properties.profile_name;
		try
		{
			GameObject panel = Make("clubs-profile");
			UIClubsProfile profile = panel.AddComponent<UIClubsProfile>();
			profile.playerAvatar = Make("avatar", panel).AddComponent<UISprite>();
			profile.nameLabel = Make("name", panel).AddComponent<UILabel>();
			profile.totalEarnedLabel = Make("earned", panel).AddComponent<UILabel>();
			// The edit/save button is the name field: its caption is the field's label.
			GameObject button = Make("edit-button", panel);
			// The name field and the edit/save button are one object. UIInput takes the tap, and
			// UIButtonMessage forwards it to the panel under a function name that the panel
			// changes between taps.
			profile.editButton = button.AddComponent<UIInput>();
			profile.editButton.label = Make("caption", button).AddComponent<UILabel>();
			Make("background", button).AddComponent<UISlicedSprite>();
			UIButtonMessage message = button.AddComponent<UIButtonMessage>();
			message.target = panel;
			panel.SetActive(true);

			// A tap selects the field and opens the edit; the player types; a second tap saves.
			UICamera.selectedObject = button;
			// The button is made NGUI's selected object before the click, as a real tap would
			// select it.
			button.SendMessage("OnClick");
			// After the first tap, the message points at the save handler, which shows that the
			// panel is now in edit mode.
			Assert.Equal("OnSaveButton", message.functionName);
			// The text is set directly on the field, as typing would set it.
			profile.editButton.text = "Ann";
			button.SendMessage("OnClick");

			Assert.Equal("Ann", App.Player.Properties.profile_name);
			Assert.Equal("Ann", profile.nameLabel.text);
			// The second tap saves the name and points the message back at the edit handler, so a
			// third tap would start a new edit.
			Assert.Equal("OnEditButton", message.functionName);
		}
		finally
		{
			DestroyMade();
			App.Player.Properties.profile_name = saved;
			App.Player.SaveState();
		}
	}

	[Fact]
	public void TheSmallPlayerCardLabelsThePlayersCurrentTierStep()
	{
		// Total purchase is set to 250, between two tier steps, and put back in finally.
		float total = App.Player.TotalPurchase;
		App.Player.TotalPurchase = 250f;
		try
		{
			GameObject card = Make("player-card");
			UIPlayerCard playerCard = card.AddComponent<UIPlayerCard>();
			playerCard.isSmall = true;
			playerCard.progressBar = Make("bar", card).AddComponent<UISlider>();
			playerCard.progressBar.foreground = Make("foreground", card).transform;
			playerCard.totalSpentLabel = Make("spent", card).AddComponent<UILabel>();
			playerCard.barForegroundSprite = Make("bar-sprite", card).AddComponent<UISprite>();
			playerCard.background = Make("background", card).transform;
			// The six tier colors are all default; the test checks only the labels.
			playerCard.tierColors = new Color[6];
			// The two entries of each label pair are the lower and upper ends of the current tier
			// step.
			playerCard.amountLabels = new[] { Make("from", card).AddComponent<UILabel>(), Make("to", card).AddComponent<UILabel>() };
			playerCard.percentLabels = new[] { Make("from%", card).AddComponent<UILabel>(), Make("to%", card).AddComponent<UILabel>() };
			card.SetActive(true);

			// 250 spent: the tiers of 200 (25%) and 300 (50%) of the shipped knobs.
			Assert.Equal(new[] { "$200", "$300" }, playerCard.amountLabels.Select(l => l.text).ToArray());
			Assert.Equal(new[] { "25%", "50%" }, playerCard.percentLabels.Select(l => l.text).ToArray());
		}
		finally
		{
			DestroyMade();
			App.Player.TotalPurchase = total;
		}
	}

	[Fact]
	public void ANewsFlashTheServerSendsIsShownOnce()
	{
		string message = "Double daubs all weekend";
		string data = Path.GetTempFileName();
		// The temp file is the server's data, with a news_flash knob whose expiration is two days
		// ahead in UTC, written in the sortable "s" format. The flash has therefore not expired
		// when the game reads it.
		File.WriteAllText(data, "{\"data\": {\"knobs\": {\"news_flash\": {\"message\": \"" + message + "\", \"expiration\": \"" + DateTime.UtcNow.AddDays(2).ToString("s") + "\"}}}}");
		// networkManager is a private static field of App. The test swaps it for a requester aimed
		// at the local server, puts the old one back right after the flush, and again in finally.
		FieldInfo field = typeof(App).GetField("networkManager", BindingFlags.NonPublic | BindingFlags.Static);
		object requester = field.GetValue(null);
		decimal experience = App.Player.experience;
		// Experience is raised to at least 1 and put back in finally.
		App.Player.experience = Math.Max(experience, 1);
		ErrorPopup popup = null;
		try
		{
			using (GameServer server = GameServer.Start(data))
			{
				// No NetworkThreadingHandler may still exist, so no earlier request is running
				// when the requester is swapped.
				Assert.True(BootedGame.RunUntil(() => UnityEngine.Object.FindObjectsOfType<NetworkThreadingHandler>().Length == 0, 600));
				field.SetValue(null, new JsonApiRequester(server.Url, false));
				FlushAndWait();
				field.SetValue(null, requester);
			}
			popup = ConnectionlessPopupManager.GetWindow<ErrorPopup>();
			Assert.True(BootedGame.RunUntil(() => popup.gameObject.activeSelf, 60));
			Assert.Equal(message, popup.messageLabel.text);
			// The flash is recorded as message.GetHashCode(). string hashes are stable within one
			// process, and within one process is all this comparison needs.
			Assert.Equal(message.GetHashCode(), App.Player.PLAYER_STATS["new_flash_hash"]);

			// Seen once: the next answer does not show it again.
			NGUITools.SetActive(popup.gameObject, false);
			// The second flush goes through the restored requester. The ten idle steps that follow
			// give a popup time to appear before the test asserts that it stayed hidden.
			FlushAndWait();
			BootedGame.RunUntil(() => false, 10);
			Assert.False(popup.gameObject.activeSelf);
		}
		finally
		{
			field.SetValue(null, requester);
			// The pref, the stat, the experience and the requester are all put back before the
			// player is saved, so later tests see no flash as already seen.
			PlayerPrefs.DeleteKey("news_flash");
			App.Player.PLAYER_STATS.Remove("new_flash_hash");
			App.Player.experience = experience;
			App.Player.SaveState();
			if (popup != null) NGUITools.SetActive(popup.gameObject, false);
			File.Delete(data);
		}
	}

	[Fact]
	public void TheDailyRemindersStayScheduledAfterAServerAnswer()
	{
		PlayerPrefs.DeleteKey("notifications_lastschedule");
		LocalNotificationsComponent component = (LocalNotificationsComponent)App.GetComponent(typeof(LocalNotificationsComponent));
		component.initializeOnMainThread();
		List<DateTime> reminders = LocalNotificationsPlugin.Scheduled.Where(n => n.type == NotificationType.DAILY_REMINDER).Select(n => n.date).ToList();
		// Twenty reminders are expected, with UTC dates from day 2 through day 21. That span
		// covers twenty days, the same as the count.
		Assert.Equal(20, reminders.Count);

		FlushAndWait();

		// The dates must match in order and value after the flush, so a server answer neither
		// drops nor moves any reminder.
		Assert.Equal(reminders, LocalNotificationsPlugin.Scheduled.Where(n => n.type == NotificationType.DAILY_REMINDER).Select(n => n.date));
		// The minimum and maximum come from the list captured before the flush.
		Assert.Equal(DateTime.UtcNow.AddDays(2).Date, reminders.Min().Date);
		Assert.Equal(DateTime.UtcNow.AddDays(21).Date, reminders.Max().Date);
	}

	[Fact]
	public void TheSupportScreenGetsThePlayersCurrencies()
	{
		TrackingComponent tracking = null;
		// The wait covers both the tracking component and its Amplitude client, with the result
		// asserted.
		Assert.True(BootedGame.RunUntil(() => (tracking = App.GetComponent(typeof(TrackingComponent)) as TrackingComponent) != null && tracking.Amplitude != null, 300));
		GameObject help = Make("help-button");
		help.AddComponent<ButtonOpenHelpShift>();
		help.SetActive(true);
		try
		{
			help.SendMessage("OnClick");
			// NativePluginRecord keeps native calls as strings. The last one must be the support
			// call carrying credits, coins and keys, in that order.
			Assert.Equal("Helpshift.ShowSupport(Cr=" + App.Player.credits + " Co=" + App.Player.Properties.coins + " K=" + App.Player.Properties.keys + ")", NativePluginRecord.Calls.Last());
		}
		finally { DestroyMade(); }
	}

	[Fact]
	public void ASettingsToggleThatNotifiesNoOneIsStillRemembered()
	{
		// The key is used only by this test and is deleted before and after it.
		const string key = "test_settings_toggle";
		PlayerPrefs.DeleteKey(key);
		try
		{
			GameObject root = Make("sound-toggle");
			ToggleableButton toggle = root.AddComponent<ToggleableButton>();
			ButtonClickedEvent on = Make("on", root).AddComponent<ButtonClickedEvent>();
			ButtonClickedEvent off = Make("off", root).AddComponent<ButtonClickedEvent>();
			foreach (ButtonClickedEvent button in new[] { on, off })
				button.gameObject.AddComponent<UIButtonMessage>().functionName = "RaiseClicked";
			// HostSetup.Serialize sets the toggle's fields by their serialized names, before the
			// root is activated.
			HostSetup.Serialize(toggle, "OnButton", on);
			HostSetup.Serialize(toggle, "OffButton", off);
			HostSetup.Serialize(toggle, "isSavedState", true);
			HostSetup.Serialize(toggle, "savedStateKey", key);
			root.SetActive(true);
			// One step lets the toggle apply its starting state, in which the on button is shown.
			BootedGame.RunUntil(() => false, 1);
			Assert.True(on.gameObject.activeSelf);

			on.gameObject.SendMessage("OnClick");

			Assert.False(on.gameObject.activeSelf);
			// The default of 1 means a missing key would fail the check; a stored 0 shows the
			// click was saved.
			Assert.Equal(0, PlayerPrefs.GetInt(key, 1));
		}
		finally
		{
			DestroyMade();
			PlayerPrefs.DeleteKey(key);
		}
	}

	[Fact]
	public void BackWithNoWindowOpenAsksAndConfirmingQuitsAsTheQuitButtonSession()
	{
		TrackingComponent tracking = null;
		Assert.True(BootedGame.RunUntil(() => (tracking = App.GetComponent(typeof(TrackingComponent)) as TrackingComponent) != null && tracking.Amplitude != null, 300));
		WindowsManager windows = (WindowsManager)AbstractWindowsManager.Instance;
		// The test starts only once no window is active, which is the case it covers.
		Assert.True(BootedGame.RunUntil(() => windows.CurrentActiveWindow == null, 300));
		// QuitRequested is reset through reflection in finally, so later tests do not see a quit
		// request.
		PropertyInfo quit = typeof(Engine).GetProperty("QuitRequested");
		QuitConfirmPopup popup = null;
		GameObject confirm = null;
		try
		{
			// The back press is sent as the OnBack message to the BackButtonController singleton.
			MonoSingletonSelfGenerating<BackButtonController>.Instance.SendMessage("OnBack");
			popup = ConnectionlessPopupManager.GetWindow<QuitConfirmPopup>();
			Assert.True(BootedGame.RunUntil(() => popup.gameObject.activeSelf, 60));
			Assert.Same(popup.gameObject, windows.CurrentActiveWindow);

			// The popup's confirm button.
			confirm = Make("confirm", popup.gameObject);
			UIButtonMessage message = confirm.AddComponent<UIButtonMessage>();
			message.target = popup.gameObject;
			message.functionName = "OnConfirm";
			// The event count is taken before the click, so only events from the confirm are
			// searched.
			int tracked = tracking.Amplitude.Received.Count;
			confirm.SendMessage("OnClick");

			Assert.True(Engine.QuitRequested);
			// The quit must be tracked as an End Session event with Quit Button=True.
			Assert.Contains(tracking.Amplitude.Received.Skip(tracked), e => e.StartsWith("trackEvent: End Session Quit Button=True"));
		}
		finally
		{
			quit.SetValue(null, false);
			if (confirm != null) UnityEngine.Object.DestroyImmediate(confirm);
			if (popup != null) NGUITools.SetActive(popup.gameObject, false);
		}
	}
}
