using UnityEngine;

/// <summary>
/// Empty component.
/// </summary>
public class GeneralBonusCollectWindow : MonoBehaviour {
}
