/*
 * Persists across scene loads and reacts to purchase results. For a completed purchase whose SKU
 * kind is not an ordinary package kind, it stores the kind, posts a notification named after it
 * and calls SendMessage with that name on each non-null observer. Failed purchases post
 * "PurchaseFailed". Instance returns the scene's existing manager, or creates one on a new
 * GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialPurchasesManager : MonoBehaviour
{
	[SerializeField]
	private GameObject[] observers;
	private bool initialized;
	public static string PF = "PurchaseFailed";
	private static SpecialPurchasesManager _instance;
	[SerializeField]
	private string lastPurchase= string.Empty;
	private static Dictionary<string, int> jd;
	
	public void Initialize()
	{
		if(initialized) {
			return;
		}
		initialized = true;
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void OnLevelWasLoaded()
	{
		// Clears observers after each level load, so the serialized list applies only to the first
		// scene.
		observers = null;
	}
				
    void OnPurchaseCompleted(NativePurchase currentPurchase)
    {
        string startPackage = currentPurchase.Sku;
        if (!IsSpecialPurchase(startPackage)) {
            return;
		}
		
		string purchaseType = getPackageKind(startPackage);
		lastPurchase = purchaseType;
		// notify observers
		NotificationCenter.DefaultCenter.PostNotification(this, purchaseType);
		if(observers != null) {
			foreach(GameObject observer in observers) {
				if(observer != null) {
					observer.SendMessage(lastPurchase);
				}
			}
		}
    }

    /// <summary> OnPurchaseFailed </summary>
    /// <param name="original"> NativePurchase </param>
    void OnPurchaseFailed(NativePurchase original)
    {
        NotificationCenter.DefaultCenter.PostNotification(this, PF);
    }
    
    private bool IsSpecialPurchase(string package)
    {
        string type = getPackageKind(package);

        // Any kind not in the list below, including an unknown one, counts as special.
        bool result = true;
        switch (type)
        {
            case "credits":
            case "eggs":
            case "keys":
            case "powerups":
            case "bundle":
            case "powerspin":
                result = false;
                break;
        }
        
        return result;
    }

	private string getPackageKind (string packageTag)
	{
		int lastSlash = packageTag.LastIndexOf("_");
		// Takes the text after the last underscore and drops its final character: "pack_coins1"
		// gives start 5, length 11-4-2 = 5, so "coins". With no underscore, the result is the
		// whole tag minus its last character.
		return packageTag.Substring(lastSlash + 1, packageTag.Length - lastSlash - 2);
	}
	public static SpecialPurchasesManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (SpecialPurchasesManager) FindObjectOfType(typeof(SpecialPurchasesManager));
				if (_instance == null) {
					_instance = new GameObject("SpecialPurchasesManager").AddComponent("SpecialPurchasesManager") as SpecialPurchasesManager;
					// Only a newly created instance is initialized here. Initialize runs just once
					// per instance because of the flag.
					_instance.Initialize();
				}
			}
			return _instance;
		}
	}
}
