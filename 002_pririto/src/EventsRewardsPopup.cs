/*
 * Shows the reward earned in a Turkey or BirthdayParty event and plays the collect animation.
 * showRewardsPopup picks the display set for the event type, fills the title, medal and amounts,
 * and then shows the popup with its collect button. collectReward closes the reward on the event
 * and runs two count-down tweens, one for credits and one for powerups. Each tween emits particles
 * as its number falls, asks for the player stats to refresh, and then hides the popup after a
 * short wait. The shared eventDisplayNum field must be set by setInitialDisplay before any other
 * method reads eventRewardDisplays.
 */
using System.Collections;
using UnityEngine;

public class EventsRewardsPopup : MonoBehaviour
{
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel subTitleLabel;
    [SerializeField]
    private UISprite medalSprite;
    [SerializeField]
    private GameObject rewardsGroup;
    [SerializeField]
    private GameObject collectButton;
    [SerializeField]
    private EventRewardDisplay[] eventRewardDisplays;
    [SerializeField]
    private TweenPosition statViewTweenCreditPos;
    [SerializeField]
    private TweenPosition statViewTweenPowerupPos;

    private GameEvent currEvent;
    /// <summary>
    /// Index into eventRewardDisplays for the current event. A type other than Turkey or
    /// BirthdayParty leaves the previous value, which starts at 0.
    /// </summary>
    private int eventDisplayNum;

    /// <summary>
    /// The tween in CollectEffect finds these two properties by their string names, so renaming
    /// them breaks the animation.
    /// </summary>
    public int creditAnimValue { get; set; }
    public int powerupAnimValue { get; set; }

    private void OnEnable()
    {
        // Puts both stat-view tweens back at their start positions, so an earlier collect does not
        // leave them mid-flight when the popup reopens.
        ResetTweenPos();
    }

    public void showRewardsPopup(GameEvent gameEvent)
    {
        currEvent = gameEvent;

        // Must come before setRewardsDetails, which indexes eventRewardDisplays with the
        // eventDisplayNum set here.
        setInitialDisplay();

        NGUITools.SetActive(rewardsGroup, false);

        setRewardsDetails();

        NGUITools.SetActive(collectButton, true);

        NGUITools.SetActive(gameObject, true);
    }

    private void setRewardsDetails()
    {
        setTopLabels();

        // The medal sprite name is built from the completed reward's name plus "_active", so the
        // atlas needs a sprite with that exact name.
        medalSprite.spriteName = string.Format("{0}_active", EventsController.getRewardName(currEvent.getCompletedRewards()));
        medalSprite.MakePixelPerfect();

        eventRewardDisplays[eventDisplayNum].creditsLabel.text = string.Format("+{0}", currEvent.getCurrentReward().amount);
        eventRewardDisplays[eventDisplayNum].powerupsLabel.text = string.Format("+{0}", currEvent.getCurrentReward().extraParam);
    }

    private void setTopLabels()
    {
        switch (currEvent.type)
        {
            case GameEvent.Type.Turkey:
                // Turkey titles get a wider line (900) than BirthdayParty titles (600) before the
                // text wraps.
                titleLabel.text = string.Format(Localization.Localize("turkeys_wrangled", "{0} TURKEYS WRANGLED!"), currEvent.getCurrentReward().softCurrencyTarget);
                titleLabel.lineWidth = 900;
                break;
            case GameEvent.Type.BirthdayParty:
                titleLabel.text = string.Format(Localization.Localize("gifts_wrapped_upper", "{0} GIFTS WRAPPED!"), currEvent.getCurrentReward().softCurrencyTarget);
                titleLabel.lineWidth = 600;
                break;
        }
        subTitleLabel.text = string.Format(Localization.Localize("reward_unlocked", "{0} REWARD UNLOCKED"), EventsController.localizedRewardName(currEvent, currEvent.getCompletedRewards()));
    }

    private void showRewardsAfterMedal()
    {
        // The Turkey layout does not show the rewards group after the medal.
        if (currEvent.type == GameEvent.Type.Turkey)
            return;

        NGUITools.SetActive(rewardsGroup, true);
    }

    private void showRewards()
    {
        NGUITools.SetActive(rewardsGroup, true);
    }

