/*
 * Runs the welcome-bonus popup for a new player. OnEnable works out the credit amount, passing
 * whether no bonus has been collected yet, and shows it. collectWelcomeBonus stamps
 * last_daily_credits so the periodic countdown starts now, adds the credits, counts the
 * collection, saves, plays a sound and broadcasts "UpdatePlayerStats".
 */
using UnityEngine;
using pririto.storage;
 
public class CollectWelcomeBonus : MonoBehaviour 
{
    public UILabel bonusLabel;
    

    int creditsBonus;
#region Unity EventHandlers

	void Start()
    {
        
    }
    void OnEnable()
    {
        creditsBonus = BingoApp.Data.getTotalCollectAmount(App.Player.bonuses_collected == 0);
        bonusLabel.text = "+" + creditsBonus.ToString();
    }
#endregion
#region EventHandlers

    void collectWelcomeBonus()
    {
        App.Player.last_daily_credits = System.DateTime.UtcNow;
        App.Player.AddCredits(creditsBonus);
        App.Player.bonuses_collected++;
        App.Player.SaveState();

        if (SoundManagerLocal.Instance){
			SoundManagerLocal.Instance.PlaySound(SoundType.EARN_WINNINGS);
		}
        DailyGoalsManager.sendEvent(GoalType.Collect, 1, new decimal(1));

        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
    }
	#endregion
}
