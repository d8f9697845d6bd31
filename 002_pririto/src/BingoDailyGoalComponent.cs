/*
 * Registers the bingo daily goals. Because RunInMainThread is true, App queues this component for
 * its coroutine, which builds a goal set and a helper and hands both to DailyGoalsManager.
 */
using UnityEngine;
using pririto.storage;

public class BingoDailyGoalComponent : AppComponent
{
    public BingoDailyGoalComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
    {
        componentName = "BingoDailyGoalComponent";
    }
    public override bool RunInMainThread
    {
        get { return true; }
    }
    public override void initializeOnMainThread()
    {
        Log("InitBingoDailyGoalComponent");
        BingoGoalSet bingoGoalSet = new BingoGoalSet();
        BingoDailyGoalHelper bingoDailyGoalHelper = new BingoDailyGoalHelper();        
        DailyGoalsManager.Instance.InitDailyGoals(bingoGoalSet, bingoDailyGoalHelper);
    }
}
