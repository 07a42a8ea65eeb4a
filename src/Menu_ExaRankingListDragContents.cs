/*
 * One ranking category row; a tap passes its list index to exaRankingList.ClickListItem.
 */
using UnityEngine;

public class Menu_ExaRankingListDragContents : MonoBehaviour {

	int 	ID;			 //項目 
	public UILabel 	listName;         //項目名
	public Menu_ExaRankingList exaRankingList;
	public void setData( string name, int index ){
		listName.text = name;
		ID = index;
	}

	void ClickListItem(){
		exaRankingList.ClickListItem( ID );
	}
}
