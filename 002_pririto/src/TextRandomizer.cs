/*
 * Shows one string, chosen at random from the Inspector list on Awake, on this object's UILabel.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TextRandomizer : MonoBehaviour
{

	[SerializeField]
	private string[] possibleText;


	// Use this for initialization
	void Awake () 
	{
		RandomizeText();
	}
	

	public void RandomizeText ()
	{
		// The integer Random.Range excludes its upper bound, so with 3 strings idx is 0, 1 or 2.
		int idx = Random.Range(0, possibleText.Length);
		this.gameObject.GetComponent<UILabel>().text = possibleText[idx];
	}
}
