/*
 * Shows the daily login-bonus popup: the prize just received and, when a prize list is given, the
 * next prize. It shares the tween open/close chain, playingScaleAnim guard and SendMessage close
 * notification with the other overlay windows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LoginBonusOverlayWindow : MonoBehaviour
{
	public UIPanel windowPanel;
	public UISprite rareFrame;
	public UISprite Icon;
	public UILabel Label1;
	public UILabel Label2;
	public GameObject flashObject;
	public GameObject closeEventObject;
	public string closeEventMethod;
	public UIAtlas itemDefaultAtlas;

	bool playingScaleAnim;

	void Start ()
	{
		playingScaleAnim = false;
	}

	public void Initialize ()
	{
		playingScaleAnim = false;
		windowPanel.gameObject.SetActive(false);
		flashObject.SetActive(false);
	}

	public void Initialize (Define.eItemType type, int id, int amount, int index=0, List<Menu_DailyBonusScript.PrizeData> prize = null, bool is_event = false)
	{
		Initialize ();

		// Plate icons come from the chara atlas and the four listed item types from the item
		// atlas. Any other type uses the inspector's default atlas.
		switch (type) {
		case Define.eItemType.plate:
			Icon.atlas = AssetLoader.GetCharaAtlas ();
			Icon.spriteName = MenuCommon.GetIconSprName ((int)type, id);
			rareFrame.spriteName = MenuCommon.GetRarityFrameSprName ((int)type, id);
			break;
		case Define.eItemType.weapon:
		case Define.eItemType.ability:
		case Define.eItemType.material:
		case Define.eItemType.stock:
			Icon.GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas ();
			Icon.spriteName = MenuCommon.GetIconSprName ((int)type, id);
			rareFrame.spriteName = MenuCommon.GetRarityFrameSprName ((int)type, id);
			break;
		default:
			Icon.atlas = itemDefaultAtlas;
			Icon.spriteName = MenuCommon.GetIconSprName ((int)type, id);
			rareFrame.spriteName = MenuCommon.GetRarityFrameSprName ((int)type, id);
			break;
		}

		Label1.text = string.Format("「{0}」プレゼント!!", Menu_DailyBonusScript.getLoginBonusItemMessage(type, id, amount));

		// A null prize list leaves the next-prize line blank.
		if (prize != null) {
			if (is_event) {
				// Event lists do not wrap, so past the last entry the line is blank. Example: with
				// Count 7, index 6 gives blank and index 3 shows prize[4].
				if(prize.Count <= index+1){
// 最終ログインボーナス以降は何も表示しない
					Label2.text = string.Empty;
				}else{
					Menu_DailyBonusScript.PrizeData data = prize[index+1];
					Label2.text = string.Format("次回は「{0}」プレゼント!!", Menu_DailyBonusScript.getLoginBonusItemMessage(data.type, data.id, data.amount));
				}
			} else {
				// Regular lists wrap to the start. Example: with Count 7, index 6 shows prize[0]
				// and index 2 shows prize[3].
				if(prize.Count <= index+1){
					index = 0;
				}else{
					index+=1;
				}
				Menu_DailyBonusScript.PrizeData data = prize[index];
				Label2.text = string.Format("次回は「{0}」プレゼント!!", Menu_DailyBonusScript.getLoginBonusItemMessage(data.type, data.id, data.amount));
			}
		} else {
			Label2.text = string.Empty;
		}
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

		// The reset hides the panel and flash and clears the animation flag, ready for the next
		// reward.
		Initialize ();
	}

}
