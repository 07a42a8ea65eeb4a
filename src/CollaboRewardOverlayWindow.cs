/*
 * Shows one reward popup at a time. Initialize fills the item icon, rarity frame and labels, or
 * shows a mail icon when a second message is given. scaleOpen then runs a two-step tween that
 * stretches the window past full height and settles it back. scaleClose squashes the window, calls
 * the configured receiver through SendMessage and resets the window to hidden. The
 * playingScaleAnim flag makes open and close requests be ignored while a tween chain runs. The
 * tweens call back by method-name strings on this GameObject, so scaleOpen2, scaleOpenFinish and
 * scaleCloseFinish must keep their names.
 */
using UnityEngine;

public class CollaboRewardOverlayWindow : MonoBehaviour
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
	public UISprite MailIcon;

	bool playingScaleAnim;

	void Start ()
	{
		playingScaleAnim = false;
	}

	public void Initialize ()
	{
		// This reset also runs at the end of every close through scaleCloseFinish, so the setUI
		// call and the hiding repeat each time the window closes.
		MainMenuScript.setUI(MenuCommon.UI.None, MenuCommon.UI2.None);
		playingScaleAnim = false;
		windowPanel.gameObject.SetActive(false);
		flashObject.SetActive(false);
	}

	public void Initialize (Define.eItemType type, int id, int amount, string message, string message2=null)
	{
		Initialize ();

		// イベント受取りの表示
		if (string.IsNullOrEmpty(message2)) {

			// A null or empty message2 selects the item-icon layout. A non-empty message2 hides
			// the icon, shows MailIcon and is written to Label2 unchanged.
			Icon.gameObject.SetActive(true);
			MailIcon.gameObject.SetActive(false);

			// Plate uses the chara atlas, and the four listed item types use the item atlas. Any
			// other type falls back to the atlas assigned in the inspector; sprite and frame names
			// are computed the same way in every branch.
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
		} else {
			// プレゼントボックスの表示（アイコンがない場合は「プレゼントボックスからの表示」）
			Icon.gameObject.SetActive(false);
			MailIcon.gameObject.SetActive(true);
		}

		Label1.text = string.Format("{0}", message);
		if (string.IsNullOrEmpty(message2)) {
			Label2.text = string.Format("「{0}」を獲得!!", Menu_DailyBonusScript.getLoginBonusItemMessage(type, id, amount));
		} else {
			Label2.text = string.Format("{0}", message2);
		}
	}

	public void scaleOpen()
	{
		if(windowPanel != null && !playingScaleAnim){
			// The panel starts almost flat in Y, is stretched to 1.2 over 0.2s, and then
			// scaleOpen2 eases it to 1 over 0.1s.
			windowPanel.transform.localScale = new Vector3(1, 0.001f, 1);
			windowPanel.gameObject.SetActive(true);

			TweenScale ts = TweenScale.Begin(windowPanel.gameObject, 0.2f, new Vector3(1, 1.2f, 1));
			ts.method = UITweener.Method.EaseOut;
			ts.eventReceiver = this.gameObject;
			ts.callWhenFinished = "scaleOpen2";
			// The flag is cleared only in scaleOpenFinish or by Initialize after a close, so calls
			// in between do nothing.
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
			// The flash is hidden before the squash and shown again only after an open fully
			// finishes.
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

		// The reset clears playingScaleAnim and hides the panel, leaving the window ready for the
		// next Initialize and scaleOpen.
		Initialize ();
	}

}
