using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The called-numbers board: one CalledBox per ball number (box i shows number i + 1), checked
/// as the balls are called. Boxes are taken from the children, or built from calledBoxPrefab
/// when there are none.
/// </summary>
public class Called : MonoBehaviour
{
	public GameObject calledBoxPrefab;
	public UIGrid grid;

	List<CalledBox> boxes = new List<CalledBox>();

	void setupBoxes()
	{
		if (boxes.Count >= GameRoom.NUMBERS)
			return;
		boxes.Clear();
		boxes.AddRange(GetComponentsInChildren<CalledBox>(true));
		GameObject parent = grid != null ? grid.gameObject : gameObject;
		while (calledBoxPrefab != null && boxes.Count < GameRoom.NUMBERS)
		{
			GameObject obj = NGUITools.AddChild(parent, calledBoxPrefab);
			boxes.Add(obj.GetComponent<CalledBox>());
		}
		for (int i = 0; i < boxes.Count; i++)
			boxes[i].init(i + 1);
		if (grid != null)
			grid.Reposition();
	}

	public void checkBox(int number)
	{
		setupBoxes();
		if (number >= 1 && number <= boxes.Count)
			boxes[number - 1].setCheck();
	}

	public void clearBoxes()
	{
		setupBoxes();
		foreach (CalledBox box in boxes)
			box.clearCheck(true);
	}
}
