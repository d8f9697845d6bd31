using System;
using System.Collections;
using System.Collections.Generic;

public class LocationProgress
{
	public List<LocationReward> locationRewards = new List<LocationReward>();

	// The location is complete when getActiveReward() == null, which guarantees
	// that all rewards in the array have been competed, because rewards are only
	// marked complete when a new reward is made active.
	public bool IsComplete { get {
		return getActiveReward() == null;
	}}

	public void load(IList data)
	{
		for (int i = 0; i < data.Count; ++i)
		{
			if (i < locationRewards.Count)
			{
				locationRewards[i].load( (IDictionary) data[i]);
				// cardNo is 1-based and follows list position, so a reward moved by the server
				// renumbers on the next load.
				locationRewards[i].cardNo = i + 1;
			}
			else
			{
				LocationReward newReward = new LocationReward();
				newReward.load( (IDictionary) data[i]);
				newReward.cardNo = i + 1;
				locationRewards.Add(newReward);
			}
		}

		// Clear out locations if server has less than client.
		while (data.Count < locationRewards.Count)
		{
			// Removing at data.Count each pass drops the surplus tail; rewards at indexes below
			// data.Count keep the state just loaded into them.
			locationRewards.RemoveAt(data.Count);
		}
	}

	public int getNumCompleted()
	{
		int completedCount = 0;
		foreach (LocationReward reward in locationRewards)
		{
			// This counts only exact equality, so a reward whose progress went past targetSteps is
			// not counted here, though getActiveReward also skips it.
			if (reward.progress == reward.targetSteps)
			{
				++completedCount;
			}
		}
		return completedCount;
	}

	public LocationReward getActiveReward()
	{
		foreach (LocationReward reward in locationRewards)
		{
			if (reward.progress < reward.targetSteps)
			{
				return reward;
			}
		}
		// Default to null. Only happens if done or no rewards.
		return null;
	}

	public int getCurrentLocationSteps()
	{
		foreach (LocationReward reward in locationRewards)
		{
			if (reward.progress < reward.targetSteps)
			{
				return reward.targetSteps;
			}
		}
		// Default to 0
		return 0;
	}

	public string getCurrentLocationName()
	{
		// getActiveReward is evaluated twice, but IsComplete being false guarantees the second
		// call is not null.
		return IsComplete ? "All Post Cards Completed" : getActiveReward().graphic;
	}


	// Returns the reward that is ready to collect, or null;
	public LocationReward getReadyReward()
	{
		foreach (LocationReward reward in locationRewards)
		{
			if (reward.needsCollecting)
			{
				return reward;
			}
		}
		return null;
	}

	// Adds the score to the active reward's progress and returns the part of the score that did not fit.
	public int addProgress(int score)
	{
		// Nothing is applied once every reward is full, and 0 is returned, so any leftover score
		// is dropped.
		if (IsComplete)
		{
			return 0;
		}
		LocationReward current = getActiveReward();
		// Despite its name, this is the part of the score that fits. With targetSteps 15, progress
		// 12 and score 5, it is 3, progress becomes 15 and 2 is returned.
		int overflow = Math.Min(current.targetSteps - current.progress, score);
		score -= overflow;

		current.progress += overflow;
		current.needsCollecting = (current.progress == current.targetSteps);
		return score;
	}

	public List<object> serialize()
	{
		List<object> orderedDictArray = new List<object>();
		foreach (LocationReward reward in locationRewards)
		{
			orderedDictArray.Add(reward.serialize());
		}
		return orderedDictArray;
	}

	public int getTotalProgress()
	{
		int progressTotal = 0;
		for (int i = 0; i < locationRewards.Count; i++)
		{
			progressTotal = progressTotal + locationRewards[i].progress;
		}
		return progressTotal;
	}

	public int getTotalTargetSteps()
	{
		int targetTotal = 0;
		for (int i = 0; i < locationRewards.Count; i++)
		{
			targetTotal = targetTotal + locationRewards[i].targetSteps;
		}
		return targetTotal;
	}
}

[System.Serializable]
public class LocationReward
{
	public enum  Type {Credits, Powerups}	// Not stored on the server (ie: DB), but sent to FE

	[UnityEngine.HideInInspector]
	public int progress = 0;
	public Type type = Type.Credits;
	[UnityEngine.HideInInspector]
	public bool needsCollecting = false;
	[UnityEngine.HideInInspector]
	public int cardNo = 1;

	// Serialized on server, not editable.
	public string graphic = "postcardName";
	public int targetSteps = 15;
	public int amount = 10;

	public Dictionary<string, object> serialize()
	{
		Dictionary<string, object> orderedDict = new Dictionary<string, object>();
		orderedDict.Add("g", graphic);
		orderedDict.Add("ts", targetSteps);

		// On the server, progress is left out if it's 0.
		if (progress > 0)
		{
			orderedDict.Add("p", progress);
		}

		if (type == Type.Powerups)
		{
			orderedDict.Add("t", type.ToString());
		}
		orderedDict.Add("a", amount);

		if (needsCollecting)
		{
			orderedDict.Add("nc", needsCollecting.ToString());
		}

		return orderedDict;
	}

	// Shouldn't call this on the local object. Reward graphics are set by the server.
	public void load(IDictionary data)
	{
		// Got rid of null checks because data is passed around in the server contract,
		// and we know it's all there.
		if (data.Contains("g"))
		{
			graphic = data["g"].ToString();
		}
		if (data.Contains("nc"))
		{
			// The OR means the server can set the flag but never clear it. Only local code can
			// clear it.
			needsCollecting = needsCollecting || Boolean.Parse(data["nc"].ToString());
		}

		// data may not have 'p' or 'ts' if (progress is 0 || targetSteps is 0);
		// Get Server's Progress steps and do overflow calculation.
		int newProgress = progress;
		if (data.Contains("p"))
		{
			newProgress = Int32.Parse(data["p"].ToString());
		}
		int newTargetSteps = targetSteps;
		if (data.Contains("ts"))
		{
			newTargetSteps = Int32.Parse(data["ts"].ToString());
		}

		// If needsCollecting or progress >= targetSteps, (ie: we've already progressed/ "collected"),
		// then use the server value and overflow calculation.
		if (needsCollecting || progress >= targetSteps)
		{
			// A reward that is already due or full is pinned to the server's target, so a changed
			// target can never leave it partly complete.
			progress = targetSteps = newTargetSteps;
			newProgress = newTargetSteps;
		}
		// If you've already progressed, don't overwrite the progress == 0 condition.
		if (progress + newProgress == 0)
		{
			targetSteps = newTargetSteps;
		}

		// targetSteps can decrement (in testing & maybe production). Needs to not decrement
		// progress, and also needs to increment needsCollecting if due.
		if (newProgress != progress)
		{
			// Use max because if you've already claimed a reward, previous values will be set to zero.
			progress = Math.Max(newProgress, progress);
		}
		// A missing "p" with a changed target and progress at or past the new target means the
		// target was lowered under existing progress, so the reward becomes collectable.
		if (!data.Contains("p") // If not true, progress just got reset, a progress server push is queued up.
		    && (newTargetSteps != targetSteps) // Just checking if targetSteps got reset, to save on Boolean.Parse ops
		    && (progress >= newTargetSteps) // checking if they've progressed first.
		   )
		{
			needsCollecting = true;
		}

		targetSteps = newTargetSteps;

		if (data.Contains("t"))
		{
			type = (Type) Enum.Parse(typeof(Type), data["t"].ToString());
		}
		if (data.Contains("a"))
		{
			amount = Int32.Parse(data["a"].ToString());
		}
	}
}
