/*
 * Moves a trail object along pathPoints with iTween one leg at a time, with bonus or scatter
 * sprites and particles turned on around it. StartEffect resets both indices and runs
 * travelToNextPoint. That method names itself as iTween's onComplete callback on this game object,
 * so legs keep chaining until StopEffect stops the tween.
 */
using UnityEngine;
using System.Collections;

public class LineRacer : MonoBehaviour {

	public Transform[] pathPoints;

	private int currentPoint;
	private int previousPoint;

	public bool loop;
	public float time = 0.5f;

	public TrailRenderer racerObject;

	public ParticleSystem particles;
	public GameObject racerMesh;
	public GameObject bonusSprite;
	public GameObject scatterSprite;

	public Color[] bonusColors = new Color[5];
	public Color[] scatterColors = new Color[5];
	
	public bool playAutomatically;

	// Use this for initialization
	void Start () {
		if (playAutomatically) {
			StartEffectBonus();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator travelToNextPoint() {
		previousPoint = currentPoint;
		currentPoint++;
		// Past the last point: without loop it waits 2 seconds, moves this object to point 0 and
		// runs leg 0→1 again. With loop it runs from the last point back to point 0.
		if (currentPoint >= pathPoints.Length) {
			if (!loop) {
				yield return new WaitForSeconds(2);
				previousPoint = 0;
				currentPoint = 1;
				gameObject.transform.position = pathPoints[previousPoint].position;
			} else {
				currentPoint = 0;
			}
		}
		
		// Duration scales with leg length for steady speed: time 0.5 over a 4-unit leg takes 2
		// seconds.
		float distance = Vector3.Distance(pathPoints[previousPoint].position, pathPoints[currentPoint].position);
		
		iTween.MoveTo(racerObject.gameObject, iTween.Hash(
													"position", pathPoints[currentPoint],
													"time", time * distance, 
													"delay", 0f,
													"easeType", iTween.EaseType.linear,
													"onComplete", "travelToNextPoint",
													"onCompleteTarget", this.gameObject
												 )
		);
	}

	void StartEffectBonus() {
		NGUITools.SetActive(bonusSprite, true);
		NGUITools.SetActive(scatterSprite, false);
		particles.Play();
		StartEffect();
	}

	void StartEffectScatter() {
		NGUITools.SetActive(bonusSprite, false);
		NGUITools.SetActive(scatterSprite, true);
		particles.Stop();
		StartEffect();
	}

	void StartEffect() {
		currentPoint = 0;
		previousPoint = 0;
		// Cancels a pending Deactivate from StopEffect, so a quick restart is not switched off 1.2
		// s later.
		CancelInvoke();
		StartCoroutine(travelToNextPoint());
	}
	
	void StopEffect() {
		NGUITools.SetActive(bonusSprite, false);
		NGUITools.SetActive(scatterSprite, false);
		iTween.Stop(racerObject.gameObject);
		particles.Stop();
		Invoke("Deactivate",1.2f);
	}
	
	void Deactivate() {
		NGUITools.SetActive(gameObject, false);
	}

}
