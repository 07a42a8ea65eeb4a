/*
 * Runs a single battle message bar: Initialize stores this object in s_window and the static
 * methods forward to it, so callers need no reference. A message is accepted only if its priority
 * is not below the one showing; it can be delayed by mSetCnt and closed automatically by mDispCnt,
 * both counted down in Update in units of 1/60 second. SetIcon adds sprites for gil, items,
 * memoria or element counts, placed by measuring the text. EndMessage hides everything, clears the
 * priority and unlocks BattleMsg.
 */
using System;
using UnityEngine;

public class MsgWindow : MonoBehaviour
{
	public enum eIconType
	{
		gil,
		element,
		item,
		memoria,
		max
	}

	/// <summary>
	/// Values are levels, not unique ids: result and monsterName share 5, jobSkill and ability
	/// share 15, and a higher level wins.
	/// </summary>
	public enum ePriority
	{
		none,
		result = 5,
		monsterName = 5,
		premium = 10,
		jobSkill = 15,
		ability = 15
	}

	public static GameObject s_window;

	public GameObject gobjMsgWindow;

	public GameObject gobjMessage;

	public GameObject[] gobjIcon;

	private float mDispCnt;

	private float mSetCnt;

	private bool mChildActive;

	private MsgWindow.ePriority mMsgPriority;

	public void Initialize()
	{
		MsgWindow.s_window = base.gameObject;
		this.mDispCnt = 0f;
		this.SetChildActive(false);
	}

	private void Update()
	{
		// The delay runs first and the auto-close countdown only starts once the message shows;
		// e.g. endCnt 60 lasts about one second at any frame rate.
		if (this.mSetCnt > 0f)
		{
			this.mSetCnt -= Time.deltaTime * 60f;
			if (this.mSetCnt <= 0f)
			{
				this.mSetCnt = 0f;
				this.SetChildActive(true);
			}
		}
		else if (this.mDispCnt > 0f)
		{
			this.mDispCnt -= Time.deltaTime * 60f;
			if (this.mDispCnt <= 0f)
			{
				this.mDispCnt = 0f;
				MsgWindow.EndMessage();
			}
		}
	}

	public void SetMessageSub(string msg, MsgWindow.ePriority priority, bool autoEnd, int setLate, int endCnt = 60)
	{
		// A lower priority than the current message is dropped; an equal one replaces it.
		if (this.mMsgPriority > priority)
		{
			return;
		}
		this.mMsgPriority = priority;
		this.mSetCnt = (float)setLate;
		// The bar is turned on so GetComponentInChildren, which skips inactive children, can find
		// the label, and is turned off again when a delay is set.
		this.SetChildActive(true);
		UILabel componentInChildren = base.gameObject.GetComponentInChildren<UILabel>();
		componentInChildren.text = msg;
		this.mDispCnt = 0f;
		if (autoEnd)
		{
			this.mDispCnt = (float)endCnt;
		}
		if (this.mSetCnt != 0f)
		{
			this.SetChildActive(false);
		}
	}

	/// <summary>
	/// Here endCnt comes before setLate, the reverse of the string overload.
	/// </summary>
	public void SetMessageSub(int msgId, MsgWindow.ePriority priority, bool autoEnd, int endCnt, int setLate)
	{
		if (this.mMsgPriority > priority)
		{
			return;
		}
		this.mMsgPriority = priority;
		this.mSetCnt = (float)setLate;
		this.SetChildActive(true);
		UILabel componentInChildren = base.gameObject.GetComponentInChildren<UILabel>();
		// Message 1 is prefixed with the gil amount of the current drop.
		if (msgId == 1)
		{
			componentInChildren.text = QuestResData.battleDropTmp.gil.ToString() + GameResData.questMsg[msgId];
		}
		else
		{
			componentInChildren.text = GameResData.questMsg[msgId];
		}
		if (this.mSetCnt != 0f)
		{
			this.SetChildActive(false);
		}
		if (autoEnd)
		{
			this.mDispCnt = (float)endCnt;
		}
		else
		{
			this.mDispCnt = 0f;
		}
	}

