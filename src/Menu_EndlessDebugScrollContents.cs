/*
 * A scroll row that stores the value from setData and passes it to its debug window's
 * EditWindow_Click_Contents when tapped.
 */
using UnityEngine;

public class Menu_EndlessDebugScrollContents : MonoBehaviour
{
	public UILabel data;
	public Menu_EndlessDebug debugWindow;
	
	
	int Index;
	
	public void setData(int index,string text)
    {
		Index = index;
		data.text = text;
	}
	
	void Click_ScrollContents()
	{
		debugWindow.EditWindow_Click_Contents(Index);
	}
}
