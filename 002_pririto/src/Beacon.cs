using UnityEngine;
using System.Collections.Generic;
using FullInspector;
using System;


/// <summary>
/// On Start, reparents the single scene object that has ObjectTag under this object and sets its
/// local transform.
/// </summary>
public class Beacon : MonoBehaviour 
{
  [UnityEngine.SerializeField]
  string ObjectTag;//the object that we are looking to have as a child

	[FullInspector.Tooltip("The beacon will only beckon this tag once per session, useful if you doing something with persistant beacons.")]
  public bool onlyBeckonOnce;//if this is set to true, we are going to keep track of the tags that are children and love them

  [UnityEngine.SerializeField]
  Vector3 childPosition = Vector3.zero;
  [UnityEngine.SerializeField]
  Quaternion childRotation = Quaternion.identity;
  [UnityEngine.SerializeField]
  Vector3 childScale = Vector3.one;

  /// <summary>
  /// This list is static, so it is shared by every beacon and lasts until the domain reloads.
  /// </summary>
  static List<string> tagsTheBeaconHasBeckoned = new List<string>();//a list of tags that this beacon has beckoned

	void Awake()
	{
		if(Monolith.Instance == null)
		{
		}
	}
	
	void Start()
	{
		if(onlyBeckonOnce && tagsTheBeaconHasBeckoned.Contains(ObjectTag))//if this is already a tag, we dont want to beckon this tag again this session
		{
			return;
		}

		//then we look all over for objects with that tag (hopefully the one we think it is, but not always the case), if we dont have one of
		//this tag in our hierarchy...
		GameObject[] blackMagic = GameObject.FindGameObjectsWithTag(ObjectTag);
		// Gives up when the tag is ambiguous (more than one match) or has no match at all.
		if(blackMagic.Length > 1)
		{
			return;
		}

		if(blackMagic == null || blackMagic.Length == 0)
		{
			return;
		}


		//otherwise, we bring him to our child directionary..
		Transform ourDanky = blackMagic[0].transform;
		// Position, rotation and scale are set after parenting so they count in this object's
		// local space.
		ourDanky.parent = gameObject.transform;
		ourDanky.localPosition = childPosition;
		ourDanky.localRotation = childRotation;
		ourDanky.localScale = childScale;

		tagsTheBeaconHasBeckoned.Add(ObjectTag);//then we need the beacon to not bother beckon ObjectTag again unless they tell him he can.
	}
}
