// Stand-in for PoolManager (PathologicalGames.SpawnPool): the game only holds a reference to a pool; no pooling member is called.
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
	}
}
