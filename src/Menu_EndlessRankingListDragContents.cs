/*
 * Holds one ranking category row's label and list index, and forwards its click to the owning
 * Menu_EndlessRankingList with that index.
 */
using UnityEngine;

public class Menu_EndlessRankingListDragContents : MonoBehaviour {
	private int ID;

	public UILabel listName;
	public Menu_EndlessRankingList endlessRankingList;

	public void setData(string name,int index){
		listName.text = name;
		ID = index;
	}

	void ClickListItem()
	{
		endlessRankingList.ClickListItem (ID);
	}

}
