/*
 * On Awake, clones the first scratcher prefab whose name contains scratcherNameToUse under parent,
 * gives it the upsell window, registers it as StoreViewUI.Instance.scratchCard and sets its z to
 * zDepth.
 */
using UnityEngine;

public class ScratchCardMaker : MonoBehaviour 
{
		public GameObject parent;
		public float zDepth = -1200f;
		
		[SerializeField]
		private string scratcherNameToUse = "FreakinRich";

		public GameObject[] scratchers;
		public GameObject scratchCardUpsellWindow;
		
		void Awake ()
		{
				CreateScratcher ();  
		}
		
		/// <summary>
		/// Matching is a substring test in array order, so the first partial match wins; no match
		/// returns null and CreateScratcher then creates nothing.
		/// </summary>
		public GameObject ScratcherToClone ()
		{

				for (int i = 0; i < scratchers.Length; i++) 
				{
						if (scratchers [i].gameObject.name.Contains (scratcherNameToUse)) 
						{
								return scratchers [i];
						}
				}


				return null;
		}

		public void CreateScratcher ()
		{
				GameObject prefab = ScratcherToClone ();

				if(prefab == null)
					return;

				ScratchCard scratchCard = NGUITools.AddChild (parent, prefab, false).GetComponent<ScratchCard>();

				scratchCard.scratcherUpsellWindow = scratchCardUpsellWindow;
				StoreViewUI.Instance.scratchCard = scratchCard;
				scratchCard.transform.localPosition = new Vector3 (0f, 0f, zDepth); 
		}

}
