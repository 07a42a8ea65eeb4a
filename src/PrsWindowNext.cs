/*
 * Shows the stored clear time with a "Time:" prefix, read once at Start; SetClearData can replace
 * it later.
 */
using UnityEngine;

public class PrsWindowNext : MonoBehaviour {

	public TextMesh textMondaiName;
	public TextMesh textRecord;

	public UISlicedSprite sprite;	// SliceSprite
	// Use this for initialization
	void Start () {
		SetClearData(PictResData.clearTime);
	}

	public void SetClearData(float time) {
		this.textRecord.text = "Time:" + PrsTimerScript.GetTimeToString(time);
	}
}
