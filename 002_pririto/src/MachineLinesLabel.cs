using UnityEngine;

//Used to label payline count
[RequireComponent (typeof (UILabel))]
public class MachineLinesLabel : MonoBehaviour
{	
	void Start ()
	{
		// Read once in Start, so a change to numberOfLines afterwards is not shown until the
		// object starts again.
		transform.GetComponent<UILabel>().text = SlotsEngine.Instance.machine.numberOfLines.ToString();
	}
}
