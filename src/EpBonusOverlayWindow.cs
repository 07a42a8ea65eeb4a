/*
 * Shows a summary popup of eP earned from friends, with the same stretch-open and squash-close
 * tween chain and playingScaleAnim guard as the other overlay windows. Initialize only formats the
 * given numbers; get_ep is passed in, not computed from the other values.
 */
using UnityEngine;

public class EpBonusOverlayWindow : MonoBehaviour
{
	public UIPanel windowPanel;
	public UILabel Label1;
	public UILabel Label2;
	public UILabel Label3;
	public GameObject flashObject;
	public GameObject closeEventObject;
	public string closeEventMethod;
	bool playingScaleAnim;

	void Start ()
	{
		playingScaleAnim = false;
	}

	public void Initialize (int friend_num, int take_num, int base_ep, int get_ep)
	{
		playingScaleAnim = false;
		windowPanel.gameObject.SetActive(false);
		flashObject.SetActive(false);

		// Example: friend_num 3, take_num 5, base_ep 10, get_ep 30 give a two-line first label,
		// "3人×10eP" in Label2 and "30eP獲得" in Label3.
		Label1.text = string.Format("{0}人のフレンドに\n{1}回連れて行ってもらいました", friend_num, take_num);
		Label2.text = string.Format("{0}人×{1}eP", friend_num, base_ep);
		Label3.text = string.Format("{0}eP獲得", get_ep);
	}

	public void scaleOpen()
	{
		if(windowPanel != null && !playingScaleAnim){
			windowPanel.transform.localScale = new Vector3(1, 0.001f, 1);
			windowPanel.gameObject.SetActive(true);

			TweenScale ts = TweenScale.Begin(windowPanel.gameObject, 0.2f, new Vector3(1, 1.2f, 1));
			ts.method = UITweener.Method.EaseOut;
			ts.eventReceiver = this.gameObject;
			ts.callWhenFinished = "scaleOpen2";
			playingScaleAnim = true;
		}
	}
	/// <summary>
	/// Tween callbacks are found by these method-name strings, so renaming them breaks the chain.
	/// </summary>
	void scaleOpen2()
	{
		TweenScale ts = TweenScale.Begin(windowPanel.gameObject, 0.1f, Vector3.one);
		ts.method = UITweener.Method.EaseIn;
		ts.eventReceiver = this.gameObject;
		ts.callWhenFinished = "scaleOpenFinish";
	}
	void scaleOpenFinish ()
	{
		windowPanel.transform.localScale = Vector3.one;
		playingScaleAnim = false;
		flashObject.SetActive(true);
	}
	public void scaleClose()
	{
		if(windowPanel != null && !playingScaleAnim){
			flashObject.SetActive(false);
			TweenScale ts = TweenScale.Begin(windowPanel.gameObject, 0.1f, new Vector3(1, 0.001f, 1));
			ts.eventReceiver = this.gameObject;
			ts.callWhenFinished = "scaleCloseFinish";
			playingScaleAnim = true;
		}
	}
	void scaleCloseFinish ()
	{
		if (closeEventObject != null && !string.IsNullOrEmpty (closeEventMethod))
			closeEventObject.SendMessage (closeEventMethod);
		// The state is reset here directly rather than through Initialize, so the label texts stay
		// as they were until the next Initialize.
		playingScaleAnim = false;
		windowPanel.gameObject.SetActive(false);
		flashObject.SetActive(false);
	}

}
