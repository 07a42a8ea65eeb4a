/*
 * Keeps a vertical NGUI scroll list clipped to the main menu body and remembers its scroll
 * position by key. On first use, init finds or adds the panel components and sets up vertical,
 * spring-back dragging. calcClipping turns the body's top-left and bottom-right markers into a
 * clip rectangle, trimming the top for the filter and detail bars; clippingReset applies that
 * rectangle and resets the list. LateUpdate either counts down a pending restore or saves the
 * current position each frame. Saved ratios sit in a static dictionary, so every instance reads
 * and writes the same positions.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 本体画面の縦スクロールリストの設定。本体の表示範囲でクリッピングし、スクロール位置をキーごとに保存・復元する
/// </summary>
public class BodyCommonDraggableSetting : MonoBehaviour
{
	public UIPanel uiPanel;
	public UIDraggablePanel uiDraggablePanel;

	/// <summary>
	/// フィルター表示中に上端から削る高さ
	/// </summary>
	public float FilterHeight = 80f;
	/// <summary>
	/// 詳細表示中に上端から削る高さ
	/// </summary>
	public float DetailHeight = 80f;

	/// <summary>
	/// リストが境界を測るために常に有効にしておくもの(番兵など)
	/// </summary>
	public List<GameObject> disableExceptObject = new List<GameObject>();

	/// <summary>
	/// 自動保存のキー
	/// </summary>
	public string scrollSaveKeyword = string.Empty;
	/// <summary>
	/// 毎フレーム scrollSaveKeyword で位置を保存するか
	/// </summary>
	public bool autoScrollSaveEnable;

	// 保存したスクロール位置(0:先頭～1:末尾)
	private static Dictionary<string, float> savedScroll = new Dictionary<string, float>();

	/// <summary>
	/// Cached output of calcClipping, in the panel's local units; clippingReset reads these and
	/// adds any offsets.
	/// </summary>
	private Vector2 clippingSize;
	private Vector2 clippingCenter;
	private bool dispFilter;
	/// <summary>
	/// Starts true, so no DetailHeight is trimmed until changeDispDetail(false) is called.
	/// </summary>
	private bool dispDetail = true;
	private bool isAlreadyInit;
	private string loadKey;
	/// <summary>
	/// -1 means no restore is pending; any value of 0 or more counts down once per LateUpdate.
	/// </summary>
	private int loadWait = -1;

	public bool IsAlreadyInit { get { return isAlreadyInit; } }

	/// <summary>
	/// 復元待ちか(待っている間は保存しない)
	/// </summary>
	public bool IsScrollLoadWaiting { get { return loadWait >= 0; } }

	void Awake()
	{
		init();
	}

	/// <summary>
	/// Runs its body only once per instance, so Awake and every public entry point can call it
	/// safely, even before Awake has run.
	/// </summary>
	void init()
	{
		if (isAlreadyInit)
		{
			return;
		}
		isAlreadyInit = true;
		if (uiPanel == null) uiPanel = GetComponent<UIPanel>();
		if (uiPanel == null) uiPanel = gameObject.AddComponent<UIPanel>();
		if (uiDraggablePanel == null) uiDraggablePanel = GetComponent<UIDraggablePanel>();
		if (uiDraggablePanel == null) uiDraggablePanel = gameObject.AddComponent<UIDraggablePanel>();
		uiPanel.clipping = UIDrawCall.Clipping.SoftClip;
		uiPanel.clipSoftness = Vector2.zero;
		// Zero x and z scale limits dragging to the vertical axis.
		uiDraggablePanel.scale = new Vector3(0f, 1f, 0f);
		uiDraggablePanel.dragEffect = UIDraggablePanel.DragEffect.MomentumAndSpring;
		uiDraggablePanel.disableDragIfFits = true;
		calcClipping();
	}

	/// <summary>
	/// 本体の左上・右下の目印から表示範囲を求める
	/// </summary>
	void calcClipping()
	{
		// If either marker is missing, both corners stay at the origin, so the clip rectangle
		// comes out with zero size at the origin.
		Vector3 tl = Vector3.zero, br = Vector3.zero;
		if (MainMenuScript.MenuBodyTL != null && MainMenuScript.MenuBodyBR != null)
		{
			// Adds the marker's local position to its parent's, so both corners are measured one
			// level above the markers' parents.
			tl = MainMenuScript.MenuBodyTL.transform.parent.localPosition + MainMenuScript.MenuBodyTL.transform.localPosition;
			br = MainMenuScript.MenuBodyBR.transform.parent.localPosition + MainMenuScript.MenuBodyBR.transform.localPosition;
		}
		// Example: tl.y=400, br.y=-400, filter shown, detail shown gives top=320; then size.y=720
		// and center.y=320-360=-40.
		float top = tl.y - (dispFilter ? FilterHeight : 0f) - (dispDetail ? 0f : DetailHeight);
		// Clamped so a large trim can never give a negative height.
		clippingSize = new Vector2(br.x - tl.x, Mathf.Max(0f, top - br.y));
		clippingCenter = new Vector2(tl.x + clippingSize.x / 2f, top - clippingSize.y / 2f);
	}

	void LateUpdate()
	{
		if (loadWait >= 0)
		{
			if (loadWait == 0)
			{
				// With loadWait=2 this runs on the third LateUpdate (2→1, 1→0, then restore and
				// drop to -1); with 0 it runs on the next one.
				setScroll(getSaveScroll(loadKey));
			}
			loadWait--;
		}
		else if (autoScrollSaveEnable && !string.IsNullOrEmpty(scrollSaveKeyword) && !MainMenuScript.BodySceneChangeFlag)
		{
			// Skipped while a restore is pending, so the restored value isn't overwritten by the
			// list's position before it is built.
			saveScroll(scrollSaveKeyword);
		}
	}

	/// <summary>
	/// 表示範囲を設定し直して先頭に戻す
	/// </summary>
	public void clippingReset()
	{
		clippingReset(Vector2.zero, Vector2.zero);
	}

	/// <summary>
	/// 表示範囲の大きさと中心をずらして設定し直す
	/// </summary>
	public void clippingReset(Vector2 size_ofset, Vector2 center_ofset)
	{
		init();
		calcClipping();
		// NGUI clip range is (center x, center y, width, height); the offsets shift the center and
		// grow or shrink the size.
		uiPanel.clipRange = new Vector4(clippingCenter.x + center_ofset.x, clippingCenter.y + center_ofset.y, clippingSize.x + size_ofset.x, clippingSize.y + size_ofset.y);
		uiDraggablePanel.ResetPosition();
		uiDraggablePanel.repositionClipping = true;
	}

	/// <summary>
	/// 詳細(上部の情報)の表示切り替えに合わせて表示範囲を変える
	/// </summary>
	public void changeDispDetail(bool disp)
	{
		dispDetail = disp;
		clippingReset();
	}

	/// <summary>
	/// フィルターの表示切り替えに合わせて表示範囲を変える
	/// </summary>
	public void changeDispFilter(bool disp)
	{
		dispFilter = disp;
		clippingReset();
	}

	/// <summary>
	/// 今の位置をキーに保存する
	/// </summary>
	public void saveScroll(string key)
	{
		init();
		UIScrollBar bar = uiDraggablePanel.verticalScrollBar;
		// Without a vertical scroll bar, 0 (the top) is stored.
		saveScroll(key, bar != null ? bar.scrollValue : 0f);
	}

	public void saveScroll(string key, float ratio)
	{
		// Overwrites any earlier value under the same key, from any instance.
		savedScroll[key] = ratio;
	}

	public float getSaveScroll(string key)
	{
		float ratio;
		// A null or unsaved key yields 0, so the list restores to the top.
		return key != null && savedScroll.TryGetValue(key, out ratio) ? ratio : 0f;
	}

	/// <summary>
	/// frame_num フレーム後に保存位置へ戻す(リストが組み上がるのを待つ)
	/// </summary>
	public void loadScrollLater(string key, int frame_num)
	{
		loadKey = key;
		// Negative frame counts are clamped to 0, meaning the next frame.
		loadWait = Mathf.Max(0, frame_num);
	}

	public void loadScrollLater(int frame_num)
	{
		loadScrollLater(scrollSaveKeyword, frame_num);
	}

	/// <summary>
	/// 位置を割合で指定する
	/// </summary>
	public void setScroll(float ratio)
	{
		init();
		UIScrollBar bar = uiDraggablePanel.verticalScrollBar;
		// With no vertical scroll bar the call does nothing.
		if (bar != null)
		{
			bar.scrollValue = ratio;
		}
	}
}
