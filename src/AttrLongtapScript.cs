//----------------------------------------------
// Longtap
//----------------------------------------------
using UnityEngine;
/// <summary>
/// Longtap.
/// 
/// </summary>
public class AttrLongtapScript : LongtapButton
{
	void LateUpdate()
	{
		// Counts frames while pressed and sends functionName to target every longtapFrame frames
		// while held. Releasing resets the count.
		if(LongtapButton.isEnabled){
			if(isPressing){
				//Counting
				tapCounter++;
				
				//Pressed
				if(tapCounter >= longtapFrame){
					tapCounter=0;
					//Send Message
					//保存したゲームオブジェクト名,関数に情報を送る
					target.SendMessage (functionName);
				}
			}else{
				tapCounter=0;
			}
		}
	}
}
