/*
 * Holds the two labels of one numbered rule row, filled in by EventsRulesPopup.
 */
using UnityEngine;

public class EventsRule : MonoBehaviour
{
    public UILabel numLabel;
    public UILabel textLabel;
}
