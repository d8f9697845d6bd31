using UnityEngine;
using pririto.bingo;

/// <summary>
/// Puts the value that BingoApp.Data resolves for key, index and innerIndex into the UILabel on
/// this same GameObject.
/// </summary>
public class BingoDataBound : MonoBehaviour {

	public string key;
	public string index;
	public string innerIndex;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// The label is rebound every time the object is enabled, so it shows current player data after
	/// each reopen.
	/// </summary>
	void OnEnable() {
		bindData();
	}

	private void bindData() {
		string data = BingoApp.Data.getDataForKey(key, index, innerIndex);
		UILabel label = gameObject.GetComponent<UILabel>();
		label.text = data;

	}

	// Update is called once per frame
	void Update () {
	
	}
	
}
