/*
 * Colours and activates, for each entry of a line, the child sprite named from its position and
 * value.
 */
using UnityEngine;

public class LineHelpBlock : MonoBehaviour {

	void Start () {
	
	}
	
	public void Init(int[] line, Color color) {
		for (int i = 0; i < line.Length; i++) {
			// The name joins "square", the index and the value: i 2 with line[2] 1 gives
			// "square21". A missing child, or one without a UISprite, is skipped.
			string name = "square" + i + line[i];
			Transform square = transform.FindChild(name);
			if (square != null) {
				UISprite sprite = square.GetComponent<UISprite>();
				if (sprite != null) {
					NGUITools.SetActive(square.gameObject, true);
					sprite.color = color;
				}
			}
		}
	}

	void Update () {
	
	}
}
