/*
 * While any PictItemTap press is active, casts the touch ray against this object's children each
 * frame. For each managed item under the finger, it collects that item's pictlogica ID and plays
 * its reveal effects. The IDs go into the static PidList, which PictItemTap clears on press and
 * submits on release. In the same frame, the vertical scroll bar is nudged when the touch is near
 * the top or bottom bands marked by MainMenuScript's auto-scroll objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class PictItemTapManager : MonoBehaviour
{
	public Camera cam;
	public UIDraggablePanel uiDraggablePanel;
	public GameObject effectList;

	/// <summary>
	/// Each pictlogica ID is stored at most once, because of the Contains check before Add.
	/// </summary>
	private static List<int> pidList = new List<int>();
	public static List<int> PidList {
		get {
			return pidList;
		}
	}

	private static GameObject managerObject;
	public static GameObject ManagerObject {
		get {
			return managerObject;
		}
	}

	private void Awake() {
		// Publishes this instance through the static ManagerObject; if there are several
		// instances, the last one to wake replaces the earlier ones.
		managerObject = gameObject;
	}

	private void Update() {
		if (PictItemTap.IsTap) {
			Vector2 pos = UICamera.lastTouchPosition;
			Ray ray = cam.ScreenPointToRay (pos);
			RaycastHit hit;
			int childNum = transform.childCount;
			for (int i=0; i<childNum; i++) {
				GameObject childObj = transform.GetChild (i).gameObject;
				// Every child must carry PictItemTap, and only managed children are hit-tested.
				if (childObj.GetComponent<PictItemTap>().IsManagedTarget == true) {
					BoxCollider collider = childObj.GetComponent<BoxCollider>();
					// The bool result is ignored; the hit's collider is compared instead, and on a
					// miss it is not this collider.
					collider.Raycast (ray, out hit, float.PositiveInfinity);
					if (hit.collider == collider) {
						int id = childObj.GetComponent<MenuItemUtility>().id;
						// Maps the child's menu id to its plate and then to the master pictlogica
						// record, so PidList holds pictlogica IDs rather than menu item ids.
						m_pictlogica pictlogica = MasterData.PictlogicaData[MenuCommon.PlateDataDict[id].PictId];
						if (pidList.Contains(pictlogica.Id) == false) {
							SoundDrv.PlaySe("se1023");
							pidList.Add(pictlogica.Id);
							Utility.Log("add pid:" + pictlogica.Id);

							childObj.transform.Find("OpenItem").gameObject.SetActive(false);
							childObj.transform.Find("OpenItem2").gameObject.SetActive(false);
							
							// effectList must contain a child named exactly like this item, with
							// each animator path listed below under it.
							effectList.transform.Find(childObj.name).gameObject.SetActive(true);
							effectList.transform.Find(childObj.name + "/OpenItem_Anime/ItemGet_Anime").GetComponent<Animator>().Play(0);
							effectList.transform.Find(childObj.name + "/OpenItem_Anime2/ItemGet_Anime").GetComponent<Animator>().Play(0);
							effectList.transform.Find(childObj.name + "/OpenGetNum/GetNumber").GetComponent<Animator>().Play(0);
							effectList.transform.Find(childObj.name + "/OpenGetNum2/GetNumber").GetComponent<Animator>().Play(0);
							effectList.transform.Find(childObj.name + "/Pictlogica_ItemGetEffect").GetComponent<Animator>().Play(0);

							childObj.transform.Find("ItemOpenEffect").gameObject.SetActive(false);
						}
					}
				}
			}

			//自動スクロール倍率の変更
			//画像に沿わせた範囲をスクロールさせる
			//高いところまで手を持ってったら、ゆっくりと
			//低いところまで持ってったら、はやく

			float tapPos_y = pos.y;

			Camera _mainCamera = MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().mainCamera;
			Vector3 _tmpPosA = (_mainCamera.WorldToScreenPoint (MainMenuScript.AutoScroll_TopHigh.transform.position));
			Vector3 _tmpPosB = (_mainCamera.WorldToScreenPoint (MainMenuScript.AutoScroll_TopLow.transform.position));
			Vector3 _tmpPosC = (_mainCamera.WorldToScreenPoint (MainMenuScript.AutoScroll_BottomHigh.transform.position));
			Vector3 _tmpPosD = (_mainCamera.WorldToScreenPoint (MainMenuScript.AutoScroll_BottomLow.transform.position));

			// Screen y grows upward. Above TopHigh the scroll value moves by -0.003 per frame;
			// between TopLow and TopHigh it moves by -0.001. For example, 60 frames above TopHigh
			// shift it by -0.18.
			if (tapPos_y > _tmpPosA.y) {
				//自動スクロールの範囲内だったら、スクロールの最大値が増加してるので、そこに到達しようと、
				//下から上に持ってく処理を入れてみる。
				uiDraggablePanel.verticalScrollBar.scrollValue += -0.003f;
			}else if (tapPos_y > _tmpPosB.y) {
				uiDraggablePanel.verticalScrollBar.scrollValue += -0.001f;
			}

			// These bands are tested independently of the top ones. Below BottomHigh adds 0.003
			// per frame; otherwise, below BottomLow adds 0.001.
			if (tapPos_y < _tmpPosC.y) {
				uiDraggablePanel.verticalScrollBar.scrollValue += 0.003f;
			}else if (tapPos_y < _tmpPosD.y) {
				uiDraggablePanel.verticalScrollBar.scrollValue += 0.001f;
			}
		}
	}
}