	public void SetScale(int scale = 0)
	{
		// Keeps the visibility so the label can be reached while the bar is briefly turned on.
		bool set = this.mChildActive;
		this.SetChildActive(true);
		UILabel componentInChildren = base.gameObject.GetComponentInChildren<UILabel>();
		// Auto width is 28 minus one per character beyond 16, e.g. 20 characters give 24.
		if (scale == 0)
		{
			scale = 28;
			if (componentInChildren.text.Length > 16)
			{
				scale -= componentInChildren.text.Length - 16;
			}
		}
		componentInChildren.gameObject.transform.localScale = new Vector3((float)scale, 28f, 1f);
		this.SetChildActive(set);
	}

	public void SetIcon(string msg, MsgWindow.eIconType iconType)
	{
		this.gobjIcon[0].SetActive(true);
		string text = string.Empty;
		float num = 0f;
		switch (iconType)
		{
		case MsgWindow.eIconType.memoria:
			text = "Slot_DropMemoria_0";
			num = -2f;
			break;
		case MsgWindow.eIconType.gil:
			text = "Slot_Gil";
			break;
		case MsgWindow.eIconType.item:
			text = "Slot_DropItem_0";
			num = -2f;
			break;
		case MsgWindow.eIconType.element:
			text = "Slot_Element_";
			break;
		}
		switch (iconType)
		{
		case MsgWindow.eIconType.gil:
		case MsgWindow.eIconType.item:
		case MsgWindow.eIconType.memoria:
		{
			this.gobjIcon[0].GetComponent<UISprite>().spriteName = text;
			// Width shrinks by one per character beyond 13 and falls back to 28 at 10 or below;
			// e.g. 20 characters give 21, while 31 give 10 and reset to 28.
			float num7 = 28f;
			if (msg.Length > 13)
			{
				num7 -= (float)(msg.Length - 13);
			}
			if (num7 <= 10f)
			{
				num7 = 28f;
			}
			this.gobjMessage.transform.localScale = new Vector3(num7, 28f, 1f);
			UIFont font2 = this.gobjMessage.GetComponent<UILabel>().font;
			Vector2 vector2 = font2.CalculatePrintedSize(msg, false, UIFont.SymbolStyle.None);
			// Puts the icon at the text's left edge, half the scaled printed width left of centre,
			// plus the per-type offset.
			float num8 = vector2.x / 2f * this.gobjMessage.transform.localScale.x;
			this.gobjIcon[0].transform.localPosition = new Vector3(-num8 + num, 0f, -15f);
			break;
		}
		default:
		{
			string text2 = msg;
			float x = 28f;
			this.gobjMessage.transform.localScale = new Vector3(x, 28f, 1f);
			// Placeholders $0 to $5 become full-width spaces so the measured width leaves room for
			// each element icon.
			for (int i = 0; i < 6; i++)
			{
				string oldValue = '$' + i.ToString("0");
				msg = msg.Replace(oldValue, "\u3000");
			}
			string text3 = msg;
			UIFont font = this.gobjMessage.GetComponent<UILabel>().font;
			Vector2 vector = font.CalculatePrintedSize(msg, false, UIFont.SymbolStyle.None);
			float num2 = vector.x / 2f * this.gobjMessage.transform.localScale.x;
			// text3 is used up from the front: each pass trims leading spaces, measures what
			// remains and puts the icon where the used part ends, at half-width minus remaining
			// width plus 5.
			int num3 = 0;
			for (int j = 0; j < 6; j++)
			{
				string value = '$' + j.ToString("0").ToUpper();
				// Icons are filled in placeholder index order, not in the order they appear in the
				// text.
				if (text2.Contains(value))
				{
					this.gobjIcon[num3].SetActive(true);
					this.gobjIcon[num3].GetComponent<UISprite>().spriteName = text + j.ToString("0");
					string text4 = text3.TrimStart(new char[]
					{
						'\u3000'
					});
					if (text4.StartsWith(" "))
					{
						text4 = text4.TrimStart(new char[]
						{
							' '
						});
					}
					vector = font.CalculatePrintedSize(text4, false, UIFont.SymbolStyle.None);
					float num4 = vector.x / 2f * this.gobjMessage.transform.localScale.x;
					// Drops 4 characters, or 5 when this element's count is 100 or more, to step
					// past the segment just placed.
					int num5 = 4;
					int num6 = (int)QuestResData.battleDropTmp.element[j];
					if (num6 >= 100)
					{
						num5 = 5;
					}
					float d = (num2 - num4) * 2f;
					this.gobjIcon[num3].transform.localPosition = new Vector3(-num2 + d + 5f, 0f, -15f);
					num3++;
					text3 = text3.Remove(0, num5);
				}
			}
			break;
		}
		}
		// Result priority with no auto close and no delay, so the icons turned on above stay
		// visible until EndMessage.
		this.SetMessageSub(msg, MsgWindow.ePriority.result, false, 0, 10);
		BattleMsg.ResetFunc();
	}

