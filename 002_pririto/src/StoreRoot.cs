/*
 * Persistent store root singleton: a second copy destroys its own GameObject, and the object is
 * kept across scene loads.
 */
using UnityEngine;

public class StoreRoot : MonoSingletonInstantiateFromResources<StoreRoot>
{
	void Awake()
	{
		if(Instance != null && Instance.GetInstanceID() != GetInstanceID())
		{
			NGUITools.Destroy(this.gameObject);
		}
		
		DontDestroyOnLoad(this.gameObject);
	}
}
