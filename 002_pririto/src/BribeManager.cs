using UnityEngine;
using MiniJSON;

/// <summary>
/// Shown with no members.
/// </summary>
public class BribeManager : MonoBehaviour {
}
