// A plain stand-in for the web view plug-in (a browser drawn over the game): it keeps the page, margins and
// visibility asked for; no page is loaded and no script runs, so its callback is never called.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	string url = string.Empty;
	bool visible;
	int left, top, right, bottom;

	public void Init(Action<string> cb)
	{
		callback = cb;
	}

	public void LoadURL(string url)
	{
		this.url = url ?? string.Empty;
	}

	public void SetVisibility(bool v)
	{
		visible = v;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		this.left = left; this.top = top; this.right = right; this.bottom = bottom;
	}

	public void EvaluateJS(string js)
	{
	}

	public override string ToString() { return string.Format("WebViewObject {0} ({1}, margins {2},{3},{4},{5})", url, visible ? "shown" : "hidden", left, top, right, bottom); }
}
