using System.Collections;
using UnityEngine;

namespace pririto.net
{
	/// <summary>
	/// Hidden object that runs one ImageRequest download coroutine on the frame loop and removes
	/// itself when it ends. Kept across scene loads unless the request dies with its scene.
	/// </summary>
	public class ImageRequestRunner : MonoBehaviour
	{
		public static void Run(IEnumerator routine, bool destroyOnLoad)
		{
			GameObject go = new GameObject("ImageRequest");
			if (!destroyOnLoad)
			{
				DontDestroyOnLoad(go);
			}
			ImageRequestRunner runner = go.AddComponent<ImageRequestRunner>();
			runner.StartCoroutine(runner.RunAndRemove(routine));
		}

		private IEnumerator RunAndRemove(IEnumerator routine)
		{
			yield return StartCoroutine(routine);
			Destroy(gameObject);
		}
	}
}
