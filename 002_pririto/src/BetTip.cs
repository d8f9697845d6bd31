/*
 * Empty MonoBehaviour: attaching it adds the component type with no behaviour.
 */
using UnityEngine;

public class BetTip : MonoBehaviour
{
}
