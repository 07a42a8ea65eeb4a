/*
 * One cell of the item box grid. Initialize fills icon, count, equip mark and background for an
 * item, or draws an empty frame for null. selectItem forwards taps on filled cells to the owning
 * ItemBoxTop, and settingPickup clones the cell into the pickup layer with the same item.
 */
using UnityEngine;
using System;

using AppMap = GameParameters.AppMap;

public class ItemBoxItemTemplate : MonoBehaviour
{
    public GameObject listParent;
    public GameObject listParentPickup;
    public UISprite itemIcon;
    public UILabel itemNum;
    public UISprite equipMark;
    public ItemBoxTop itemBox;
    public UISprite itemBG;

    public static readonly string WindowBlank = "ChocoDun_ItemFrame_0";
    public static readonly string WindowTakeOutNG = "ChocoDun_ItemFrame_1";
    public static readonly string WindowTakeOutOK = "ChocoDun_ItemFrame_2";


    private u_item_chocobo itemData;
    public u_item_chocobo ItemData {
        get {
            return itemData;
        }
        set {
            this.itemData = value;
        }
    }

    public void Initialize (u_item_chocobo item, int party_index = -1)
    {
        this.itemData = item;
        if (item != null) {
            itemIcon.atlas = AssetLoader.GetItemAtlas ();
            itemIcon.spriteName = MenuCommon.GetIconSprName ((int)item.Type, item.Iid);
            itemNum.text = item.Num.ToString ();

            // Weapons and abilities hide the count; other types show it.
            switch (item.Type) {
            case Define.eItemType.weapon:
            case Define.eItemType.ability:
                itemNum.gameObject.SetActive (false);
                break;
            default:
                itemNum.gameObject.SetActive (true);
                break;
            }

            // -1 means no party member equips the item; otherwise the index picks the mark sprite,
            // e.g. 2 gives Menu_EquipIcon_2.
            if (party_index != -1) {
                equipMark.gameObject.SetActive (true);
                equipMark.spriteName = string.Format ("Menu_EquipIcon_{0}", party_index);
            } else {
                equipMark.gameObject.SetActive (false);
            }

            // The background tells whether ChocoboCommon.isTakeOutEnable allows taking this type
            // and id out.
            itemBG.spriteName = ChocoboCommon.isTakeOutEnable (item.Type, item.Iid) ? ItemBoxItemTemplate.WindowTakeOutOK : ItemBoxItemTemplate.WindowTakeOutNG;

        } else {
            // Empty cell: only the blank frame stays visible.
            itemIcon.gameObject.SetActive (false);
            itemNum.gameObject.SetActive (false);
            equipMark.gameObject.SetActive (false);
            itemBG.spriteName = ItemBoxItemTemplate.WindowBlank;
        }
    }

    private void selectItem ()
    {
        // Empty cells ignore taps.
        if (this.itemData != null) {
            Utility.Log (string.Format ("IID: {0}, NUM: {1}", this.itemData.Iid, this.itemData.Num));

            itemBox.selectItem (this);
        }
    }

    public void settingPickup ()
    {
        Vector3 pos = this.gameObject.transform.localPosition;

        // The clone keeps this cell's local position under listParentPickup and gets the same
        // item, so its taps also reach ItemBoxTop.
        GameObject obj = Instantiate (this.gameObject) as GameObject;
        obj.transform.parent = this.listParentPickup.transform;
        obj.transform.localPosition = pos;
        obj.transform.localScale = Vector3.one;
        obj.transform.GetComponent<ItemBoxItemTemplate> ().ItemData = this.itemData;

    }


}
