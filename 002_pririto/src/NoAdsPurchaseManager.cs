/*
 * Declares a Unity component type that adds no fields or methods to MonoBehaviour.
 */
using UnityEngine;

public class NoAdsPurchaseManager : MonoBehaviour 
{
}
