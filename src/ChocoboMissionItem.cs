/*
 * Fills one chocobo mission row: Initialize writes the index and title, sets the cleared and
 * uncleared labels and the complete marker from is_clear, and builds the reward's name, icon,
 * rarity frame and grade badge from mission.Reward. The mission is kept in missionData so that
 * selectItem can later open the detail window for the same reward, which means Initialize has to
 * run before selectItem.
 */
using UnityEngine;
using Global = Database;

public class ChocoboMissionItem : MonoBehaviour
{
    //設定要素
    public UILabel indexLabel;
    public UILabel titleLabel;

    public UILabel clearLabel;
    public UILabel noClearLabel;

    public UILabel rewardNameLabel;
    public UISprite rewardIconSprite;
    public UISprite rewardRareFrameSprite;
    public UISprite rewardGradeSprite;

    public GameObject completeObj;

    /// <summary>
    /// Set only by Initialize and read by selectItem.
    /// </summary>
    private m_chocobo_mission missionData;

    public void Initialize(m_chocobo_mission mission, int index, bool is_clear)
    {
        this.missionData = mission;
        this.indexLabel.text = string.Format("ミッション{0}", index);
        this.titleLabel.text = mission.Title;

        {
            // Exactly one of the two labels is active, because one gets is_clear and the other its
            // negation.
            this.clearLabel.gameObject.SetActive(is_clear);
            this.noClearLabel.gameObject.SetActive(!is_clear);
        }
        // The name text depends on the reward type. Weapon, ability, material and plate show only
        // the name, and element appends the amount. Gil, eP and gem put the amount first, and
        // mogNut and stock append the amount and a counter suffix. For example, gil with Amount
        // 500 gives "500" followed by the item name. Any other type gets a fixed placeholder text.
        switch (mission.Reward.Type)
        {
            case Define.eItemType.weapon:
            case Define.eItemType.ability:
            case Define.eItemType.material:
            case Define.eItemType.plate:
                this.rewardNameLabel.text = MenuCommon.GetItemName((int)mission.Reward.Type, mission.Reward.Id);
                break;
            case Define.eItemType.element:
                this.rewardNameLabel.text = MenuCommon.GetItemName((int)mission.Reward.Type, mission.Reward.Id) + mission.Reward.Amount.ToString();
                break;
            case Define.eItemType.gil:
            case Define.eItemType.eP:
            case Define.eItemType.gem:
                this.rewardNameLabel.text = mission.Reward.Amount.ToString() + MenuCommon.GetItemName((int)mission.Reward.Type, mission.Reward.Id);
                break;
            case Define.eItemType.mogNut:
            case Define.eItemType.stock:
                this.rewardNameLabel.text = MenuCommon.GetItemName((int)mission.Reward.Type, mission.Reward.Id) + mission.Reward.Amount.ToString() + "個";
                break;
            default:
                rewardNameLabel.text = "未定義";
                break;
        }
        //アイコンセットする為のアトラスの指定
        switch (mission.Reward.Type)
        {
            // Only these five types set the atlas. Every other type keeps whatever atlas the
            // sprite already had when its sprite name is set below.
            case Define.eItemType.weapon:
            case Define.eItemType.ability:
            case Define.eItemType.material:
            case Define.eItemType.stock:
                this.rewardIconSprite.atlas = AssetLoader.GetItemAtlas();
                break;
            case Define.eItemType.plate:
                this.rewardIconSprite.atlas = AssetLoader.GetCharaAtlas();
                break;
        }

        this.rewardIconSprite.spriteName = MenuCommon.GetIconSprName((int)mission.Reward.Type, mission.Reward.Id);
        this.rewardRareFrameSprite.spriteName = MenuCommon.GetRarityFrameSprName((int)mission.Reward.Type, mission.Reward.Id);

        // The grade badge shows only for a plate whose character master entry has Grade above 0.
        // Every other case hides it, so a reused row never keeps an old badge.
        if (mission.Reward.Type == Define.eItemType.plate)
        {
            if (MasterData.UnitCharacterData[mission.Reward.Id].Grade > 0)
            {
                this.rewardGradeSprite.gameObject.SetActive(true);
                this.rewardGradeSprite.spriteName = MenuCommon.getGradeIconName(MasterData.UnitCharacterData[mission.Reward.Id]);
            }
            else
            {
                this.rewardGradeSprite.gameObject.SetActive(false);
            }
        }
        else
        {
            this.rewardGradeSprite.gameObject.SetActive(false);
        }

        this.completeObj.SetActive(is_clear);
    }

    /// <summary>
    /// Plays the tap sound, then opens the detail window for the stored reward's type and id.
    /// </summary>
    private void selectItem()
    {
        SoundDrv.PlaySe("se1001");
        MainMenuScript.dispDetailWindow(missionData.Reward.Type, missionData.Reward.Id);
    }
}
