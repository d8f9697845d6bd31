using UnityEngine;

/// <summary>
/// A marker transform at every reel cell (reel-major), e.g. where coins fly from; missing markers
/// are made as children at the cell's position on the reels.
/// </summary>
public class SymbolPositions2D : MonoBehaviour
{
	public Transform[] positions;

	public Transform GetSymbolPosition(int reel, int row)
	{
		SlotMachine machine = SlotsEngine.Instance.machine;
		int index = reel * machine.numberOfRows + row;
		if (positions == null || positions.Length < machine.numberOfReels * machine.numberOfRows)
		{
			positions = new Transform[machine.numberOfReels * machine.numberOfRows];
		}
		if (positions[index] == null)
		{
			GameObject go = NGUITools.AddChild(gameObject);
			go.name = "pos" + reel + row;
			go.transform.position = ReelsManager.Instance.GetSymbolPosition(reel, row, 0f);
			positions[index] = go.transform;
		}
		return positions[index];
	}
}
