/*
 * Fills one reward medal widget from an event and one of its rewards, and lays the widget out.
 * setMedalDetails writes the title and "+amount" labels, then shows or hides child groups by the
 * reward's completion state: Completed, InProgress or NotCompleted. Inside each state, the event
 * type (MultiBingo, Blackout, Turkey, BirthdayParty) picks the title text and which sprite stands
 * for the medal. setMedalProperties sets positions, scales and colours. It gives the medal,
 * in-progress and overlay sprites the same offset and the same parent scale. Every call sets
 * visibility afresh, so one widget can be refilled as its reward moves between states.
 */
using System;
using UnityEngine;

public class EventsMedal : MonoBehaviour
{
	public UILabel titleLabel;

	public GameObject rewardGroup;

	public UILabel creditsRewardAmtLabel;

	public UILabel powerRewardAmtLabel;

	public GameObject medalOverlay;

	public UISlider inProgressSlider;

	public UILabel inProgressBingosLabel;

	public UILabel inProgressTitleLabel;

	public UISprite inProgressSprite;

	public GameObject inProgressGroup;

	public UILabel notStartBingosLabel;

	public GameObject notStartGroup;

	public GameObject collectButtonGroup;

	public UISprite medalSprite;

	public UISprite medalOverlaySprite;

	[SerializeField]
	private UISprite medalDoneSprite;

	[SerializeField]
	private GameObject medalSoftCurrencyGroup;

	[SerializeField]
	private GameObject rewardBGGroup;

	private void Start()
	{
	}

