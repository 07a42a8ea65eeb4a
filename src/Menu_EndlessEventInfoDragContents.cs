/*
 * Holds one event-info row's category and index, and passes both to the owning list's OnClick when
 * the row is clicked.
 */
using UnityEngine;

public class Menu_EndlessEventInfoDragContents : MonoBehaviour
{
	int Category;
	int Index;
	
	public UILabel listName;
	
	public Menu_EndlessEventInfo eventInfo;
	
	public void setData(string name, int category, int index)
	{
		listName.text = name;
		Category = category;
		Index = index;
	}
	
	void ClickListItem()
	{
		eventInfo.OnClick(Category, Index);
	}
}
