/*
 * Handles press and release on one collectible picture item, and reveals the item once its plate
 * is cleared and harvested. A press sets the static IsTap flag that PictItemTapManager reads, and
 * clears the shared PidList. A release sends the gathered IDs through a new Pictlogica_collect
 * object. Input is ignored while API_Access.AccessSemaphore is set. LateUpdate turns an unmanaged
 * item into a managed one once its plate qualifies.
 */
using UnityEngine;
using System.Collections.Generic;

public class PictItemTap : MonoBehaviour {
	private static bool isTap = false;

	public static bool IsTap {
		get {
			return isTap;
		}
	}

	//管理対象・非対象を判断するフラグ
	//タップ+このフラグが管理対象のものが対象になる
	private bool isManagedTarget = false;
	public bool IsManagedTarget {
		get {
			return isManagedTarget;
		}
		set {
			isManagedTarget = value;
		}
	}

	//ディクショナリのプレートデータ
	PlateData plate;
	public PlateData Plate {
		get {
			return plate;
		}
		set {
			plate = value;
		}
	}
	
	//タップ検出
	private void OnPress(bool is_pressed) {
		//通信処理中は、タップしても受け付けない処理を追加。
		if (!API_Access.AccessSemaphore) {
			// isTap is static, so one press on any item drives the shared sweep in
			// PictItemTapManager.
			isTap = is_pressed;
			if (isTap) {
				// A new press clears the IDs gathered during the previous drag. The release branch
				// below reads this list, so it is not cleared after sending.
				PictItemTapManager.PidList.Clear();
				if (isManagedTarget == false) {
					//管理対象じゃないものだったら、タップさせない
					isTap = false;
				}
				//ドラッグスクロールも止める
				List<GameObject> disableObj = Menu_PictScript.MenuPictScriptObject.GetComponent<Menu_PictScript>().DragSetting.disableExceptObject;
				// The Contains guard keeps repeated presses from adding this object to the list
				// more than once.
				if (disableObj.Contains(gameObject) == false) {
					disableObj.Add(gameObject);
				}
			}else {
				//タップ離したら、リストに入ってるやつのIDをPostする。
				if (PictItemTapManager.PidList.Count > 0) {
					// Each release with at least one ID creates its own GameObject to host the
					// request component.
					GameObject pictlogica_collect_apiobj = new GameObject("pictlogica_collect_apiobj");
					Pictlogica_collect pcollect = pictlogica_collect_apiobj.AddComponent<Pictlogica_collect>();
					pcollect.startGet(PictItemTapManager.PidList);
				}
			}
		}
	}

	/// <summary>
	/// Plate must be assigned before the first frame on an unmanaged item. Once the plate is clear
	/// and harvested, isManagedTarget turns true, so the reveal branch runs only once.
	/// </summary>
	private void LateUpdate() {
		if (isManagedTarget == false) {
			//管理対象じゃなかったら、後チェックする。
			//controlしているプレートデータがクリアしていて、回収している物かどうか
			if (plate.IsClear == true && plate.isHervest() == true) {
				//クリアしていて、回収している物だったら、管理対象に登録し、アイテムを表示する。
				//ちょっとしたエフェクトも出す。
				gameObject.transform.Find("OpenItem").gameObject.SetActive(true);
				gameObject.transform.Find("OpenItem2").gameObject.SetActive(true);
				gameObject.transform.Find("ItemOpenEffect").gameObject.SetActive(true);

				//Collecterのほうで入ってるので、消しておく・・・・
				gameObject.GetComponent<UIButtonMessage>().enabled = false;
				gameObject.GetComponent<UIDragPanelContents>().enabled = false;

				isManagedTarget = true;

				//一度タップを開けてもあっても、大本のプレートないにクリアしていて、回収可能なプレートが
				//あるなら、回収してやるぜと的なアイコンを表示する。
				MainMenuScript.setCollectAllButtonEnable(true);
			}
		}
	}
}
