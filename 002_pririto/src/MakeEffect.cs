/*
 * Keeps a single instance of effectPrefab as a child of effectPos. Update spawns it once while
 * reset is false. Reset replaces any earlier instance. DestroyEffect removes it and clears reset,
 * so the next Update spawns it again.
 */
using UnityEngine;

public class MakeEffect : MonoBehaviour
{
	public Transform effectPos;
	public GameObject effectPrefab;

	private GameObject previousEffect;
	
	public bool reset=false;
	
	// Use this for initialization
	public void Start ()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
		
		
		if (!reset)
		{
		   
		
			Reset();
		}

	}
	
	public void Reset()
	{
		reset=true;
		
	
		if(previousEffect)
		{
			
			// The old instance is destroyed before a new one is added, so at most one copy stays
			// under effectPos.
			NGUITools.Destroy(previousEffect);
		}
		
		
		previousEffect = (GameObject)NGUITools.AddChild(effectPos.gameObject, effectPrefab);
	
	}
	
public void DestroyEffect()
	{
		print("destroy effect");
		reset=false;	
		if(previousEffect)
		{
		
			NGUITools.Destroy(previousEffect);
		}
	}
}
