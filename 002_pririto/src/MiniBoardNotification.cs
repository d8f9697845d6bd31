/*
 * Shows and hides one popup for hidden-card bingos. One form gives the bingo count and a prize
 * equal to the count times the current game's card cost. The other gives the localized
 * "bingo_on_card" text with the card number.
 */
using UnityEngine;

public class MiniBoardNotification : MonoSingleton<MiniBoardNotification>
{
	public GameObject HiddenBoardBingoPopUp;
	public UILabel BingoCountLabel;
	public UILabel PrizeAmountLabel;
	public UILabel BingoIndexLabel;

	int HiddenBingos = 0;
	
	void Awake()
	{
	}

	public void ShowPopup(int hiddenBoardBingos)
	{
		NGUITools.SetActive( HiddenBoardBingoPopUp, true );

		HiddenBingos += HiddenBingos;
		BingoCountLabel.text = hiddenBoardBingos.ToString();
		// For example, 3 bingos at a card cost of 50 show 150.
		PrizeAmountLabel.text = (hiddenBoardBingos * BingoApp.Data.GetCurrentGame().CardCost).ToString();
	}

	public void ShowPopupIndex(int hiddenBoardIndex)
	{
		NGUITools.SetActive( HiddenBoardBingoPopUp, true );

		HiddenBingos += HiddenBingos;
		// The localized text is the format string, and the card number fills {0}.
		BingoIndexLabel.text = string.Format(Localization.Localize("bingo_on_card", string.Empty) , hiddenBoardIndex );
	}

	public void HidePopup()
	{
		NGUITools.SetActive( HiddenBoardBingoPopUp, false );
	}

	public void ResetBingos()
	{
		HiddenBingos = 0;
		NGUITools.SetActive( HiddenBoardBingoPopUp, false );
	}
}
