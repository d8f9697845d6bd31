/*
 * Fills a UIGrid with one DebugLevelSelectButton for each entry in LevelManager.Instance.levels,
 * appending the index to each clone's name. A button's LevelSelected message makes it show the
 * chosen name and the fade panel.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class DebugLevelSelectGrid : MonoBehaviour 
{	
	UIGrid grid;
	public DebugLevelSelectButton buttonPrefab;
	
	public UIPanel fullFadeScreenPanel;
	
	public UILabel debugNextLevelLabel;

	void Start () 
	{
		grid = GetComponent<UIGrid>();
		
		for(int i = 0; i < LevelManager.Instance.levels.Length; i++)
		{
			GameObject buttonObj = NGUITools.AddChild(grid.gameObject, buttonPrefab.gameObject, false);
			buttonObj.name += i;
			DebugLevelSelectButton button = buttonObj.GetComponent<DebugLevelSelectButton>();
			button.Setup(LevelManager.Instance.levels[i]);
		}
		
		grid.Reposition(false);
	}
	
	// the method to be called from the child buttons SendMessageUp()
	public void LevelSelected()
	{
		// The bool cast is Unity's object check, so unassigned references are skipped.
		if((bool)debugNextLevelLabel)
		{
			debugNextLevelLabel.text = DebugLevelSelectButton.nextLevelToLoad;
		}
		
		if((bool)fullFadeScreenPanel)
		{
			NGUITools.SetActive(fullFadeScreenPanel.gameObject, true);
		}
	}
}
