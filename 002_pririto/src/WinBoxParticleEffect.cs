using UnityEngine;

/// <summary>
/// The particles of a win box effect; WinBoxHighlighter turns its object on while the box is lit,
/// which restarts them.
/// </summary>
public class WinBoxParticleEffect : MonoBehaviour
{
	void OnEnable()
	{
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			particles.Play();
		}
	}
}
