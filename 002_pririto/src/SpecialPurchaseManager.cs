/*
 * Routes purchase results to handler components. In Awake the manager collects every
 * SpecialPurchaseHandler on its own game object. For a completed or failed purchase, it picks the
 * first handler whose CanHandlePurchase accepts the package id and calls its HandlePurchase or
 * HandlePurchaseFailed. Handlers override only what they need, because the base defaults do
 * nothing.
 */
using System;
using System.Linq;

public abstract class SpecialPurchaseHandler : UnityEngine.MonoBehaviour
{
	public virtual string PackageId { get { return null; } }
	public abstract bool CanHandlePurchase(string id);
	public virtual void HandlePurchase(ref PurchaseModel currentPurchase) { }
	public virtual void HandlePurchaseFailed() { }
}

[Serializable]
public class SerializableIAP : SerializableKeyValuePair<string, SpecialPurchaseHandler>
{ }

public class SpecialPurchaseManager : MonoSingleton<SpecialPurchaseManager> 
{
	private SpecialPurchaseHandler[] SPHs;
	private bool hasInitialized;
	// Use this for initialization
	void Awake () 
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		SPHs = gameObject.GetComponents<SpecialPurchaseHandler>();
	}

	private SpecialPurchaseHandler GetHandler(string id)
	{
		// First throws InvalidOperationException when no handler accepts the id. When several
		// handlers accept it, the order returned by GetComponents decides which one wins.
		return SPHs.First(b => b.CanHandlePurchase(id));
	}

	void OnDataReady()
	{
		Initialize();
	}

	private void Initialize()
	{
		if (hasInitialized)
			return;
		hasInitialized = true;
	}

	public void ErrorInPurchase(string errorMessage, string packageId)
	{
		var sph = GetHandler(packageId);
		sph.HandlePurchaseFailed();
	}

	public void HandlePurchased(ref PurchaseModel currentPurchase)
	{
		DelegatePurchaseToHandler(ref currentPurchase);		
	}

	public void DelegatePurchaseToHandler(ref PurchaseModel currentPurchase)
	{
		string packageId = currentPurchase.Id;
		var sph = GetHandler(packageId);
		sph.HandlePurchase(ref currentPurchase);
	}
}