	public void EndMessageSub()
	{
		this.SetChildActive(false);
		this.mDispCnt = 0f;
		// Resetting to none lets any next message through.
		this.mMsgPriority = MsgWindow.ePriority.none;
		BattleMsg.SetLock(false);
	}

	private void SetChildActive(bool isActive)
	{
		this.mChildActive = isActive;
		this.gobjMsgWindow.SetActive(isActive);
		this.gobjMessage.SetActive(isActive);
		// Hiding also hides every icon, but showing does not bring them back; SetIcon does that.
		if (!isActive)
		{
			for (int i = 0; i < this.gobjIcon.Length; i++)
			{
				this.gobjIcon[i].SetActive(false);
			}
		}
	}

	public bool IsActiveSub()
	{
		return this.mChildActive;
	}

	public static bool IsActive()
	{
		return MsgWindow.s_window != null && MsgWindow.s_window.GetComponent<MsgWindow>().IsActiveSub();
	}

	public static void SetMessage(string msg, MsgWindow.ePriority priority, bool autoEnd = true, int setLate = 0, int endCnt = 60)
	{
		if (MsgWindow.s_window == null)
		{
			return;
		}
		// Empty text and a missing window are both ignored.
		if (msg == string.Empty)
		{
			return;
		}
		MsgWindow.s_window.GetComponent<MsgWindow>().SetMessageSub(msg, priority, autoEnd, setLate, endCnt);
		MsgWindow.s_window.GetComponent<MsgWindow>().SetScale(0);
	}

	public static void SetMessage(string msg, MsgWindow.ePriority priority, int scale)
	{
		if (MsgWindow.s_window == null)
		{
			return;
		}
		MsgWindow.s_window.GetComponent<MsgWindow>().SetMessageSub(msg, priority, true, 0, 60);
		MsgWindow.s_window.GetComponent<MsgWindow>().SetScale(scale);
	}

	public static void SetMessage(int msgId, MsgWindow.ePriority priority, bool autoEnd = true, int endCnt = 60, int setLate = 0)
	{
		// Expects Initialize to have stored s_window before this is called.
		MsgWindow.s_window.GetComponent<MsgWindow>().SetMessageSub(msgId, priority, autoEnd, endCnt, setLate);
		MsgWindow.s_window.GetComponent<MsgWindow>().SetScale(0);
	}

	public static void SetMessageIcon(string msg, MsgWindow.eIconType iconType)
	{
		if (MsgWindow.s_window == null)
		{
			return;
		}
		MsgWindow.s_window.GetComponent<MsgWindow>().SetIcon(msg, iconType);
	}

	public static void EndMessage()
	{
		MsgWindow.s_window.GetComponent<MsgWindow>().EndMessageSub();
	}
}
