/*
 * Shows the player's rank before and after a quest clear, plus the stamina before and after when
 * it changed; Start centres the window and hides it until something else activates it.
 */
using UnityEngine;

public class QuestClearRankUpWindow : MonoBehaviour {
	public GameObject gobjRankRoot;
	public UILabel textRankBefore;
	public UILabel textRankAfter;
	
	public GameObject gobjStaminaRoot;
	public UILabel textStaminaBefore;
	public UILabel textStaminaAfter;
	
	void Start(){
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.SetActive(false);
	}
	
	public void Initialize(int bRank, int aRank, int bStam, int aStam){
		textRankBefore.text = bRank.ToString();
		textRankAfter.text = aRank.ToString();
		
		// Equal stamina values hide the whole stamina section, so only a changed stamina is shown.
		if(bStam == aStam){
			gobjStaminaRoot.SetActive(false);
		} else {
			textStaminaBefore.text = bStam.ToString();
			textStaminaAfter.text = aStam.ToString();
		}
	}
}
