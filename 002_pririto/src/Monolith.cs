using UnityEngine;


/// <summary>
/// Persistent singleton; a duplicate destroys itself in Awake.
/// </summary>
public class Monolith : MonoSingletonInstantiateFromResources<Monolith> 
{
	//so the monolith used to be on a prefab you had to instantiate and then the monolith would delete itself
	//because you where so poor at making sure there was only one monolith to save your reference. 

	//this alleviates all that, and makes it way easier to use by keeping the monolith using all the cached references it can on 
	//awake as that is the best option to you know... access stuff you really need.

	void Awake()
	{
		// Comparing instance IDs keeps the first instance from destroying itself when Instance
		// already points to it.
		if(Monolith.Instance != null && Monolith.Instance.GetInstanceID() != GetInstanceID())//the ID's arent the same
		{
			//another monolith already exists, so this one is destroyed.
			NGUITools.Destroy(gameObject);	
		}
		
		//then we can just make sure the monolith wont die and be with us forever!
		DontDestroyOnLoad(this.gameObject);
	}


}
