/*
 * Fills three labels with the base value, the gain and the new total; 100 and 130 show 100, 30 and
 * 130.
 */
using UnityEngine;

public class PrsResultParam : MonoBehaviour {
	
	public UILabel	textTotalNum;
	public UILabel	textBaseNum;
	public UILabel	textUpNum;
	
	public void Initialize(int baseNum, int afterNum) {
		Utility.Log("PrsResultParam : " + baseNum);

		textBaseNum.text = baseNum.ToString ();
		textUpNum.text = (afterNum - baseNum).ToString ();
		textTotalNum.text = afterNum.ToString ();
	}
}
