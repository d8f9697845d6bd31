/// <summary>
/// Sale kinds: none is 0, normal_sale is 1, and the timed sales run from 21 to 27.
/// </summary>
public enum SaleType
{
    none,
    normal_sale = 1,
    TimedSale1_extraBalls = 21,
    TimedSale2_2xXP,
    TimedSale3_UnlockRooms,
    TimedSale4_OpenChest,
    TimedSale5_3xFreeDaubs,
    TimedSale6_2xCollectionChance,
    TimedSale7_2xCollectionReward
}
