using UnityEngine;

/// <summary>
/// Empty component.
/// </summary>
public class NoInternetConnectionMessage : MonoBehaviour
{
}
