/*
 * Switches one button between a highlighted state, with both effect objects shown and the frame
 * animation playing, and a plain state.
 */
using UnityEngine;

public class ButigireBtnAnim : MonoBehaviour
{
	public GameObject  gobjOutAnim;
	public GameObject  gobjActiveAnim;
	public UISprite    sprBtnName;
	private int        mId;
		
	public void SetActiveState(int id)
	{
		// Kept so SetOn picks the sprite with the same id.
		mId = id;
		gobjOutAnim.SetActive(true);
		gobjActiveAnim.SetActive(true);
		gobjOutAnim.GetComponent<Animation>().Play("Ps0521_ActionFrameOn");
		sprBtnName.spriteName = "PS_0521_ButtonOn_" + mId.ToString();
	}

	public void SetOn()
	{
		gobjOutAnim.SetActive(false);
		gobjActiveAnim.SetActive(false);
		sprBtnName.spriteName = "PS_0521_ButtonOff_" + mId.ToString();
	}
}
