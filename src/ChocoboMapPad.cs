/*
 * Forwards a held direction to the shared ChocoboMap once per frame. Each direction handler sets a
 * unit step in movX/movY and raises is_press, BtnRelease lowers it, and Update calls MoveTest only
 * while it is raised. SetPos shows the pad's parent and places it beside a reference line,
 * mirrored by side.
 */
using UnityEngine;

public class ChocoboMapPad : MonoBehaviour {
	// パッドのサイズ
	private const int pad_sixe_x = 180;
	private const int pad_sixe_y = 180;

	public UIAnchor anchor;
	public GameObject parent;
	
	private int movX;
	private int movY;
	private bool is_press;

	// Use this for initialization
	void Start () {
		is_press = false;
	}
	
	// Update is called once per frame
	void Update () {
		Move();
	}

	public void SetActive( bool active){
		parent.SetActive( active);
	}

	public void SetPos( UIAnchor.Side side, Transform under_line){
		anchor.side = side;
		parent.SetActive( true);

		float offset_x = 100f;
		if( anchor.side == UIAnchor.Side.Right){
			offset_x = -offset_x;
		}
		// Example: Side.Right gives x = -100, and y is always 100 above under_line's y.
		parent.transform.localPosition = new Vector3(offset_x,under_line.localPosition.y + 90f + 10f,parent.transform.localPosition.z);
	}

	private void Move(){
		if(!is_press){ return; }

		ChocoboMap.GetInstance().MoveTest(movX,movY);
	}

	private void MoveR(){
		Utility.Log("MoveR");
		is_press = true;
		movX = 1;
		movY = 0;
	}
	private void MoveL(){
		Utility.Log("MoveL");
		is_press = true;
		movX = -1;
		movY = 0;
	}
	private void MoveU(){
		Utility.Log("MoveU");
		is_press = true;
		movX = 0;
		movY = -1;
	}
	private void MoveD(){
		Utility.Log("MoveD");
		is_press = true;
		movX = 0;
		movY = 1;
	}
	private void BtnRelease(){
		is_press = false;
	}
}