    private void collectReward()
    {
        NGUITools.SetActive(collectButton, false);
        // The amounts are read before the reward is closed, so the animation uses the reward as it
        // was when the player collected it.
        int creditAmount = (int)currEvent.getCurrentReward().amount;
        int powerupAmount = (int)currEvent.getCurrentReward().extraParam;
        currEvent.closeCompletedReward();

        CollectEffect(statViewTweenCreditPos, eventRewardDisplays[eventDisplayNum].creditSystem, creditAmount, eventRewardDisplays[eventDisplayNum].creditsLabel, true);
        CollectEffect(statViewTweenPowerupPos, eventRewardDisplays[eventDisplayNum].powerupSystem, powerupAmount, eventRewardDisplays[eventDisplayNum].powerupsLabel, false);
    }

    private IEnumerator waitForTimeout(TweenPosition tpos, float seconds)
    {
        yield return new WaitForSeconds(seconds);

        NotificationCenter.DefaultCenter.PostNotification(this, "setEvent");
        NGUITools.SetActive(gameObject, false);
    }

    private void CollectEffect(TweenPosition tpos, ParticleSystem system, int amount, UILabel label, bool isCredits)
    {
        ((UITweener)tpos).Play(true);

        if (isCredits)
            creditAnimValue = amount;
        else
            powerupAnimValue = amount;

        // After a 1 s delay the property tweens to 0 over 0.5 s. Each update emits one particle
        // and rewrites the label, so an amount of 300 shows as "+300" and falls step by step to
        // "+0".
        GoTweenConfig tweenConfig = new GoTweenConfig()
            .intProp(isCredits ? "creditAnimValue" : "powerupAnimValue", 0)
            .setDelay(1f)
            .onUpdate(delegate(AbstractGoTween animUpdate)
            {
                EmitParticles(system, isCredits ? creditAnimValue : powerupAnimValue, label);
            })
            .onComplete(delegate(AbstractGoTween animComplete)
            {
                // Each of the two tweens reaches this callback, so the stats notification and the
                // hide timer run once per tween.
                OnCompleteCollectEffect(tpos);
            });
        Go.to(this, 0.5f, tweenConfig);
    }

    private void EmitParticles(ParticleSystem system, int val, UILabel label)
    {
        system.Emit(1);
        label.text = string.Format("+{0}", val);
    }

    private void OnCompleteCollectEffect(TweenPosition tpos)
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
        // After 2.5 s, waitForTimeout posts "setEvent" and deactivates the popup.
        StartCoroutine(waitForTimeout(tpos, 2.5f));
    }

    private void ResetTweenPos()
    {
        statViewTweenCreditPos.enabled = false;
        statViewTweenCreditPos.gameObject.transform.localPosition = statViewTweenCreditPos.from;

        statViewTweenPowerupPos.enabled = false;
        statViewTweenPowerupPos.gameObject.transform.localPosition = statViewTweenPowerupPos.from;
    }

    private void setInitialDisplay()
    {
        switch (currEvent.type)
        {
            case GameEvent.Type.Turkey:
                eventDisplayNum = 0;
                break;
            case GameEvent.Type.BirthdayParty:
                eventDisplayNum = 1;
                break;
        }
        // Turns on only the parts of the chosen layout and hides every other layout, so parts from
        // the other event never show.
        for (int i = 0; i < eventRewardDisplays.Length; ++i)
        {
            NGUITools.SetActive(eventRewardDisplays[i].topTitleBG, i == eventDisplayNum);
            NGUITools.SetActive(eventRewardDisplays[i].decoGroup, i == eventDisplayNum);
            NGUITools.SetActive(eventRewardDisplays[i].creditsLabel.gameObject, i == eventDisplayNum);
            NGUITools.SetActive(eventRewardDisplays[i].powerupsLabel.gameObject, i == eventDisplayNum);
            NGUITools.SetActive(eventRewardDisplays[i].rewardsGroup, i == eventDisplayNum);
            NGUITools.SetActive(eventRewardDisplays[i].creditSystem.gameObject, i == eventDisplayNum);
            NGUITools.SetActive(eventRewardDisplays[i].powerupSystem.gameObject, i == eventDisplayNum);
        }
        // The medal's parent is scaled to suit the chosen layout.
        medalSprite.gameObject.transform.parent.transform.localScale = eventRewardDisplays[eventDisplayNum].medalScale;
    }

    [System.Serializable]
    private class EventRewardDisplay
    {
        public GameObject topTitleBG;
        public GameObject decoGroup;
        public Vector3 medalScale;
        public UILabel creditsLabel;
        public UILabel powerupsLabel;
        public GameObject rewardsGroup;
        public ParticleSystem creditSystem;
        public ParticleSystem powerupSystem;
    }
}
