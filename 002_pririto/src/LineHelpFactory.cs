using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class LineHelpFactory : MonoBehaviour {

	public LineHelpBlock lineBlockPrefab;
	[Tooltip("Start at this line")]
	public int startLine = 0;
	[Tooltip("Maximum number of lines to show on this factory (use this to split into pages)")]
	public int maxLines = 120;

	void Start () {
		UIGrid grid = gameObject.GetComponent<UIGrid>();
		if (startLine >= SlotsEngine.Instance.machine.numberOfLines) {
			return;
		}
		for (int i = startLine; i < SlotsEngine.Instance.machine.numberOfLines; i++) {
			if (i >= startLine + maxLines) {
				break;
			}
			int[] line = SlotsEngine.Instance.machine.lineStrings[i];
			GameObject go = NGUITools.AddChild(this.gameObject, lineBlockPrefab.gameObject);
			LineHelpBlock lineBlock = go.GetComponent<LineHelpBlock>();
			// The colour uses i+1, the same 1-based index LinesManager.Init uses, so help block i
			// matches on-screen line i.
			lineBlock.Init(line, LinesManager.Instance.GetLineColor(i+1));
		}
		// Runs once after all children exist, so the grid places the full set.
		grid.Reposition();
	}
}
