/*
 * Builds one LineMaker per payline from a grid of anchor points, then shows, hides and cycles
 * those lines. Init must run first: it creates lines and linesFlashing and sets isReady, which
 * Update waits for. ShowWinningLines or AddFlashingLine put won lines into linesFlashing and show
 * them together. After that, each lineFlashingCycleDelay seconds Update shows them one at a time
 * in turn. HideWinningLines empties the list and resets the timer, label, win boxes and reel
 * blinks.
 */
using UnityEngine; 
using System.Collections.Generic;

public class LinesManager : MonoSingleton<LinesManager> {

	private SlotsEngine slotsEngine;
	
	[Tooltip("For testing, turn this on and change the active lines to view what WinBoxes are asociated with what lines")]
	private bool showWinBoxesInLinePreview;
	
	public GameObject linesRoot;
	private LineMaker[] lines;
	[SerializeField] private Material lineMaterial;

	[SerializeField] private GameObject pointsRoot;
	private Transform[,] linePoints;

	[SerializeField] [Tooltip("Line colors to display")] private Color[] lineColor;

	[Tooltip("How far to extend the lines beyond the first and last reels (visual)")]
	[SerializeField] private float extendLineDistance = 2f;
	[SerializeField] private float lineThickness = 3.5f;

	[SerializeField] private float vlineFadeDuration = 0.2f;
	[SerializeField] private float lineFlashingCycleDelay = 0.15f;
	[SerializeField] private float cycleFadeInSpeed = 0.25f;
	[SerializeField] private float cycleFadeOutSpeed = 1.25f;
	
	private List<LineMaker> linesFlashing;

	private bool isReady;

	[SerializeField] private UILabel currentShownLineLabel;

	private int currentFlashingLine;
	private float currentFlashingLineTimeLeft;
	private int lastFlashingLine; //index
	
	public UISprite darkenBG;

	private bool firstCycle;
	private bool showingAllWonLines;
	
	/// <summary>
	/// Callers pass 1-based line numbers; the index wraps, so with 4 colours index 5 gives
	/// lineColor[1].
	/// </summary>
	public Color GetLineColor(int index) {
		return lineColor[index % lineColor.Length];
	}
	
	void Awake() {
		slotsEngine = SlotsEngine.Instance;
	}
	
	void Start() {
		NGUITools.SetActive(linesRoot, true);
 		NGUITools.SetActive(pointsRoot, true);
 
	}
	
	public void Init() {
		// Create points
		CreateLinePoints();
		
		// Create the lines
		lines = new LineMaker[slotsEngine.machine.numberOfLines];
		
		linesFlashing = new List<LineMaker>();
		
		for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++) {
			Color refColor = GetLineColor(lineIndex + 1);
			
			// BlazingSevens lines are still built, but with a fully transparent colour.
			if(slotsEngine.machine.type == SlotMachine.MachineType.BlazingSevens){
				refColor = new Color(0,0,0,0);
			}
			
			int[] lineString = slotsEngine.machine.lineStrings[lineIndex];
			LineMaker lm = NGUITools.AddChild<LineMaker>(linesRoot);
			// Two extra points carry the line past the first and last reels into the padding
			// columns CreateLinePoints adds.
			lm.points = new Transform[lineString.Length + 2];
			lm.lineMaterial = lineMaterial;
			lm.joins = Vectrosity.Joins.Weld;
			lm.color = refColor;
			lm.thickness = lineThickness;
			lm.fadeDuration = vlineFadeDuration;
			for (int i = 0; i < lm.points.Length; i++) {
				// Point i uses reel i-1, clamped at both ends. With 5 reels, points 0 and 1 read
				// lineString[0] and points 5 and 6 read lineString[4], so each extension stays on
				// the row of its end reel.
				int posRow = lineString[Mathf.Clamp(i - 1, 0, slotsEngine.machine.numberOfReels - 1)];
				Transform pos = linePoints[i, posRow];
				// A missing anchor leaves that slot null.
				if (pos) {
					lm.points[i] = pos.transform;
				}
			}
			
			lines[lineIndex] = lm;
		}
		
