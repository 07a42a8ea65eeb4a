/*
 * Drives a SpriteStudio animation found on a child of this object. Initialize must run before the
 * other calls. Until it finds a root, ChangeAnim does nothing and IsPlay returns false.
 */
using UnityEngine;

/// <summary>
/// 子に置かれたSpriteStudioアニメ（チョコボ・マップオブジェクト・エフェクト）の再生管理
/// </summary>
public class ChoSsAnimMng : MonoBehaviour
{
	private Script_SpriteStudio_Root ssRoot;

	/// <summary>
	/// 最後に置かれた子のアニメを対象にし、マテリアルがあれば差し替える
	/// </summary>
	public void Initialize(Material mat)
	{
		ssRoot = null;
		int childs = transform.childCount;
		// Only the last child is examined. A missing root component is added, so the loop ends
		// after one pass whenever a child exists. With no children ssRoot stays null.
		for (int i = childs - 1; i >= 0 && ssRoot == null; i--)
		{
			GameObject child = transform.GetChild(i).gameObject;
			ssRoot = child.GetComponent<Script_SpriteStudio_Root>();
			if (ssRoot == null)
			{
				ssRoot = child.AddComponent<Script_SpriteStudio_Root>();
			}
		}

		if (ssRoot != null && mat != null)
		{
			// Every material slot is replaced with the same material.
			for (int i = 0; i < ssRoot.TableMaterial.Length; i++)
			{
				ssRoot.TableMaterial[i] = mat;
			}
		}
	}

	/// <summary>
	/// アニメ切り替え（playTimes 0はループ）
	/// </summary>
	public void ChangeAnim(int animID, int playTimes)
	{
		if (ssRoot == null) return;
		ssRoot.AnimationPlay(animID, playTimes);
	}

	public bool IsPlay()
	{
		if (ssRoot == null) return false;
		return ssRoot.StatusIsPlaying;
	}
}
