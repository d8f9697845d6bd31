/*
 * Serializable holder of eleven string fields, each defaulting to empty rather than null, named
 * after tracked events such as app_launched, the level_up milestones and revenue.
 */
using System;
using UnityEngine;

[Serializable]
public class AdjustProductConfig
{
    public string app_launched = string.Empty;
    public string signup = string.Empty;
    public string game_initiated = string.Empty;
    public string purchase_intent = string.Empty;
    public string level_up_2 = string.Empty;
    public string level_up_3 = string.Empty;
    public string level_up_5 = string.Empty;
    public string level_up_10 = string.Empty;
    public string buy_button = string.Empty;
    public string level_up = string.Empty;
    public string revenue = string.Empty;

    public AdjustProductConfig()
    {
    }
}
