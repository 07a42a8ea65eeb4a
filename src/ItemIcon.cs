/*
 * Shows an item as rarity frame, icon, optional name and optional count, and remembers the type,
 * id and count given. The typed setIcon draws; the u_item overload maps the slot item kind to an
 * item type and calls it with count zero; getIconAtlas picks the atlas per type.
 */
using UnityEngine;

public class ItemIcon : MonoBehaviour
{
    public UIAtlas defaultIconAtlas;
    public UISprite rareFrame;
    public UISprite itemIcon;
    public AutoScaleLabel itemName;
    public UILabel itemNum;

    private Define.eItemType dispType;
    private int dispId;
    private uint dispNum;

    public Define.eItemType DispType {
        get {
            return dispType;
        }
    }

    public int DispId {
        get {
            return dispId;
        }
    }

    public uint DispNum {
        get {
            return dispNum;
        }
    }

    public void setIcon (Define.eItemType type, int id, uint num = 0)
    {
        dispType = type;
        dispId = id;
        dispNum = num;

        // none shows the empty rarity frame and hides the rest.
        if (type == Define.eItemType.none) {
            rareFrame.spriteName = MenuCommon.RareFrameEmpty;
            itemIcon.gameObject.SetActive (false);
            // Name and count labels are optional and skipped when unset.
            if (itemName != null) {
                itemName.gameObject.SetActive (false);
            }
            if (itemNum != null) {
                itemNum.gameObject.SetActive (false);
            }
        } else {
            rareFrame.spriteName = (MenuCommon.GetItemRarityFrameSprName ((int)dispType, dispId));
            itemIcon.gameObject.SetActive (true);
            itemIcon.atlas = getIconAtlas (dispType);
            itemIcon.spriteName = MenuCommon.GetIconSprName ((int)dispType, dispId);

            if (itemName != null) {
                itemName.gameObject.SetActive (true);
                itemName.setString (MenuCommon.GetItemName ((int)dispType, dispId));
            }
            if (itemNum != null) {
                // A zero count hides the label; 3 shows x3.
                if (dispNum > 0) {
                    itemNum.gameObject.SetActive (true);
                    itemNum.text = string.Format ("x{0}", dispNum);
                } else {
                    itemNum.gameObject.SetActive (false);
                }
            }
        }
    }

    public void setIcon (u_item item_data)
    {
        // Null draws the empty slot with id 0.
        if (item_data == null) {
            dispType = Define.eItemType.none;
            dispId = 0;
        } else {
            switch ((MasterData.SlotItemKind)item_data.Kind) {
            case MasterData.SlotItemKind.Weapon:
                dispType = Define.eItemType.weapon;
                break;
            case MasterData.SlotItemKind.Ability:
                dispType = Define.eItemType.ability;
                break;
            case MasterData.SlotItemKind.MaterialObject:
                dispType = Define.eItemType.material;
                break;
            }
            dispId = item_data.Iid;
        }
        // Count 0 keeps the count label hidden.
        this.setIcon (dispType, dispId, 0);
    }

    protected UIAtlas getIconAtlas (Define.eItemType type)
    {
        // Item-like types use the item atlas, plate uses the character atlas, and other types keep
        // defaultIconAtlas.
        UIAtlas atlas = defaultIconAtlas;
        switch (type) {
        case Define.eItemType.weapon:
        case Define.eItemType.ability:
        case Define.eItemType.element:
        case Define.eItemType.gil:
        case Define.eItemType.gem:
        case Define.eItemType.material:
        case Define.eItemType.unitExtension:
        case Define.eItemType.itemExtension:
        case Define.eItemType.eP:
        case Define.eItemType.mogNut:
        case Define.eItemType.stock:
        case Define.eItemType.ChocoboItem:
        case Define.eItemType.ChocoboBuff:
            atlas = AssetLoader.GetItemAtlas ();
            break;
        case Define.eItemType.plate:
            atlas = AssetLoader.GetCharaAtlas ();
            break;
        }

        return atlas;
    }

}
