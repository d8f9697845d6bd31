/*
 * Handles jackpot ball purchases. It accepts any id found among the jackpot ball package entries,
 * and on a purchase with a non-empty id it tells the balls singleton that the jackpot ball was
 * clicked.
 */
using System.Collections.Generic;

public class JackpotBallHandler : SpecialPurchaseHandler 
{
	public override string PackageId
	{
		get { return "bingo_jackpot"; }
	}

	public override bool CanHandlePurchase(string id)
	{
		foreach (Dictionary<string, object> package in PackagesManager.GetJackpotBallPackages())
		{
			// ContainsValue checks every value of the entry, so the id matches no matter which key
			// holds it.
			if (package.ContainsValue(id))
			{
				return true;
			}
		}
		return false;
	}
	
	public override void HandlePurchase(ref PurchaseModel currentPurchase)
	{
		string id = currentPurchase.Id;

		if (string.IsNullOrEmpty(id))
		{
			return;
		}
		Balls.getInstance().jackpotBallClicked();
	}
}
