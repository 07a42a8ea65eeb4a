// NGUI replacement: a button that, on its trigger (a click by default), calls functionName on target (on its own
// object when target is null), handing it the button's game object. The engine stand-in's tap sends the
// OnPress/OnClick messages; a disabled UIButtonMessage ignores them.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed)
	{
		if (enabled && (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease)) Send();
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (!ReferenceEquals(target, null) && target == null) target = EngineLoop.ButtonReceiver(gameObject, functionName);
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
