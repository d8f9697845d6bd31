// Stand-in for Unity Standard Assets (DragRigidbody): the game only finds it and toggles enabled; there is no physics to drag.
using UnityEngine;

public class DragRigidbody : MonoBehaviour
{
}
