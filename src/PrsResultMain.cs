/*
 * Sets up the result screen for the current puzzle, showing the character and result window only
 * when the puzzle is flagged isMoogle.
 */
using UnityEngine;

public class PrsResultMain : MonoBehaviour {
	public	GameObject gobjCharacter;
	//モーグリがいるかどうか
	private bool isActive;
	
	public GameObject gobjEffect;
	
	public GameObject gobjResultWindow;



	private Pictlogica_update qbf;
	
	public void Initialize()
	{
		// A missing puzzle record is replaced by a default one, so the reads below never hit null.
		if (PictResData.mondaiData == null) {
			PictResData.mondaiData = new PictResData.MondaiData();
		}
		isActive = PictResData.mondaiData.isMoogle;
		int charId = PictResData.mondaiData.grpId;
		UISprite sprCharacter = gobjCharacter.GetComponentInChildren<UISprite>();
		// grpId is zero-padded to three digits, so 7 gives "Menu_Job_007_0".
		sprCharacter.spriteName = "Menu_Job_" + charId.ToString("000") + "_0";
		if (!isActive) {
			gobjResultWindow.SetActive (false);
			gobjCharacter.SetActive(false);
		}
		else {
			gobjResultWindow.SetActive (true);
			gobjResultWindow.GetComponent<PrsResultWindow>().Initialize();
			gobjEffect.SetActive(false);
		}
	}
}
