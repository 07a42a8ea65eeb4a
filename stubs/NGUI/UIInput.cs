// NGUI replacement: a text input. It holds its text and shows it on its label (the default text while empty).
// A tap selects it; typed text (Input.inputString) goes in while selected; Return while selected submits: functionName ("OnSubmit") is sent to eventReceiver (its own
// object when unset) with the text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	static UIInput current;

	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	[SerializeField] string mText = string.Empty;
	[SerializeField] string mDefaultText = string.Empty;

	public string text { get { return mText; } set { mText = value ?? string.Empty; UpdateLabel(); } }
	public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? string.Empty; UpdateLabel(); } }
	bool selected { get { return current == this; } }

	void UpdateLabel()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null) label.text = mText.Length == 0 && !selected ? mDefaultText : mText;
	}

	void OnClick()
	{
		current = this;
		UpdateLabel();
	}

	void Update()
	{
		if (selected && Input.inputString.Length > 0)
		{
			foreach (char c in Input.inputString)
			{
				if (c == '\b') { if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1); }
				else if (c != '\n' && c != '\r') mText += c;
			}
			UpdateLabel();
		}
		if (!selected || !Input.GetKeyDown(KeyCode.Return)) return;
		current = null;
		UpdateLabel();
		GameObject go = eventReceiver != null ? eventReceiver : gameObject;
		go.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
	}

	void OnDisable()
	{
		if (current == this) { current = null; UpdateLabel(); }
	}
}
