/*
 * Turns a header click into a collapsed/expanded flag for a section whose contents sit in a
 * UITable. On expanding, it springs the enclosing UIDraggablePanel so the contents come into view.
 * Awake reads the starting state from toggleActive and hooks the header's click.
 * RecenterOnGameObject converts positions into the panel's local space and passes the target to
 * SpringPanel. Contents are added and removed under the table's object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CollapsableSection : MonoBehaviour
{
	public TweenRotation toggleStateIndicator;
	public Transform toggleActive;
	public UITable contentsTable;
	public Collider headerToggle;
	public bool collapsed = true;
	public bool containsDragPanel = true;
	private Vector3 rotationWhenOpen = new Vector3(0,0,0);
	private Vector3 rotationWhenClosed = new Vector3(180,0,0);
	private bool lastCollapsed;
	
	private float springStrength = 1.25f;
	private bool halfOffset = true;
	
	private bool awakeFinished;
	
	void Awake(){
		// The starting state comes from the scene: an inactive toggleActive object means
		// collapsed.
		collapsed = !toggleActive.gameObject.activeSelf;
		lastCollapsed = collapsed;
		
		UIEventListener.Get(headerToggle.gameObject).onClick += OnToggle;
		awakeFinished = true;
	}
	
	public GameObject AddChildToContents(GameObject prefab) {
		GameObject newChild = NGUITools.AddChild(contentsTable.gameObject, prefab, false);
		return newChild;
	}
	
	public void ClearContent() {
		while(contentsTable.gameObject.transform.childCount>0)
		{
			NGUITools.Destroy(contentsTable.gameObject.transform.GetChild(0).gameObject);					
		}
	}
	
	void OnToggle(GameObject sender){
		collapsed = !collapsed;
		if(!collapsed){
			RecenterOnGameObject(contentsTable.gameObject, true);
		}
	}
	
	
	UIDraggablePanel _draggablePanel;
	/// <summary>
	/// Looked up once in the parents and cached; if none exists it logs a warning, disables this
	/// component and returns null.
	/// </summary>
	UIDraggablePanel draggablePanel 
	{
		get 
		{
			if(_draggablePanel == null)
			{
				_draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
				if (_draggablePanel == null)
				{
					Debug.LogWarning(GetType() + " requires " +
					                 typeof(UIDraggablePanel) + " on a parent object in order to work", this);
					enabled = false;
					return null;
				}
			}
			return _draggablePanel; 
		} 
	}
	
	public void RecenterOnGameObject(GameObject target, bool onlySpringDown=false){
		if (!containsDragPanel){
			return;
		}
		float extraOffset = -160;
		Vector4 cr = draggablePanel.panel.clipRange;
		Transform panelTrans = draggablePanel.panel.cachedTransform;
		Vector3 vCenterPoint = panelTrans.localPosition;
		vCenterPoint.x += cr.x;
		vCenterPoint.y += cr.y;

		// halfOffset is true, so the world-space view centre is halved before use.
		vCenterPoint = halfOffset? panelTrans.parent.TransformPoint(vCenterPoint)/2:panelTrans.parent.TransformPoint(vCenterPoint);

		Vector3 currentPosition = vCenterPoint - (draggablePanel.currentMomentum * (draggablePanel.momentumAmount * 0.1f));
		
		// Momentum is cleared even when target is null.
		draggablePanel.currentMomentum = Vector3.zero;
		float distanceToMovePanel = float.MaxValue;
		Transform targetParent = transform;
		if (target != null)
		{
			// find out the target's position in panel-local coordinates
			var localTarget = panelTrans.InverseTransformPoint(target.transform.position);
			// find out the current UIPanel view in local coordinates
			var localPanelOffset = panelTrans.InverseTransformPoint(vCenterPoint);
			Vector3 vOFfset = (localTarget - localPanelOffset);

			//Limit Offset.
			if(draggablePanel.scale.x==0) vOFfset.x = 0;
			if(draggablePanel.scale.y==0) vOFfset.y = 0;
			if(draggablePanel.scale.z==0) vOFfset.z = 0;

			// With onlySpringDown, a target more than 80 units above the view centre leaves the
			// panel where it is.
			if(onlySpringDown && vOFfset.y > 80f){
				return;
			}

			// Example: an offset y of 50 becomes -110 after the -160 shift, so the panel springs
			// to localPosition.y + 110 at strength 1.25.
			vOFfset = new Vector3(vOFfset.x, vOFfset.y + extraOffset, vOFfset.z);

			SpringPanel.Begin(draggablePanel.gameObject, panelTrans.localPosition - vOFfset, springStrength);
		}
	}
}
