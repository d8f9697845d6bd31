/*
 * Lists the kinds of club reward, WELCOME through COMMENDATION.
 */
using UnityEngine;

public enum ClubRewardType
{
	WELCOME,
	MILESTONE,
	TOP_CLUB_RANK,
	MVP,
	YESTERDAY,
	COMMENDABLE,
	COMMENDATION
}
