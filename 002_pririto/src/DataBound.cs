/*
 * Whenever enabled, fills the UILabel on the same GameObject with the BingoApp.Data string found
 * for key, index and innerIndex.
 */
using UnityEngine;

public class DataBound : MonoBehaviour
{
	public string key;
	public string index;
	public string innerIndex;
	public DataBound()
	{
	}
	void Start()
	{
	}
	void OnEnable()
	{
		this.bindData();
	}
	void bindData()
	{
		string value = BingoApp.Data.getDataForKey(this.key, this.index, this.innerIndex);
		var label = gameObject.GetComponent<UILabel>();
		label.text = value;
	}
	void Update()
	{
	}
}
