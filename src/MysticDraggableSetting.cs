/*
 * Sets up a horizontally scrolling, soft-clipped NGUI panel whose clip area matches the rectangle
 * between the menu body's top-left and bottom-right markers. It also adds a box collider over that
 * area so drags anywhere in it scroll the panel. LateUpdate keeps the collider centred on the
 * panel's current clip position, and clippingReset restores the initial clip, optionally offset.
 */
using UnityEngine;

public class MysticDraggableSetting : MonoBehaviour
{
	public UIPanel uiPanel;
	public UIDraggablePanel uiDraggablePanel;

	private Vector2 clippingSize;
	private Vector2 clippingCenter;
	private Vector2 clippingSoftness;
	private Vector4 clipRange;
	//UIDragScrollViewの設置用

	private GameObject scrollHitObject;

	public Vector2 ClippingSize
	{
		get
		{
			return this.clippingSize;
		}
	}

	// Use this for initialization
	void Start()
	{
		this.uiPanel.clipping = UIDrawCall.Clipping.SoftClip;

		// Each corner is the sum of its own and its parent's local positions.
		Vector3 clip_br = MainMenuScript.MenuBodyBR.transform.parent.localPosition + MainMenuScript.MenuBodyBR.transform.localPosition;
		Vector3 clip_tl = MainMenuScript.MenuBodyTL.transform.parent.localPosition + MainMenuScript.MenuBodyTL.transform.localPosition;

		// Example: top-left (-100, 200) and bottom-right (300, -100) give a size of (400, 300) and
		// a centre of (100, 50).
		this.clippingSize = new Vector2( clip_br.x - clip_tl.x, clip_tl.y - clip_br.y );
		this.clippingCenter = new Vector2( clip_tl.x + this.clippingSize.x / 2.0f, clip_tl.y - this.clippingSize.y / 2.0f );
		this.clippingSoftness = new Vector2( 0f, 0f );

		// Scale (1, 0, 0) lets the panel move only along x.
		this.uiDraggablePanel.scale = new Vector3( 1f, 0f, 0f );
		this.uiDraggablePanel.dragEffect = UIDraggablePanel.DragEffect.MomentumAndSpring;
		this.uiDraggablePanel.disableDragIfFits = true;

		this.uiDraggablePanel.momentumAmount = 50.0f;

		Utility.Log( "clippingSize" + this.clippingSize );
		Utility.Log( "clippingCenter" + this.clippingCenter );
		Utility.Log( "clippingSoftness" + this.clippingSoftness );

		//当たり判定
		if ( this.scrollHitObject == null )
		{
			this.scrollHitObject = new GameObject();
			this.scrollHitObject.name = "Body Menu Collider";

			// The collider object is a child at zero offset and unit scale, so its center and size
			// are in this object's local space.
			this.scrollHitObject.transform.parent = this.gameObject.transform;
			this.scrollHitObject.transform.localPosition = Vector3.zero;
			this.scrollHitObject.transform.localScale = Vector3.one;

			BoxCollider box_collider = this.scrollHitObject.AddComponent<BoxCollider>();
			box_collider.center = new Vector3( this.clippingCenter.x, this.clippingCenter.y, 0 );
			box_collider.size = new Vector3( this.clippingSize.x, this.clippingSize.y, 0 );

			UIDragPanelContents uiDragPanelContents = this.scrollHitObject.AddComponent<UIDragPanelContents>();
			uiDragPanelContents.draggablePanel = this.uiDraggablePanel;
		}

		// Must follow the collider's creation, since clippingReset reads its BoxCollider.
		this.clippingReset();

		this.uiDraggablePanel.disableDragIfFits = true;

		this.clipRange = this.uiPanel.clipRange;
	}

	void LateUpdate()
	{
		//UIPanelの座標にあわせて移動
		this.scrollHitObject.GetComponent<BoxCollider>().center = new Vector3( this.uiPanel.clipRange.x, this.uiPanel.clipRange.y, 0 );
	}

	public void clippingReset()
	{
		this.uiPanel.clipRange = new Vector4( this.clippingCenter.x, this.clippingCenter.y, this.clippingSize.x, this.clippingSize.y );
		this.uiPanel.clipSoftness = this.clippingSoftness;
		this.scrollHitObject.GetComponent<BoxCollider>().center = new Vector3( this.clippingCenter.x, this.clippingCenter.y, 0 );

		this.uiDraggablePanel.ResetPosition();
		this.uiDraggablePanel.repositionClipping = true;
	}

	/// <summary>
	/// Offsets apply to the clip only; the collider is centred on the unshifted centre until the
	/// next LateUpdate moves it.
	/// </summary>
	public void clippingReset( Vector2 size_ofset, Vector2 center_ofset )
	{
		this.uiPanel.clipRange = new Vector4( this.clippingCenter.x + center_ofset.x, this.clippingCenter.y + center_ofset.y, this.clippingSize.x + size_ofset.x, this.clippingSize.y + size_ofset.y );
		this.uiPanel.clipSoftness = this.clippingSoftness;
		this.scrollHitObject.GetComponent<BoxCollider>().center = new Vector3( this.clippingCenter.x, this.clippingCenter.y, 0 );

		this.uiDraggablePanel.ResetPosition();
		this.uiDraggablePanel.repositionClipping = true;
	}
}
