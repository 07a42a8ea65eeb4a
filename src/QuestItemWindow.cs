/*
 * Keeps one shared item-check window, created from the Resources prefab on first call; each call
 * reactivates it, refreshes its DropItemWindow data and attaches it under parentObject.
 */
using UnityEngine;

public class QuestItemWindow : MonoBehaviour
{
	private static GameObject thisObj;

	public static GameObject GetInstance(GameObject parentObject, int layer = 14)//DropItemWindow
	{
		if(thisObj == null)
		{
			thisObj = Instantiate(Resources.Load("Prefab/ItemCheckWindow")) as GameObject;
		}
		thisObj.SetActive(true);
		thisObj.GetComponent<DropItemWindow>().DataUpdate();

		thisObj.layer = layer;
		thisObj.transform.parent	   = parentObject.transform;
		thisObj.transform.localPosition = new Vector3(0f, 130f, -5f);
		thisObj.transform.localScale	= new Vector3(1f, 1f, 1f);

		#region 反映に時間がかかるのでレイヤー指定処理追加
		// Assigning layer above affects only the root; this applies it to every child too.
		NGUITools.SetLayer(thisObj, thisObj.layer);
		#endregion
		return thisObj;
	}
}
