/*
 * Fills one reward row of the achievement list: title and condition text come from the reward,
 * then Set handles the count and the icon.
 */
using UnityEngine;

public class Menu_ExaSuccessAchiveDragContents : MonoBehaviour {

    public UILabel title;
    public UILabel description;
    public UISprite sprItemIcon;
    public UILabel quantitiyNum;
    public UILabel batsu;

    public void setData(Menu_ExaBattlia.RewardData reward)
    {
        title.text = reward.title;
        description.text = reward.conditions_text;

        Set(reward.category, reward.item_id, reward.quantity);
    }

    /**
    * UIItemリストのセッティング
    * @param itemType アイテムのタイプ
    * @param itemId アイテムのID
    * @param quantitiy 個数
    */
    private void Set(int itemType, int itemId, int quantitiy)
    {
        Utility.Log(itemType + " : " + itemId);
        // A count of 1 or less hides the number and the batsu label; a quantity of 3 shows both,
        // with the text "3".
        if (quantitiy <= 1)
        {
            quantitiyNum.gameObject.SetActive(false);
            batsu.gameObject.SetActive(false);
        }
        else
        {
            quantitiyNum.gameObject.SetActive(true);
            batsu.gameObject.SetActive(true);
            quantitiyNum.text = quantitiy.ToString();
        }


        // If the type or the ID is -1, the row's icon sprite and atlas stay as they were.
        if (itemType != -1 && itemId != -1)
        {
            sprItemIcon.spriteName = MenuCommon.GetIconSprName(itemType, itemId);
            sprItemIcon.atlas = Utility.GetItemAtlas(itemType);
        }
    }


}
