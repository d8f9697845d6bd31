/*
 * Gates a GameObject behind a FeatureLocker feature. It subscribes to CheckFeatureCreepers in
 * Awake and loads the feature's unlock level, purchase flag and launch flag by featureName. It
 * then shows or hides itself by comparing those values with the player's level and purchase state,
 * and hidesInstead inverts that visibility. Features with launchOptions also subscribe to
 * LaunchFeatureCreepers and register with FeatureLocker, so a launch request can send OnClick to
 * this object and all its children. Once unlocked, it drops both subscriptions.
 */
using UnityEngine;

public class FeatureCreeper : MonoBehaviour
{
	[HideInInspector]
	public string featureName = string.Empty;
	public bool hidesInstead;
	
	int unlockLevel;
	bool purchaseRequired;
	bool launchOptions;
	bool alreadyUnlocked;
	
	bool isReady;
	bool isGameScene;
	
	int ghostNumber;

	void Awake()
	{
		RegisterCheck();
	}

	void Start()
	{
		// A zero unlockLevel means SetUp has not yet loaded a nonzero level, so the initializing
		// check runs here.
		if(unlockLevel == 0)
			FeatureCheck( true );

		if( FeatureLocker.featureToLaunch != string.Empty )
			LaunchFeature( FeatureLocker.featureToLaunch );
	}

	void OnDestroy()
	{
		UnregisterCheck();
		UnregisterLaunch();
	}

	void RegisterCheck()
	{
		FeatureLocker.CheckFeatureCreepers += FeatureCheck;
	}

	void RegisterLaunch()
	{
		FeatureLocker.LaunchFeatureCreepers += LaunchFeature;
		FeatureLocker.Instance.RegisteredLaunchCreeps.Add( this );
	}

	void UnregisterCheck()
	{
		FeatureLocker.CheckFeatureCreepers -= FeatureCheck;
		if( FeatureLocker.Instance != null )
			FeatureLocker.Instance.RegisteredLaunchCreeps.Remove( this );
	}

	void UnregisterLaunch()
	{
		FeatureLocker.LaunchFeatureCreepers -= LaunchFeature;
		if( FeatureLocker.Instance != null )
			FeatureLocker.Instance.RegisteredLaunchCreeps.Remove( this );
	}

	void SetUp( FeatureLocker.LockedFeature feature )
	{
		// A featureName that is not in FeatureLocker's list removes this component and leaves the
		// object's active state as it was.
		if( feature == null )
		{
			UnregisterLaunch();
			Destroy ( this );
			return;
		}

		unlockLevel = feature.unlockLevel;
		purchaseRequired = feature.purchaseRequired;
		launchOptions = feature.launchOptions;
		if( launchOptions )
			RegisterLaunch();
	}

	void FeatureCheck( bool init = false )
	{
		if( init )
			SetUp( FeatureLocker.Instance.GetFeatureFromName( featureName ) );

		CheckLock();
	}

	public void LaunchFeature( string launchName )
	{
		if( !launchOptions ) return;
		if( launchName != featureName ) return;
		if( !( this == null || gameObject == null || transform == null ) )
			RecurisivelySendMessage( transform );
		FeatureLocker.featureToLaunch = string.Empty;
		UnregisterLaunch();
	}

	void RecurisivelySendMessage( Transform t )
	{
		// DontRequireReceiver lets objects without an OnClick handler be passed over without
		// error.
		t.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		if( t.childCount > 0 )
			foreach( Transform child in t )
				if( child != null )
					RecurisivelySendMessage( child );
	}

	void CheckLock()
	{
		if( alreadyUnlocked ) return;

		if( purchaseRequired && !FeatureLocker.PlayerIsPurchaser )
		{
			NGUITools.SetActive( gameObject, hidesInstead ? true : false );
			return;
		}

		if( FeatureLocker.Instance.PlayerLevel >= unlockLevel )
		{
			alreadyUnlocked = true;
			UnregisterCheck();
			UnregisterLaunch();
			NGUITools.SetActive( gameObject, hidesInstead ? false : true );
		}
		else
		{
			NGUITools.SetActive( gameObject, hidesInstead ? true : false );
		}
	}
}
