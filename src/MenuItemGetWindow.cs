/*
 * Closes the item-get window by deactivating its whole GameObject.
 */
using UnityEngine;

/// <summary>
/// 手に入れたアイテムを見せるウィンドウ
/// </summary>
public class MenuItemGetWindow : MonoBehaviour
{
	public void Close()
	{
		gameObject.SetActive(false);
	}
}
