// Covers the tutorials (the bingo powerup tutor, the slots max-bet bubble and its layout following) and the QA tools (the scripted debug panel and the AutoPilot bot).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The constructor's BootedGame argument comes from the "game" collection fixture, so these tests
/// share one booted game with the other tests in that collection and run one at a time; the tests
/// call its static RunUntil rather than keeping the instance.
/// </summary>
[Collection("game")]
public class TutorialsAndQaToolsTests
{
	public TutorialsAndQaToolsTests(BootedGame game) { }

	/// <summary>
	/// Parents the new object before setting its active state. Passing active false lets a test add
	/// components and fill their fields before Unity runs their Awake, which waits until the object
	/// is activated.
	/// </summary>
	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.SetActive(active);
		return child;
	}

	[Fact]
	public void TutorialsShowThePowerupTutorOnceFocusTheQueuedMaxBetButtonAndFollowTheLayout()
	{
		// Clearing the key makes the first ShowPowerupTutor behave as it does for a new player.
		// The finally block clears it again so later tests start the same way.
		PlayerPrefs.DeleteKey("POWERTUTOR");
		// The bingo screen's tutorial handler, its powerup button and the ball caller.
		GameObject bingo = new GameObject("BingoTutorials");
		GameObject layouts = new GameObject("TutorialLayouts");
		GameObject slots = new GameObject("SlotsTutorials");
		try
		{
			Powerup powerup = Child(bingo, "Powerup").AddComponent<Powerup>();
			// The hand clicker is expected to move to this world position, (3, 4, 0), when the
			// tutor opens.
			powerup.transform.position = new Vector3(3f, 4f, 0f);
			bingo.AddComponent<Balls>();
			TutorialHandler handler = bingo.AddComponent<TutorialHandler>();
			handler.tutorialPage = Child(bingo, "TutorialPage", false);
			handler.powerupHighlighter = Child(bingo, "PowerupHighlighter", false);
			handler.clickToUse = Child(bingo, "ClickToUse", false);
			handler.messageLabel = Child(bingo, "Message").AddComponent<UILabel>();
			handler.handClicker = Child(bingo, "Hand");
			handler.fromNode = Child(bingo, "FromNode").transform;
			handler.powerupRoot = Child(bingo, "PowerupRoot").transform;
			// An OnClick sent to the tutorial page is forwarded by UIButtonMessage to
			// HidePowerupTutor on the bingo object.
			UIButtonMessage close = handler.tutorialPage.AddComponent<UIButtonMessage>();
			close.target = bingo;
			close.functionName = "HidePowerupTutor";

			// A new player's first charged powerup opens the full tutor on the powerup.
			handler.ShowPowerupTutor();
			Assert.True(handler.tutorialPage.activeSelf);
			Assert.True(handler.powerupHighlighter.activeSelf);
			Assert.False(handler.clickToUse.activeSelf);
			Assert.Equal("Powerups improve your chance to call a BINGO.", handler.messageLabel.text);
			Assert.Equal(new Vector3(3f, 4f, 0f), handler.handClicker.transform.position);
			handler.tutorialPage.SendMessage("OnClick");
			Assert.False(handler.tutorialPage.activeSelf);
			// Once seen, a charged powerup only asks to be clicked.
			handler.ShowPowerupTutor();
			Assert.False(handler.tutorialPage.activeSelf);
			Assert.True(handler.clickToUse.activeSelf);
			// The bingo objects are destroyed now so their components stop running during the
			// slots part. Unity then makes the reference compare equal to null, and the finally
			// loop skips it.
			UnityEngine.Object.DestroyImmediate(bingo);

			// The slots screen: the layout manager, a re-laid grid and the tutorial manager with
			// its max-bet bubble.
			layouts.AddComponent<UISavedLayoutsManager>();
			GameObject gridObject = Child(slots, "Grid");
			UIGridOrientation orientation = gridObject.AddComponent<UIGridOrientation>();
			orientation.grid = gridObject.AddComponent<UIGrid>();
			orientation.panel = gridObject.AddComponent<UIPanel>();
			orientation.dragPanel = gridObject.AddComponent<UIDraggablePanel>();
			// With these widths and this landscape arrangement, portrait should give a vertical
			// grid whose cell width is 100, which the test checks after the rotation.
			orientation.widthPortrait = 100f;
			orientation.widthLandscape = 300f;
			orientation.landscapeView = UIGrid.Arrangement.Horizontal;

			// The manager's object starts inactive so every field below is set before the
			// manager's Awake runs. It is activated after the fields are filled.
			GameObject tutorials = Child(slots, "UITutorialManager", false);
			UITutorialManager manager = tutorials.AddComponent<UITutorialManager>();
			manager.panel = Child(tutorials, "Panel", false).AddComponent<UIPanel>();
			manager.windowBoxCollider = manager.panel.gameObject.AddComponent<BoxCollider>();
			manager.tweenAlphaBG = manager.panel.gameObject.AddComponent<TweenAlpha>();
			manager.phaser = Child(tutorials, "Phaser").AddComponent<ParticleSystem>();
			manager.lightPhaser = Child(tutorials, "LightPhaser").AddComponent<ParticleSystem>();
			GameObject controls = Child(slots, "Controls");
			manager.maxBetButton = Child(controls, "MaxBetButton");
			// This local position is checked again after the bubble closes, to show the button
			// went back where it was.
			manager.maxBetButton.transform.localPosition = new Vector3(10f, 20f, 0f);
			GameObject bubble = Child(tutorials, "MaxBetTutorial", false);
			TutorialAnimationHandle maxBet = bubble.AddComponent<TutorialAnimationHandle>();
			maxBet.starPosition = Child(bubble, "Star").AddComponent<TweenPosition>();
			maxBet.starColor = maxBet.starPosition.gameObject.AddComponent<TweenColor>();
			maxBet.windowScale = Child(bubble, "Window").AddComponent<TweenScale>();
			maxBet.pointA = Child(bubble, "PointA").transform;
			maxBet.pointB = Child(bubble, "PointB").transform;
			maxBet.windowTail = Child(bubble, "Tail");
			maxBet.windowCenterNode = Child(bubble, "Center").transform;
			manager.maxBetTutorial = maxBet;
			tutorials.SetActive(true);
			Engine.Step(); // the scene objects start

			// GameControlUI's betting tip queues the max-bet bubble; its window focuses the button.
			UITutorialManager.Instance.QueWindow(UITutorialManager.E_TYPE.MAXBET);
			// Focusing the button reparents it under the tutorial panel. RunUntil is given 30 as
			// its limit and reports whether the condition became true.
			Assert.True(BootedGame.RunUntil(() => manager.maxBetButton.transform.parent == manager.panel.transform, 30));
			Assert.True(bubble.activeSelf);
			Assert.True(manager.panel.gameObject.activeSelf);
			// A z of -15 places the focused button in front of the panel's other content.
			Assert.Equal(-15f, manager.maxBetButton.transform.localPosition.z);

			// Turning the device re-lays the grid and moves the bubble's star to its new start.
			UISavedLayoutType before = UISavedLayoutsManager.Instance.currentLayoutType;
			// PointA is moved before the rotation, so the relayout has to read the new point for
			// the star's start to equal (5, 6, 0).
			maxBet.pointA.localPosition = new Vector3(5f, 6f, 0f);
			Screen.orientation = ScreenOrientation.Portrait;
			Engine.Step();
			Assert.NotEqual(before, UISavedLayoutsManager.Instance.currentLayoutType);
			Assert.Equal(new Vector3(5f, 6f, 0f), maxBet.starPosition.from);
			Assert.Equal(UIGrid.Arrangement.Vertical, orientation.grid.arrangement);
			Assert.Equal(100f, orientation.grid.cellWidth);

			// A click after the opening animation closes the bubble and its window, and puts the
			// button back.
			BootedGame.RunUntil(() => false, 70);
			manager.panel.gameObject.SendMessage("OnClick");
			TutorialWindowHandle window = ConnectionlessPopupManager.GetWindow<TutorialWindowHandle>();
			Assert.True(BootedGame.RunUntil(() => !window.gameObject.activeSelf, 120));
			Assert.Same(controls.transform, manager.maxBetButton.transform.parent);
			Assert.Equal(new Vector3(10f, 20f, 0f), manager.maxBetButton.transform.localPosition);
		}
		finally
		{
			// The finally block restores the landscape orientation and the preference, then
			// destroys each object that is still alive.
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			PlayerPrefs.DeleteKey("POWERTUTOR");
			foreach (GameObject o in new[] { bingo, layouts, slots }) if (o != null) UnityEngine.Object.DestroyImmediate(o);
		}
	}

	[Fact]
	public void DebugPanelShowsThePlayersStatsAndItsButtonsChangeThem()
	{
		// The panel as the scene holds it: its content under the draggable root, which rests hidden.
		GameObject root = new GameObject("ScriptedDebugPanel");
		// The root starts inactive so ScriptedDebugPanel's Awake waits until its three fields are
		// assigned.
		root.SetActive(false);
		// Records whether a SlotsEngine existed before the test, so the finally block removes one
		// only if the panel created it.
		bool engineCreated = UnityEngine.Object.FindObjectOfType<SlotsEngine>() == null;
		// The original credit balance is kept so the finally block can put it back.
		decimal credits = App.Player.credits;
		try
		{
			ScriptedDebugPanel panel = root.AddComponent<ScriptedDebugPanel>();
			panel.draggableRoot = Child(root, "DraggableRoot", false).transform;
			panel.content = panel.draggableRoot.gameObject.AddComponent<ScriptedDebugPanelContent>();
			panel.panelCamera = Child(root, "PanelCamera", false);
			root.SetActive(true);

			panel.ShowDebugTweakPanel(true);
			Assert.True(panel.draggableRoot.gameObject.activeInHierarchy);
			Transform player = panel.draggableRoot.Find("Sections/Player");
			// The lambda reads the labels again on each call, including inactive ones, so later
			// asserts see the updated text.
			Func<string[]> labels = () => Array.ConvertAll(player.GetComponentsInChildren<UILabel>(true), l => l.text);
			Assert.Contains(credits.ToString(), labels());
			Assert.Contains(App.Player.Properties.coins.ToString(), labels());
			Assert.Contains(App.Player.level.ToString(), labels());

			// "+1" under Credits adds a credit and the labels follow.
			Array.Find(player.GetComponentsInChildren<UIEventListener>(true), l => l.name == "+1").SendMessage("OnClick");
			Assert.Equal(credits + 1, App.Player.credits);
			Assert.Contains((credits + 1).ToString(), labels());
		}
		finally
		{
			// Adding the difference between the saved and current credits puts the balance back,
			// for example -1 after the +1 click.
			App.Player.AddCredits(credits - App.Player.credits, true);
			UnityEngine.Object.DestroyImmediate(root);
			if (engineCreated && UnityEngine.Object.FindObjectOfType<SlotsEngine>() != null) UnityEngine.Object.DestroyImmediate(UnityEngine.Object.FindObjectOfType<SlotsEngine>().gameObject);
		}
	}

	[Fact]
	public void AutoPilotTapsTheLobbyUntilItPressesTheObjectItLooksForThenStopsAndTakesAScreenshot()
	{
		// The lobby under a UI camera (placed away from other scene objects): the room button in
		// the middle and the two arrows at the sides, where the bingo bot taps.
		GameObject lobby = new GameObject("AutoPilotLobby");
		// The far-off position keeps the camera's rays from hitting colliders of other scene
		// objects.
		lobby.transform.position = new Vector3(1000f, 1000f, 0f);
		GameObject pilot = new GameObject("AutoPilot");
		pilot.SetActive(false);
		List<string> pressed = new List<string>();
		try
		{
			GameObject uiCamera = Child(lobby, "UICamera");
			uiCamera.transform.localPosition = Vector3.zero;
			uiCamera.AddComponent<Camera>();
			uiCamera.AddComponent<UICamera>();
			// Each tuple holds the name, the local x and y, and the collider's width and height.
			foreach (var button in new[] { ("RoomButton", -0.18f, 0f, 1f, 0.2f), ("LeftArrow", -1.6f, -0.1f, 0.36f, 0.6f), ("RightArrow", 1.6f, -0.1f, 0.36f, 0.6f) })
			{
				GameObject go = Child(lobby, button.Item1);
				go.transform.localPosition = new Vector3(button.Item2, button.Item3, 0f);
				go.AddComponent<BoxCollider>().size = new Vector3(button.Item4, button.Item5, 1f);
				// Every click appends the name of the object that was clicked, so the list keeps
				// the order of presses.
				UIEventListener.Get(go).onClick += g => pressed.Add(g.name);
			}
			// A fixed seed makes the bot's random taps repeat the same way on each run.
			UnityEngine.Random.seed = 3;
			AutoPilot autoPilot = pilot.AddComponent<AutoPilot>();
			autoPilot.lookForThisName = "RoomButton";
			autoPilot.IsOn = true;
			BingoBot.InitAutoPilot();
			// The pilot's object is activated only after its target name, IsOn and the bingo bot
			// setup are in place.
			pilot.SetActive(true);

			Assert.True(BootedGame.RunUntil(() => pressed.Contains("RoomButton"), 3000));
			// Sixty more steps show that nothing is pressed after the target was found.
			BootedGame.RunUntil(() => false, 60);
			Assert.Equal("RoomButton", pressed[pressed.Count - 1]);
			Assert.Equal(1, pressed.Count(n => n == "RoomButton"));
			Assert.False(autoPilot.IsOn);
			Assert.Contains(Engine.DeviceCalls, c => c.StartsWith("Application.CaptureScreenshot(Autopilot_RoomButton_"));
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(pilot);
			UnityEngine.Object.DestroyImmediate(lobby);
			// These static fields outlive the destroyed component, so they are reset here to keep
			// the next test from inheriting a running pilot or a pending screenshot.
			AutoPilot.lookForThisNameStatic = null;
			AutoPilot.isOnStatic = AutoPilot.takeScreenStatic = false;
		}
	}
}
