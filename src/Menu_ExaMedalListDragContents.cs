/*
 * Holds one medal menu row's label and id, and forwards a tap with that id to
 * exaMedalList.OnClick.
 */
using UnityEngine;

public class Menu_ExaMedalListDragContents : MonoBehaviour {

	public int 		ID;			 //項目 
	public UILabel 	listName;         //項目名
	public Menu_ExaMedalList exaMedalList;
	public void setData( string name, int index ){
		listName.text = name;
		ID = index;
	}

	void ClickListItem(){
		exaMedalList.OnClick( ID );
	}
}
