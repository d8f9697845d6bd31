/*
 * Declares no members. It only gives a GameObject a component of this type.
 */
using UnityEngine;

public class NoContactsFoundPopup : MonoBehaviour {

}
