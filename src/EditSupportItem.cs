/*
 * Shows one support-character slot in the support editing window and decides where tapping it
 * leads. Initialize first records through setEnable whether the slot is usable, then fills the
 * name, icon, level, support skill texts and book icon from a u_character, or blanks them when it
 * is null. selectItem closes the window and, for a usable slot, opens the item list to pick a
 * support character for ItemIndex; otherwise it opens the scrip shop on the costume support tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditSupportItem : MonoBehaviour
{
    /// <summary>
    /// Position of this slot in the party's support list; stored in
    /// Menu_ItemListScript.SelectCharacterIndex when the slot is selected.
    /// </summary>
    public int ItemIndex;
    public UILabel Name;
    public UISprite Icon;
    public UISprite IconOff;
    public UILabel Lv;
    
    public UILabel PremiumSupportText;

    public UILabel JobSupportTitle;
    public UILabel JobSupportText;

    public UISprite LockIcon;

    public ItemTemplateEnabledManager EnableManager;
    public List<GameObject> EnableList;
    public UILabel WarningText;
    public UISprite WeaponIcon;
    
    /// <summary>
    /// Set by setEnable; decides which menu selectItem opens.
    /// </summary>
    private bool isEnabled;

    public void Initialize(u_character data, bool enable)
    {
        // Runs before the branches below, which set EnableList and LockIcon again, so of its
        // effects only isEnabled and WarningText's visibility last.
        setEnable(enable);

        if (data != null)
        {
            m_unit_character c = data.getUnitData();
            Name.text = data.getName();
            Icon.atlas = AssetLoader.GetCharaAtlas();
            Icon.spriteName = c.getIconSpriteName();
            IconOff.gameObject.SetActive(false);
            Lv.text = (!data.isLimitLv()) ? data.Lv.ToString() : MenuCommon.LvMaxString;

            m_unit_support_memoria support_skill = c.getSupportSkill();
            if(support_skill != null)
            {
                // A premium character's text goes to PremiumSupportText alone; other characters
                // use the title and text pair, and the labels not used are cleared.
                if(c.IsPremium)
                {
                    PremiumSupportText.text = support_skill.Text;
                    JobSupportTitle.text = string.Empty;
                    JobSupportText.text = string.Empty;
                }
                else
                {
                    PremiumSupportText.text = string.Empty;
                    JobSupportTitle.text = support_skill.Title;
                    JobSupportText.text = support_skill.Text;
                }
            }
            else
            {
                PremiumSupportText.text = string.Empty;
                JobSupportTitle.text = string.Empty;
                JobSupportText.text = string.Empty;
            }

            m_unit_support_memoria_book supportMemoryBook = data.getSupportBook();
            if (supportMemoryBook != null)
            {
                WeaponIcon.gameObject.SetActive(true);
                WeaponIcon.spriteName = supportMemoryBook.getIconName();
            }
            else
            {
                WeaponIcon.gameObject.SetActive(false);
            }

            foreach (GameObject obj in EnableList)
            {
                obj.SetActive(true);
            }
            LockIcon.gameObject.SetActive(false);
        }
        else
        {
            // Icon and Lv keep their previous values here; IconOff is activated instead.
            Name.text = string.Empty;
            IconOff.gameObject.SetActive(true);
            WeaponIcon.gameObject.SetActive(false);
            foreach (GameObject obj in EnableList)
            {
                obj.SetActive(false);
            }
            LockIcon.gameObject.SetActive(false);

            PremiumSupportText.text = string.Empty;
            JobSupportTitle.text = string.Empty;
            JobSupportText.text = string.Empty;
        }
    }


    private void setEnable(bool enable)
    {
        isEnabled = enable;

        LockIcon.gameObject.SetActive(!enable);
        WarningText.gameObject.SetActive(!enable);
        foreach (GameObject obj in EnableList)
        {
            obj.SetActive(enable);
        }
    }

    private void selectItem()
    {
        Utility.Log("SelectSupportItem: " + ItemIndex);
        SoundDrv.PlaySe("se1001");

        // The static flags and SelectCharacterIndex are all set before changeBodyMenu switches to
        // the item list in the SelectPartySupport category.
        if (isEnabled)
        {
            Menu_PartyScript.IsReturnSupport = true;
            //ウィンドウを閉じる
            MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().editSupportWindow.closeWindow();
            //選択キャラクター設定
            Menu_ItemListScript.SelectCharacterIndex = ItemIndex;

            Menu_PartyScript.IsSetRemoveButton = false;
            Menu_PartyScript.IsPartyMemberFront = true;
            Menu_PartyScript.IsInitializeFilter = true;
            MainMenuScript.changeBodyMenu("Menu_ItemList", Menu_ItemListScript.MenuItemListScriptObject, "setItemList", new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.SelectPartySupport), false, true);
        }
        else
        {
            // A locked slot sends the player to the scrip shop, opened on the costume category and
            // its support sub-tab.
            MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().editSupportWindow.closeWindow();
            Menu_ScripShop.CategoryTabSet param = new Menu_ScripShop.CategoryTabSet();
            param.category = (int)Def.MATERIAL_SELECT_CATEGORY.COSTUME;
            param.tab_id = (int)Def.MATERIAL_SELECT_SUB_CATEGORY.COSTUME_SUPPORT;
            MainMenuScript.changeBodyMenu("Menu_ScripShop", Menu_ScripShop.MenuScripShopObject, "getCatalog", param, false, true);
        }
    }
}
