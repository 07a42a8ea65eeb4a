/*
 * Touch state from mouse button 0, computed lazily. Each static getter calls Refresh, which
 * recomputes at most once per Time.frameCount, so every reader in a frame sees the same values.
 * mLastPos keeps the position from the last refreshed frame and is the base for MovVec.
 */
using UnityEngine;

/// <summary>
/// タッチ入力の状態(このフレームの押し始め・移動・離し、移動量、GUIへのヒット)。
/// 値はそのフレームで最初に読まれたときに Input から求める
/// </summary>
public class InputScript : MonoBehaviour
{
	public enum E_InputType
	{
		eInputType_None = 0,	// 触れていない
		eInputType_Began,		// 押し始め
		eInputType_Moved,		// 押したまま
		eInputType_Ended,		// 離した
	}

	private static int mFrame = -1;
	private static E_InputType mType;
	private static Vector2 mMovVec;
	private static bool mHitGUI;
	private static Vector2 mLastPos;

	public static E_InputType type { get { Refresh(); return mType; } }

	/// <summary>前のフレームからのタッチ位置の移動量(押している間だけ)</summary>
	public static Vector2 MovVec { get { Refresh(); return mMovVec; } }

	/// <summary>タッチ位置に UI カメラから見えるコライダ(ボタンなど)がある</summary>
	public static bool HitGUI { get { Refresh(); return mHitGUI; } }

	private static void Refresh()
	{
		if (mFrame == Time.frameCount)
		{
			return;
		}
		mFrame = Time.frameCount;

		Vector2 pos = Input.mousePosition;
		mMovVec = Vector2.zero;
		// Down is checked before held, so the press frame reports Began with zero movement.
		if (Input.GetMouseButtonDown(0))
		{
			mType = E_InputType.eInputType_Began;
		}
		else if (Input.GetMouseButton(0))
		{
			mType = E_InputType.eInputType_Moved;
			// Example: last (100, 200), now (110, 195) gives (10, -5). Frames where nothing reads
			// a getter are skipped, so the vector covers the time since the last frame that was
			// read.
			mMovVec = pos - mLastPos;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			mType = E_InputType.eInputType_Ended;
		}
		else
		{
			mType = E_InputType.eInputType_None;
		}
		mLastPos = pos;

		mHitGUI = false;
		if (mType != E_InputType.eInputType_None)
		{
			foreach (Camera cam in Camera.allCameras)
			{
				RaycastHit hit;
				// Only cameras carrying a UICamera count, and any collider hit by the ray sets the
				// flag. With no touch, no ray is cast.
				if (cam.GetComponent<UICamera>() != null && Physics.Raycast(cam.ScreenPointToRay(pos), out hit))
				{
					mHitGUI = true;
					break;
				}
			}
		}
	}
}
