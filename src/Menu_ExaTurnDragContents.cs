/*
 * One day row of the mission list. It shows its name and a complete or incomplete medal, and
 * passes its index to Menu_ExaTurnList when clicked.
 */
using UnityEngine;

public class Menu_ExaTurnDragContents : MonoBehaviour {
    public int ID;
    public UILabel listName;
    public UISprite spCmpMedal;
    public Menu_ExaTurnList exaTurnList;

    public void setData(string name,int index, bool is_comp)
    {
        listName.text = name;
        ID = index;
        if (is_comp) { spCmpMedal.spriteName = "Menu_Exa_MissionIcon_1"; }else{ spCmpMedal.spriteName = "Menu_Exa_MissionIcon_0"; }
    }

    void ClickListItem() { exaTurnList.OnClick(ID); }
}
