/*
 * Produces simulated screen taps for an automated play session: each performAction call picks one
 * weighted action at random and returns a point inside that action's screen region. InitAutoPilot
 * must run first. It captures the screen size, creates empty action and weight lists and one
 * shared position object, and hands performAction to AutoPilot. A profile loader then fills the
 * two lists in step through Add. Every action writes into the shared position field and returns
 * it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AutoPilotBot
{
    private enum Profile
    {
        DUMB_USER,
        MACHINE_DRIVEN
    }

    /// <summary>
    /// Copied from Screen in InitVariables and zero until then, so every region computed before
    /// init collapses to the origin.
    /// </summary>
    public static int ScreenWidth;
    public static int ScreenHeight;

    private static AutoPilotPosition position;
    private static RandomSet random;
    private static List<Func<AutoPilotPosition>> actions;
    private static List<int> weights;

    private static int machineIndex;
    private static System.DateTime timeToSwitchMachine;
    private const double timePerMachine = 3;

    private static void InitVariables()
    {
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;

        actions = new List<Func<AutoPilotPosition>>();
        weights = new List<int>();
        position = new AutoPilotPosition();

        machineIndex = 0;
        timeToSwitchMachine = System.DateTime.Now;
    }

    public static void LoadMachineDrivenUser ()
    {
        Add(ClickSpin, weight: 100);
        Add(ClickMachine, weight: 20);
        Add(ClickCollect, weight: 10);
        Add(CloseWindow, weight: 50);
        Add(ClosePopups, weight: 50);
        Add(ClickBottomMenu, weight: 10);
    }

    public static void LoadDumbUser ()
    {
        Add(ClickSpin, weight: 20);
        Add(ClickMachine, weight: 20);
        Add(ClickCollect, weight: 10);
        Add(CloseWindow, weight: 20);
        Add(ClickBottomMenu, weight: 10);
        Add(ClickHome, weight: 10);
    }

    /// <summary>
    /// The action and weight lists are null until this runs, so it must precede any loader or
    /// performAction call.
    /// </summary>
    public static void InitAutoPilot()
    {
        InitVariables();
        AutoPilot.PerformAutoPilotBotAction = performAction;
    }

    /// <summary>
    /// Returns the loader without running it; the caller invokes it to fill the lists.
    /// </summary>
    public static Action LoadAutoPilotProfile ()
    {
        return LoadDumbUser;
    }

    /// <summary>
    /// Keeps actions and weights aligned by index, which performAction relies on; running a loader
    /// twice appends duplicates rather than replacing entries.
    /// </summary>
    private static void Add (Func<AutoPilotPosition> func, int weight = 1)
    {
        actions.Add(func);
        weights.Add(weight);
    }

    /// <summary>
    /// Rebuilds the RandomSet on every call from the current lists, so newly added actions take
    /// effect at once; the rolled index selects the action.
    /// </summary>
    public static AutoPilotPosition performAction ()
    {
        random = new RandomSet();
        for (int i = 0; i < actions.Count; i++)
        {
            random.add(i, weights[i]);
        }

        return actions[random.roll()].Invoke();
    }

    /// <summary>
    /// Leaves position untouched, so this repeats the previous tap point.
    /// </summary>
    private static AutoPilotPosition ClosePopups()
    {
        return position;
    }

    private static AutoPilotPosition ClickMachine()
    {
        // The int overload of Random.Range excludes the maximum, so X is a whole number from 0 to
        // ScreenWidth - 1.
        position.X = UnityEngine.Random.Range(0, ScreenWidth);
        // ScreenHeight / 2 is integer division: for a height of 1080 this gives 540, so Y falls
        // between 405 and 675.
        float yMin = (ScreenHeight / 2) * 0.75f;
        float yMax = (ScreenHeight / 2) * 1.25f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition ClickBottomMenu()
    {
        position.X = UnityEngine.Random.Range(0, ScreenWidth);
        // For a height of 1080, Y falls between 135 and 540.
        float yMin = (ScreenHeight / 2) * 0.25f;
        float yMax = (ScreenHeight / 2) * 1;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition ClickHome()
    {
        float xMin = ScreenWidth * 0;
        float xMax = ScreenWidth * 0.25f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        // The Y range spans one eighth of the height: 0 to 135 for a height of 1080.
        float yMin = (ScreenHeight / 2) * 0;
        float yMax = (ScreenHeight / 2) * 0.25f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition ClickSpin()
    {
        // The float overload includes both ends, so X can equal ScreenWidth exactly.
        float xMin = ScreenWidth * 0.85f;
        float xMax = ScreenWidth * 1;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0;
        float yMax = ScreenHeight * 0.25f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition ClickCollect()
    {
        float xMin = ScreenWidth * 0.5f;
        float xMax = ScreenWidth * 0.75f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0;
        float yMax = ScreenHeight * 0.25f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition CloseWindow()
    {
        float xMin = ScreenWidth * 0.5f;
        float xMax = ScreenWidth * 1;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.75f;
        float yMax = ScreenHeight * 0.90f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }
}
