/*
 * One checkpoint panel on the floor map. setData shows the floor number, an icon that marks
 * whether rewards are waiting, and a friend count when that count is above zero. A click passes
 * the floor to floorMap's ClickCheckPoint, but only when rewards are marked and the next-battle UI
 * is not moving.
 */
using UnityEngine;

public class Menu_EndlessFloorMapCheckPoint : MonoBehaviour {
    public UISprite usIcon;
    public UILabel ulFloorNum;
    public GameObject floorMap;

    public GameObject goFriendNum;
    public UILabel ulFriendNum;

    bool isItem;
    int Floor;

    public void setData(int floor, bool is_item, int friend_num)
    {
        ulFloorNum.text = floor.ToString() + "階";
        isItem = is_item;
        if (isItem == true)
        {
            usIcon.spriteName = "Endless_CheckPoint_1";
        }
        else
        {
            usIcon.spriteName = "Endless_CheckPoint_0";
        }

        if (friend_num > 0)
        {
            goFriendNum.SetActive(true);
            ulFriendNum.text = friend_num + "名";
        }
        else
        {
            goFriendNum.SetActive(false);
        }
        Floor = floor;
    }

    void ClickCheckPoint()
    {
        if (isItem == false)
        {
            return;
        }

		if (Menu_EndlessNextBattle.isNextUIMove == true)
	    {
	        return;
	    }
		// The floor is sent as the message argument.
		floorMap.SendMessage("ClickCheckPoint", Floor);
	}
}