		isReady = true;
	}
	
	private void CreateLinePoints() {
		// Columns are shifted by one: column 0 holds reel -1 and the last column holds reel
		// numberOfReels. Those outer positions come from GetSymbolPosition with
		// extendLineDistance.
		linePoints = new Transform[slotsEngine.machine.numberOfReels+2, slotsEngine.machine.numberOfRows];
		for (int reelIndex = -1; reelIndex < slotsEngine.machine.numberOfReels+1; reelIndex++) {
			for (int rowIndex = 0; rowIndex < slotsEngine.machine.numberOfRows; rowIndex++) {
				linePoints[reelIndex + 1, rowIndex] = CreateLinePoint(reelIndex, rowIndex, ReelsManager.Instance.GetSymbolPosition(reelIndex, rowIndex, extendLineDistance));
			}
		}
	}

	private Transform CreateLinePoint(int reel, int row, Vector3 position) {
		GameObject newPoint = NGUITools.AddChild(linesRoot);
		newPoint.name = "point" + (reel+1) + row;
		// Keeps the parent's z, so every point lies in linesRoot's plane.
		Vector3 setPos = new Vector3(position.x, position.y, newPoint.transform.parent.position.z);
		newPoint.transform.position = setPos;
		return newPoint.transform;
	}	
	
	public void Update() {
		if (isReady) {
			UpdateFlashingLines();
		}
	}
	
	private void UpdateFlashingLines() {
	
		if (linesFlashing.Count > 0) {
			
			currentFlashingLineTimeLeft -= Time.deltaTime;
			
			if (currentFlashingLineTimeLeft < 0) {
				
				//hide all lines if the lines are still shown
				
				currentFlashingLineTimeLeft = lineFlashingCycleDelay;
				
				// The first expiry after lines are added hides the whole group. HideAllLines also
				// sets firstCycle, so the branch below advances even when only one line won.
				if (showingAllWonLines) {
					HideAllLines();
				}
				showingAllWonLines = false;
				
				//cycle the flashing lines
				if(firstCycle) {
					firstCycle = false;
					ChangeLineColors();
				} else {
					// A single won line is shown once after the group hides and then stays on.
					if (linesFlashing.Count > 1) ChangeLineColors();
				}
			}
		}
	}
	
	
	private void ChangeLineColors() {
		if (linesFlashing.Count > 0) {
			// Hides the current line, steps with wraparound and shows the next. Three lines at
			// index 2 go to 0; one line is hidden and shown again. The notification is posted even
			// when the list is empty.
			linesFlashing[currentFlashingLine].InstantLineActive(false);//HideLine
			
			lastFlashingLine = currentFlashingLine;
			
			currentFlashingLine++;
			if (currentFlashingLine >= linesFlashing.Count) {
				currentFlashingLine = 0;
			}
			
			
			linesFlashing[currentFlashingLine].InstantLineActive(true); //ShowLine
		}

		NotificationCenter.DefaultCenter.PostNotification(this, "OnWinningLineColorChange");
	}
	
	
	public int GetLinesCount()
	{
		return lines.Length;
	}
	
	public int GetCurrentFlashingLine() {
		if (linesFlashing.Count > 0) {
			// Maps the flashing LineMaker back to its 1-based line number; 0 means nothing is
			// flashing.
			return System.Array.IndexOf(lines, linesFlashing[currentFlashingLine]) + 1;
		}
		return 0;
	}
	
	private void InstantHideLine(int indexNumber) {
		lines[indexNumber].InstantLineActive(false);
	}
	
	private void InstantShowLine(int indexNumber) {
		lines[indexNumber].InstantLineActive(true);
	}

	private void HideLine(int indexNumber) 
	{
		if (indexNumber > -1) {
			lines[indexNumber].LineActive(false);
		}
	}

	private void ShowLine(int indexNumber)
	{
		if (indexNumber > -1) {
			// When cycleFadeInSpeed is 0 no line is shown, but the label still updates.
			if (cycleFadeInSpeed != 0) {
				
				if (showWinBoxesInLinePreview) {
					//for testing UI
					HideAllLines();
					WinBoxes.Instance.HideAll();
					for (int i = 0; i < 5; i++) {
						WinBoxes.Instance.AddWinBox(i, slotsEngine.machine.lineStrings[indexNumber][i], 0, true);
					}
					WinBoxHighlighter[] allWinBoxHighlighters = FindObjectsOfType(typeof(WinBoxHighlighter)) as WinBoxHighlighter[];
					foreach (WinBoxHighlighter windowBox in allWinBoxHighlighters) {
						windowBox.UpdateColors();
					}
				}
				lines[indexNumber].LineActive(true);
			}
		}	
		
		// uilabel
		if (currentShownLineLabel) {
			// The label shows the 1-based line number.
			currentShownLineLabel.text = (indexNumber + 1).ToString();
		}
	}
	
	//previewing the lines in the pay table selection
	public void ShowLinesPreview(int lineNumber)
	{
		HideWinningLines();
		WinBoxes.Instance.DarkenReels();
		// BlazingSevens stops here, after hiding win lines and darkening the reels.
		if(slotsEngine.machine.type == SlotMachine.MachineType.BlazingSevens) {
			return;
		}
		
		for (int i = 0; i < lines.Length; i++) {
			// Fades in the first lineNumber lines and fades out the rest: lineNumber 3 shows
			// indices 0 to 2.
			if (i < lineNumber) {
				ShowLine(i);
			} else {
				HideLine(i);
			}
		}
	}
	
	public void HideAllLines() {
		firstCycle = true;
		for (int i = 0; i < lines.Length; i++) {
			InstantHideLine(i);
		}
	}
	
	
	public void ShowWinningLines() {
		for (int i = 0; i < slotsEngine.machine.numberOfLines; i++) {
			// A positive credit value marks a won line; the number passed is 1-based.
			if (slotsEngine.machine.lineCreditValues[i] > 0) {
				AddFlashingLine(i + 1);
			}
		}
	}
	
	public void AddFlashingLine(int lineNumber) {
		linesFlashing.Add(lines[lineNumber-1]);
		ShowLine(lineNumber-1);
		// Makes the next timer expiry hide all shown lines before cycling starts.
		showingAllWonLines = true;
	}
	
	public void HideWinningLines() {
		if (linesFlashing.Count > 0) {
			for (int i = 0; i < linesFlashing.Count; i++) {
				linesFlashing[i].InstantLineActive(false);
			}
			
			linesFlashing.Clear();
		}

		// Restarts the timer, so new wins stay up for a full delay before the first hide.
		currentFlashingLineTimeLeft = lineFlashingCycleDelay;			
		
		if (currentShownLineLabel) {
			currentShownLineLabel.text = string.Empty;
		}
		
		currentFlashingLine = 0;
		lastFlashingLine = 0;
		HideAllLines();
		WinBoxes.Instance.HideAll();
		ReelsManager.Instance.StopAllBlinks();
	}
}
