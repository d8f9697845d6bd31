/*
 * Turns the PAYOUT_RANGE upper bounds into consecutive rows: bounds 20 and 30 give 1 - 20 and 21 -
 * 30. PAYOUT_RANGE needs at least one entry per line.
 */
using UnityEngine;

public class PayoutTable : MonoBehaviour
{
    public PayoutLine[] payoutLines;

    void OnEnable(){
        UpdatePayoutTable();
    }

    private void UpdatePayoutTable(){
        for (int i = 0 ; i < payoutLines.Length ; ++i) {
            if( i == 0) 
                payoutLines[i].UpdateTextDisplay(1 , GameRoom.PAYOUT_RANGE[i]);
            else
                payoutLines[i].UpdateTextDisplay(GameRoom.PAYOUT_RANGE[i-1] + 1 , GameRoom.PAYOUT_RANGE[i]);
        }
    }
}
