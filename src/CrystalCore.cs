/*
 * Drives a looping effect and its ending through coreStat. PlayStart sets state 1, and Update
 * replays the loop whenever it stops. PlayEnd sets state 2, and after the loop's current pass
 * ends, the end animation and a sound play in state 3. When that finishes, everything is hidden
 * and the state returns to 0.
 */
using UnityEngine;

/// <summary>
/// 回復の聖晶石.
/// </summary>
public class CrystalCore : MonoBehaviour {
	public GameObject gobjAnimLoop;	//ループアニメーションオブジェクト
	public GameObject gobjAnimEnd;	//終了アニメーションオブジェクト

	private int coreStat;	//0:停止、1:再生中、2:ループアニメ終了、3:終了アニメ終了

	private void Start() {
		// The loop object is hidden only if PlayStart has not already run before Start.
		if (coreStat == 0) {
			gobjAnimLoop.SetActive(false);
			coreStat = 0;
		}
		gobjAnimEnd.SetActive(false);
	}

	private void Update() {
		switch (coreStat) {
			case 1:
				if (!gobjAnimLoop.GetComponentInChildren<Script_SpriteStudio_Root>().StatusIsPlaying) {
					gobjAnimLoop.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay(-1, 1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
				}
				break;
			case 2:
					// Check runs on the loop object, waiting for its current pass.
					if (!gobjAnimLoop.GetComponentInChildren<Script_SpriteStudio_Root>().StatusIsPlaying) {
					gobjAnimLoop.SetActive(false);
					gobjAnimEnd.SetActive(true);
					gobjAnimEnd.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay(-1, 1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
					SoundDrv.PlaySe("se2289");
					coreStat = 3;
				}
				break;
			case 3:
				if (!gobjAnimEnd.GetComponentInChildren<Script_SpriteStudio_Root>().StatusIsPlaying) {
					gobjAnimEnd.SetActive(false);
					coreStat = 0;
				}
				break;
		}
	}
	
	/// <summary>
	/// 再生開始
	/// </summary>
	public void PlayStart() {
		//専用アニメ
		gobjAnimLoop.SetActive(true);
		gobjAnimLoop.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay(-1, 1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
		coreStat = 1;
	}

	/// <summary>
	/// 再生終了
	/// </summary>
	public void PlayEnd() {
		// PlayEnd is ignored only when the state is not 1 and the loop object is also hidden.
		if (coreStat != 1 && !gobjAnimLoop.activeSelf)
			return;
		coreStat = 2;
	}

	public void SetActive(bool isActive) {
		// SetActive does nothing outside state 1, so it cannot affect the ending sequence.
		if (coreStat == 1) {
			gobjAnimLoop.SetActive(isActive);
		}
	}

}