	public void setMedalDetails(GameEvent gameEvent, GameEventReward reward, int index)
	{
		titleLabel.text = EventsController.localizedRewardName(gameEvent, index);
		// Both reward labels take a leading plus sign. For example, amount 500 and extraParam 3
		// show "+500" and "+3".
		creditsRewardAmtLabel.text = "+" + reward.amount;
		powerRewardAmtLabel.text = "+" + reward.extraParam;
		// The medal sprite is switched on first. Only the in-progress Turkey and BirthdayParty
		// branches turn it off, so a reused widget gets it back in every other case.
		NGUITools.SetActive(medalSprite.gameObject, true);
		switch (reward.completion)
		{
		// A completed reward keeps only the title and the medal sprite. Reward amounts, progress,
		// overlay and collect button are all hidden.
		case GameEventReward.Completion.Completed:
			inProgressGroup.SetActive(false);
			notStartGroup.SetActive(false);
			rewardGroup.SetActive(false);
			medalOverlay.SetActive(false);
			collectButtonGroup.SetActive(false);
			NGUITools.SetActive(inProgressSprite.gameObject, false);
			NGUITools.SetActive(medalSoftCurrencyGroup, false);
			NGUITools.SetActive(medalDoneSprite.gameObject, false);
			NGUITools.SetActive(rewardBGGroup, false);
			NGUITools.SetActive(inProgressTitleLabel.gameObject, false);
			// Event types not listed here leave the done sprite off, as set a few lines above.
			switch (gameEvent.type)
			{
			case GameEvent.Type.Turkey:
			case GameEvent.Type.BirthdayParty:
				NGUITools.SetActive(medalDoneSprite.gameObject, true);
				break;
			}
			break;
		case GameEventReward.Completion.InProgress:
			// MultiBingo and Blackout keep the medal and add a text title. Turkey swaps the medal
			// for the in-progress sprite with no title. BirthdayParty swaps it, keeps a title and
			// shows the reward background. Any other type leaves these objects as they were.
			switch (gameEvent.type)
			{
			case GameEvent.Type.MultiBingo:
				NGUITools.SetActive(inProgressTitleLabel.gameObject, true);
				inProgressTitleLabel.text = Localization.Localize("bingos_caps", "BINGOS");
				NGUITools.SetActive(inProgressSprite.gameObject, false);
				NGUITools.SetActive(medalSoftCurrencyGroup, false);
				NGUITools.SetActive(rewardBGGroup, false);
				break;
			case GameEvent.Type.Blackout:
				NGUITools.SetActive(inProgressTitleLabel.gameObject, true);
				inProgressTitleLabel.text = Localization.Localize("blackouts", "BLACKOUTS");
				NGUITools.SetActive(inProgressSprite.gameObject, false);
				NGUITools.SetActive(medalSoftCurrencyGroup, false);
				NGUITools.SetActive(rewardBGGroup, false);
				break;
			case GameEvent.Type.Turkey:
				NGUITools.SetActive(inProgressTitleLabel.gameObject, false);
				NGUITools.SetActive(inProgressSprite.gameObject, true);
				NGUITools.SetActive(medalSprite.gameObject, false);
				NGUITools.SetActive(medalSoftCurrencyGroup, true);
				NGUITools.SetActive(rewardBGGroup, false);
				break;
			case GameEvent.Type.BirthdayParty:
				NGUITools.SetActive(inProgressTitleLabel.gameObject, true);
				inProgressTitleLabel.text = Localization.Localize("gifts_upper", "GIFTS");
				NGUITools.SetActive(inProgressSprite.gameObject, true);
				NGUITools.SetActive(medalSprite.gameObject, false);
				NGUITools.SetActive(medalSoftCurrencyGroup, true);
				NGUITools.SetActive(rewardBGGroup, true);
				break;
			}
			// Shows the player's count of the reward's currency against its target, for example "3
			// / 5".
			inProgressBingosLabel.text = gameEvent.softCurrencies[reward.softCurrencyName] + " / " + reward.softCurrencyTarget;
			inProgressSlider.sliderValue = (float)gameEvent.getProgressForReward(reward);
			inProgressGroup.SetActive(true);
			notStartGroup.SetActive(false);
			rewardGroup.SetActive(true);
			medalOverlay.SetActive(false);
			NGUITools.SetActive(medalDoneSprite.gameObject, false);
			NGUITools.SetActive(inProgressSlider.gameObject, true);
			// A slider value of 1 or more means the target is met and the collect button is shown.
			// Turkey and BirthdayParty keep the in-progress group but drop the currency icon and
			// slider. Other types hide the progress and not-started groups entirely.
			if ((double)inProgressSlider.sliderValue >= 1.0)
			{
				if (gameEvent.type == GameEvent.Type.Turkey || gameEvent.type == GameEvent.Type.BirthdayParty)
				{
					NGUITools.SetActive(inProgressGroup, true);
					NGUITools.SetActive(medalSoftCurrencyGroup, false);
					NGUITools.SetActive(inProgressSlider.gameObject, false);
				}
				else
				{
					NGUITools.SetActive(inProgressGroup, false);
					NGUITools.SetActive(notStartGroup, false);
				}
				NGUITools.SetActive(inProgressTitleLabel.gameObject, false);
				collectButtonGroup.SetActive(true);
			}
			else
			{
				collectButtonGroup.SetActive(false);
			}
			break;
		// A reward not yet started shows its target and the medal overlay. MultiBingo and Blackout
		// append a localized word, for example "10 " plus the bingos text. Turkey and
		// BirthdayParty show the bare number beside the currency icon.
		case GameEventReward.Completion.NotCompleted:
			switch (gameEvent.type)
			{
			case GameEvent.Type.MultiBingo:
				notStartBingosLabel.text = reward.softCurrencyTarget + " " + Localization.Localize("bingos_caps", string.Empty);
				NGUITools.SetActive(medalSoftCurrencyGroup, false);
				break;
			case GameEvent.Type.Blackout:
				notStartBingosLabel.text = reward.softCurrencyTarget + " " + Localization.Localize("blackouts", string.Empty);
				NGUITools.SetActive(medalSoftCurrencyGroup, false);
				break;
			case GameEvent.Type.Turkey:
			case GameEvent.Type.BirthdayParty:
				notStartBingosLabel.text = reward.softCurrencyTarget.ToString();
				NGUITools.SetActive(medalSoftCurrencyGroup, true);
				break;
			}
			inProgressGroup.SetActive(false);
			notStartGroup.SetActive(true);
			rewardGroup.SetActive(true);
			medalOverlay.SetActive(true);
			collectButtonGroup.SetActive(false);
			NGUITools.SetActive(inProgressSprite.gameObject, false);
			NGUITools.SetActive(medalDoneSprite.gameObject, false);
			NGUITools.SetActive(inProgressTitleLabel.gameObject, false);
			break;
		}
	}

	/// <summary>
	/// Positions and scales are written to each sprite's parent transform as well as to the sprite
	/// itself. Each of these sprites therefore needs a parent object.
	/// </summary>
	public void setMedalProperties(Vector3 medalPosition, Vector3 medalScale, Vector3 titlePosition, int titleLineWidth, Color titleColor, Color titleEffectColor, Color rewardLabelsColor, Vector3 medalDoneScale)
	{
		// The chained assignment gives all three sprites the same local position.
		medalSprite.gameObject.transform.localPosition = (inProgressSprite.gameObject.transform.localPosition = (medalOverlaySprite.gameObject.transform.localPosition = medalPosition));
		medalSprite.gameObject.transform.parent.gameObject.transform.localScale = (inProgressSprite.gameObject.transform.parent.gameObject.transform.localScale = (medalOverlaySprite.gameObject.transform.parent.gameObject.transform.localScale = medalScale));
		titleLabel.gameObject.transform.localPosition = titlePosition;
		titleLabel.lineWidth = titleLineWidth;
		titleLabel.color = titleColor;
		titleLabel.effectColor = titleEffectColor;
		// Both reward labels share one outline colour.
		creditsRewardAmtLabel.effectColor = (powerRewardAmtLabel.effectColor = rewardLabelsColor);
		medalDoneSprite.gameObject.transform.parent.transform.localScale = medalDoneScale;
	}
}
