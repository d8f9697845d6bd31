/*
 * Serializes a nested setup that holds a CurrencyStatView prefab reference for this component.
 */
using UnityEngine;

public class CurrencyStatViewCluster : MonoBehaviour 
{
		[System.Serializable]
		public class UISetup
		{
				private CurrencyStatView currencyStatViewPrefab;
		}

		[SerializeField] private UISetup UI;

		void Start ()
		{
	
		}

		private void CreateStats ()
		{

		}
}
