/*
 * Sets the attached UIRoot's manual height, computing the value once and sharing it statically
 * across instances.
 */
using UnityEngine;

public class BodyMenuUIRoot : MonoBehaviour
{
	static int menuBodyHeight = 0;

	public static int MenuBodyHeight
	{
		get
		{
			return menuBodyHeight;
		}
	}
	// Use this for initialization
	void Start ()
	{
		if (menuBodyHeight == 0) {
			// Scales the height for a 640-wide layout, with 960 as the minimum: a 1080x1920 screen
			// gives 1137, and a 768x1024 screen gives 960.
			menuBodyHeight = Mathf.Max((int)((float)Screen.height / (float)Screen.width * 640), 960);
		}
		this.gameObject.GetComponent<UIRoot>().manualHeight = menuBodyHeight;
	}
}
