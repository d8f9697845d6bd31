/*
 * Stops ball calling while this object is enabled and restarts it when the object is disabled, but
 * only while a game is playing.
 */
using UnityEngine;

public class GamePauser : MonoBehaviour
{
	private void OnEnable()
	{
		if (Balls.getInstance() != null && Game.getInstance().isPlaying())
		{
			Balls.getInstance().stopCalling();
		}
	}

	private void OnDisable()
	{
		if (Balls.getInstance() != null && Game.getInstance().isPlaying())
		{
			Balls.getInstance().startCalling();
		}
	}
}
