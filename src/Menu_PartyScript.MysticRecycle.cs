/*
 * Sets up a screen for recycling the mystic additionals of the current alchemy target, asks for a
 * yes/no confirmation, starts a removal request, then returns to the party top menu. AlchemyTarget
 * and recycleMatItem are shared state. setMysticRecycleTopMenu must run first, because it chooses
 * recycleMatItem and enables the fusion button only when one was found. The confirmation window
 * then calls execMysticRecycle, which uses that item's id.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Menu_PartyScript : BodyMenuBase
{
    private void setMysticRecycleTopMenu()
    {
        MainMenuScript.setSubCategoryName(AlchemyTarget.getItemName(), false);
        MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
        MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
        MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[48]);
        allPartyMenuObjectDisable();
        mysticRecycleMenuObject.transform.localPosition = Vector3.zero;
        mysticRecycleMenuObject.SetActive(true);
        // Cleared before the search so that an item left over from an earlier visit cannot enable
        // the button.
        recycleMatItem = null;
        // Takes the first non-favorite item of kind 3 whose Iid is IID_RECYCLE. Favorites are
        // never offered as material. If several match, the dictionary's iteration order decides
        // which one is used.
        foreach (KeyValuePair<string, u_item> item in MenuCommon.UserItem.PossData)
        {
            if (!item.Value.Favorite && item.Value.Kind == 3 && item.Value.Iid == Define.IID_RECYCLE)
            {
                recycleMatItem = item.Value;
                break;
            }
        }
        // Adds up RosettaNum over the target's learned additionals. Ids missing from
        // MysticAdditionalData add nothing, so additionals worth 3 and 5 plus one unknown id show
        // "x8".
        int num = 0;
        foreach (int learningAdditional in AlchemyTarget.LearningAdditional)
        {
            if (MasterData.MysticAdditionalData.ContainsKey(learningAdditional))
            {
                num += MasterData.MysticAdditionalData[learningAdditional].RosettaNum;
            }
        }
        UISprite component = mysticRecycleMenuObject.transform.Find("SlotPlusInfo/AlchemyBase/BeforeIcon").GetComponent<UISprite>();
        component.atlas = AssetLoader.GetItemAtlas();
        component.spriteName = MenuCommon.GetIconSprName(2, AlchemyTarget.Iid);
        UISprite component2 = mysticRecycleMenuObject.transform.Find("SlotPlusInfo/AlchemyBase/Slot_RareFrame").GetComponent<UISprite>();
        component2.spriteName = MenuCommon.GetRarityFrameSprName(2, AlchemyTarget.Iid);
        // The after side shows the same item icon as the before side, plus the rosetta reward
        // count.
        UISprite component3 = mysticRecycleMenuObject.transform.Find("SlotPlusInfo/AlchemyAfter/AfterIcon").GetComponent<UISprite>();
        component3.atlas = AssetLoader.GetItemAtlas();
        component3.spriteName = MenuCommon.GetIconSprName(2, AlchemyTarget.Iid);
        UISprite component4 = mysticRecycleMenuObject.transform.Find("SlotPlusInfo/AlchemyAfter/Slot_RareFrame").GetComponent<UISprite>();
        component4.spriteName = MenuCommon.GetRarityFrameSprName(2, AlchemyTarget.Iid);
        UISprite component5 = mysticRecycleMenuObject.transform.Find("SlotPlusInfo/AlchemyAfter/Rosetta/ItemIcon").GetComponent<UISprite>();
        component5.atlas = AssetLoader.GetItemAtlas();
        component5.spriteName = MenuCommon.GetIconSprName(9, Define.IID_ROSETTA);
        UISprite component6 = mysticRecycleMenuObject.transform.Find("SlotPlusInfo/AlchemyAfter/Rosetta/Rare").GetComponent<UISprite>();
        component6.spriteName = MenuCommon.GetRarityFrameSprName(9, Define.IID_ROSETTA);
        UILabel component7 = mysticRecycleMenuObject.transform.Find("SlotPlusInfo/AlchemyAfter/Rosetta/Num").GetComponent<UILabel>();
        component7.text = $"x{num}";
        UISprite component8 = mysticRecycleMenuObject.transform.Find("MaterialTemplate/ItemIcon").GetComponent<UISprite>();
        component8.atlas = AssetLoader.GetItemAtlas();
        component8.spriteName = MenuCommon.GetIconSprName(9, Define.IID_RECYCLE);
        UISprite component9 = mysticRecycleMenuObject.transform.Find("MaterialTemplate/Slot_RareFrame_0").GetComponent<UISprite>();
        component9.spriteName = MenuCommon.GetRarityFrameSprName(9, Define.IID_RECYCLE);
        GameObject gameObject = mysticRecycleMenuObject.transform.Find("FusionButton").gameObject;
        GameObject gameObject2 = mysticRecycleMenuObject.transform.Find("FusionMaterialWindow/ErrorText").gameObject;
        // With no usable material, the icon is greyed and the error text is shown. The button's
        // collider is disabled as well as its look, so it cannot be tapped.
        if (recycleMatItem == null)
        {
            component8.color = Color.gray;
            gameObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
            gameObject.GetComponent<BoxCollider>().enabled = false;
            gameObject2.SetActive(true);
        }
        else
        {
            component8.color = Color.white;
            gameObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(true);
            gameObject.GetComponent<BoxCollider>().enabled = true;
            gameObject2.SetActive(false);
        }
        scrollReset();
    }

    private void pushMysticRecycle()
    {
        SoundDrv.PlaySe("se1001");
        // The string "execMysticRecycle" names the method called on this gameObject when the first
        // option is chosen, so it must match the method name below.
        MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, string.Format(MenuCommon.WindowTextDataDict[114], AlchemyTarget.getItemName(), MenuCommon.GetItemName(9, Define.IID_RECYCLE)), Vector2.zero, base.gameObject, "execMysticRecycle", "はい", null, null, "いいえ", true, "レアアイテムを消費する");
    }

    private void execMysticRecycle()
    {
        MainMenuScript.closeMenuWindow();
        SoundDrv.PlaySe("se1001");
        // recycleMatItem is dereferenced without a check. A non-null value is ensured only by the
        // fusion button staying disabled when no material was found. This component is passed
        // along with both ids.
        new GameObject("remove_additional_apiobj").AddComponent<Item_removeadditional>().startAdditional(AlchemyTarget.Id, recycleMatItem.Id, this);
    }

    public void finishMysticRecycle()
    {
        // The quest background is hidden before the body menu is switched.
        MainMenuScript.hideQuestBG();
        // Returns to the party top menu, with the back stack reset to it.
        MainMenuScript.changeBodyMenu("Menu_Party", MenuPartyScriptObject, "setPartyTopMenu", null, true, true);
    }
}
