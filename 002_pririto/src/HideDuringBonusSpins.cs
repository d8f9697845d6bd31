using UnityEngine;

/// <summary>
/// Marks an object that GameControlUI hides while bonus spins run and shows again after them.
/// </summary>
public class HideDuringBonusSpins : MonoBehaviour
{
}
