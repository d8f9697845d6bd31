/*
 * When data becomes ready, collects every pending server award, shows receipts for the non-chance
 * awards, cashes each one out by id, and reports the award count to the total_awards aggregate
 * event. Receipt entries come from parsing an award's kind as a Consumable name.
 */
using System.Collections.Generic;

public class AwardController
	: OnDataReadySubscriber
{
	protected override void DoOnDataReady()
	{
		TryRetrieveAwards();
		base.DoOnDataReady();
	}

	private void TryRetrieveAwards()
	{
		List<string> cancelledAwards = new List<string>();
		List<ConsumableAmountPair> currAwardPairList = new List<ConsumableAmountPair>();

		int totalAwards = 0;
		
		foreach (Award award in ServerHandler.Awards)
		{
			cancelledAwards.Add(award.id);
			totalAwards++;
			
			// An award whose kind contains "chances" is still counted and cashed out, but gets no
			// receipt entry.
			if (!string.IsNullOrEmpty(award.kind) && award.kind.Contains("chances")) continue;
			
			currAwardPairList.Add(GeneratePairFromAward(award));
		}

		StoreViewUI.Instance.ShowReceipts(currAwardPairList, false);
		
		foreach (string id in cancelledAwards)
			ServerHandler.Instance.CashOutAward(id);

		new AggregateEventCalculator("total_awards").Calculate(totalAwards, true);
	}

	private ConsumableAmountPair GeneratePairFromAward (Award award)
	{
		if (string.IsNullOrEmpty(award.kind))
		{
			award.kind = "credits";
		}

		// Enum.Parse is case-sensitive here and throws ArgumentException when kind matches no
		// Consumable member.
		Consumable conType = (Consumable)System.Enum.Parse(typeof(Consumable), award.kind);

		ConsumableAmountPair pair = new ConsumableAmountPair(conType, award.amount, AssetType.Small, ReceiptType.AWARD);

		return pair;
	}
}
