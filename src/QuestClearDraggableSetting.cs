/*
 * Gives a clipped NGUI scroll panel a child BoxCollider that matches its clip rectangle, with a
 * drag-contents component pointing back at the panel's UIDraggablePanel, so drags over the visible
 * area scroll it.
 */
using UnityEngine;

public class QuestClearDraggableSetting : MonoBehaviour {

	GameObject scrollHitObject;
	UIPanel uiPanel;
	UIDraggablePanel uiDraggablePanel;
	
	// Use this for initialization
	void Start () {
		uiPanel = gameObject.GetComponent<UIPanel>();
		uiDraggablePanel = gameObject.GetComponent<UIDraggablePanel>();
		
		if( scrollHitObject == null ){
			scrollHitObject = new GameObject();
			scrollHitObject.name = "Body Menu Collider";
			scrollHitObject.transform.parent = gameObject.transform;
			scrollHitObject.transform.localPosition = Vector3.zero;
			scrollHitObject.transform.localScale = Vector3.one;
			
			BoxCollider collider = scrollHitObject.AddComponent<BoxCollider>();
			collider.center = new Vector3(uiPanel.clipRange.x, uiPanel.clipRange.y, 0);
			collider.size = new Vector3(uiPanel.clipRange.z, uiPanel.clipRange.w, 0);
			
			UIDragPanelContents dragContents = scrollHitObject.AddComponent<UIDragPanelContents>();
			dragContents.draggablePanel = uiDraggablePanel;	
		}
	}
	
	void LateUpdate () {
		// Scrolling moves the clip centre, so the collider is re-centred every frame; its size is
		// set only once, in Start.
		scrollHitObject.GetComponent<BoxCollider>().center = new Vector3(uiPanel.clipRange.x, uiPanel.clipRange.y, 0);
	}
}
