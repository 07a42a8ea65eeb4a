/*
 * One shortcut button: Initialize draws an item's icon and count, and selectItem sends taps on a
 * filled button back to its ChocoboItemShortcut.
 */
using UnityEngine;

using AppMap = GameParameters.AppMap;

public class ShortcutItemTemplate : MonoBehaviour
{
    public UISprite itemIcon;
    public UILabel itemNum;

    public ChocoboItemShortcut itemShortcut;

    private u_item_chocobo itemData;
    public u_item_chocobo ItemData {
        get {
            return itemData;
        }
    }

    public void Initialize (u_item_chocobo item)
    {
        // item must not be null, since its type, id and count are read.
        this.itemData = item;
        itemIcon.atlas = AssetLoader.GetItemAtlas ();
        itemIcon.spriteName = MenuCommon.GetIconSprName ((int)item.Type, item.Iid);
        itemNum.text = item.Num.ToString ();
    }

    private void selectItem ()
    {
        if (this.itemData != null) {
            Utility.Log (string.Format ("IID: {0}, NUM: {1}", this.itemData.Iid, this.itemData.Num));
            itemShortcut.selectItem (this);
        }
    }

}
