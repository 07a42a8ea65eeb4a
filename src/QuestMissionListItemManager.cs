/*
 * Builds the scrollable mission list by cloning a row template once per mission under this
 * draggable panel. setItems is the entry point. It first calls Initialize, which remembers the
 * panel's first position and clip range and destroys the previous rows. It then creates and fills
 * one row per mission: labels, progress, reward text and icons, and cleared marks. Last, it resets
 * the draggable panel. Rows are wired for tapping and dragging only when isMenu is set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ミッションリストを制御
/// </summary>
public class QuestMissionListItemManager : MonoBehaviour
{
    /// <summary>
    /// ミッションアイテム表示オブジェクト
    /// </summary>
    public GameObject itemTemplate=null;

    /// <summary>
    /// DraggablePanel表示位置初期値
    /// </summary>
    public Vector2 initPosition = new Vector2(0.0f, 152.0f);

    /// <summary>
    /// 表示位置間隔
    /// </summary>
    public float positionInterval = -115.0f;

    /// <summary>
    /// ゲーム内メニューオブジェクトフラグ
    /// </summary>
    public bool isMenu = false;

    private Vector3 startPosition;
    private Vector4 startClipRange;
    private bool isPositionSetting = false;

	// Use this for initialization
	void Start () {

    }

    /// <summary>
    /// ミッションリストオブジェクト生成
    /// </summary>
    private void Initialize()
    {
        // The position and clip range are captured only on the first call. Each rebuild then
        // returns the panel to where it first was, not to wherever the list had been scrolled.
        if (isPositionSetting == false)
        {
            isPositionSetting = true;
            startPosition = this.transform.localPosition;
            startClipRange = this.GetComponent<UIPanel>().clipRange;
        }

        //全削除
        int nChild = this.transform.childCount;
        // Destroy takes effect at the end of the frame, so the child count and indices stay valid
        // while this loop runs. The old rows still exist until then.
        for (int i = 0; i < nChild; i++)
        {
            Destroy(this.transform.GetChild(i).gameObject);
        }
        // Restores the position and clip range together so the new rows line up with the visible
        // area again.
        this.transform.localPosition = startPosition;
        this.GetComponent<UIPanel>().clipRange = startClipRange;
    }

    /// <summary>
    /// An empty list still clears the old rows and resets the panel. With no template, only the
    /// clearing and the reset happen.
    /// </summary>
    public void setItems(List<Menu_QuestScript.QuestMissionData> items, bool set_black = true)
    {
        
        Initialize();

        if (itemTemplate != null)
        {
            int itemIndex = 0;
            foreach (Menu_QuestScript.QuestMissionData item in items)
            {
                GameObject instanceItem = (GameObject)GameObject.Instantiate(itemTemplate);
                instanceItem.transform.parent = this.transform;
                instanceItem.name = "Item" + itemIndex;
                // Row n sits at initPosition.y + positionInterval * n. With the defaults, row 0 is
                // at 152 and row 2 is at 152 - 230 = -78.
                instanceItem.transform.localPosition = new Vector3(initPosition.x, initPosition.y + (positionInterval * itemIndex), -50.0f);
                instanceItem.transform.localScale = Vector3.one;

                //ミッションNo
                UILabel typLabel = instanceItem.transform.Find("Text_MissionNum").GetComponent<UILabel>();
                // Adds 1 to MissionIndex for display, so index 0 shows as mission 1.
                typLabel.text = string.Format("ミッション{0}", item.MissionIndex + 1);

                //DAILY有無
                GameObject dailyMark = instanceItem.transform.Find("DailyMark").gameObject;
                dailyMark.SetActive(item.isDaily);

                //ミッション内容
                UILabel detailLabel = instanceItem.transform.Find("Text_MissionData").GetComponent<UILabel>();
                detailLabel.text = item.Title;

                //達成状況
                GameObject clearMark = instanceItem.transform.Find("Text_Achievement").gameObject;
                GameObject clearMark2 = instanceItem.transform.Find("Text_Achievement2").gameObject;
                GameObject clearNum = instanceItem.transform.Find("Text_AchievementNum").gameObject;
                // A cleared mission shows the second achievement label and hides the count.
                // Otherwise the first label and the count are shown.
                if (item.isCleared == true)
                {
                    clearMark.SetActive(false);
                    clearMark2.SetActive(true);
                    clearNum.SetActive(false);
                }
                else
                {
                    clearMark.SetActive(true);
                    clearMark2.SetActive(false);

                    string labelText = string.Empty;
                    // Progress text appears only when the target is above 1; for example, 3 of 5
                    // shows (3/5). A target of 1 leaves the label empty.
                    if (item.TargetClearNum > 1)
                    {
                        labelText = string.Format("({0}/{1})", item.ClearNum, item.TargetClearNum);
                    }

                    clearNum.GetComponent<UILabel>().text = labelText;
                    clearNum.SetActive(true);
                }

                //報酬 
                UILabel rewardLabel = instanceItem.transform.Find("Text_Reward").GetComponent<UILabel>();
                // The text order depends on the type. Plates, weapons, abilities and materials
                // show the name alone. Elements show the name, then the amount. Currencies show
                // the amount, then the name. The last two types add a count suffix after the
                // amount.
                switch (item.RewardType)
                {
                    case Define.eItemType.plate:
                    case Define.eItemType.weapon:
                    case Define.eItemType.ability:
                    case Define.eItemType.material:
                        {
                            rewardLabel.text = MenuCommon.GetItemName((int)item.RewardType, item.RewardID);
                        }
                        break;
                    case Define.eItemType.element:
                        {
                            rewardLabel.text = MenuCommon.GetItemName((int)item.RewardType, item.RewardID) + item.RewardAmount.ToString();
                        }
                        break;
                    case Define.eItemType.gil:
                    case Define.eItemType.gem:
                    case Define.eItemType.eP:
                        {
                            rewardLabel.text = item.RewardAmount.ToString() + MenuCommon.GetItemName((int)item.RewardType, item.RewardID);
                        }
                        break;
                    case Define.eItemType.mogNut:
                    case Define.eItemType.stock:
                        {
                            rewardLabel.text = MenuCommon.GetItemName((int)item.RewardType, item.RewardID) + item.RewardAmount.ToString() + "個";
                        }
                        break;
                    default:
                        rewardLabel.text = "未定義";
                        break;
                };

                //報酬アイテム表示用
                UISprite iconSpirite = instanceItem.transform.Find("RewardItemTemplate/Item").GetComponent<UISprite>();
                // Only these types switch atlas. Any other type keeps the template sprite's
                // existing atlas when the sprite name is set.
                switch(item.RewardType)
                {
                    case Define.eItemType.plate:
                        iconSpirite.atlas = AssetLoader.GetCharaAtlas();
                        break;
                    case Define.eItemType.weapon:
                    case Define.eItemType.ability:
                    case Define.eItemType.material:
                    case Define.eItemType.stock:
                        iconSpirite.atlas = AssetLoader.GetItemAtlas();
                        break;
                }
                iconSpirite.spriteName = MenuCommon.GetIconSprName((int)item.RewardType, item.RewardID);

                //報酬レアリティアイコン表示
                UISprite raritySprite = instanceItem.transform.Find("RewardItemTemplate/Rare").GetComponent<UISprite>();
                raritySprite.spriteName = MenuCommon.GetRarityFrameSprName((int)item.RewardType, item.RewardID);

                //達成済みマーク
                GameObject achievementMark = instanceItem.transform.Find("AchievementMark").gameObject;
                achievementMark.SetActive(item.isCleared);

                // When set_black is false, completed rows are not dimmed.
                if (set_black && item.isCleared)
                {
                    instanceItem.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
                }

                GameObject listContentsObject = instanceItem.transform.Find("RewardItemTemplate").gameObject;
                // The reward icon's collider is on only in the in-game menu. Outside the menu, the
                // icon takes no taps or drags.
                listContentsObject.GetComponent<BoxCollider>().enabled = isMenu;
                if (isMenu == true)
                {
                    // Links the icon to this panel so that dragging it scrolls the list. The
                    // reward's type, id and amount are copied to the icon's target component.
                    listContentsObject.GetComponent<UIDragPanelContents>().draggablePanel = this.gameObject.GetComponent<UIDraggablePanel>();

                    QuestRewardTarget rewardTarget = listContentsObject.GetComponent<QuestRewardTarget>();
                    rewardTarget.Type = item.RewardType;
                    rewardTarget.Id = item.RewardID;
                    rewardTarget.Num = item.RewardAmount;
                }
                if (item.RewardType == Define.eItemType.plate)
                {
                    // A grade badge shows only for plate rewards whose master-data grade is above
                    // 0. Every other row hides it.
                    if (MasterData.UnitCharacterData[item.RewardID].Grade > 0)
                    {
                        instanceItem.transform.Find("MemoriaGrade").gameObject.SetActive(true);
                        instanceItem.transform.Find("MemoriaGrade").GetComponent<UISprite>().spriteName = MenuCommon.getGradeIconName(MasterData.UnitCharacterData[item.RewardID]);
                    }
                    else
                    {
                        instanceItem.transform.Find("MemoriaGrade").gameObject.SetActive(false);
                    }                    
                }
                else
                {
                    instanceItem.transform.Find("MemoriaGrade").gameObject.SetActive(false);
                }

                itemIndex++;
            }
        }

        // Runs after all rows are added, so the panel position reflects the new list.
        this.GetComponent<UIDraggablePanel>().ResetPosition();
        this.GetComponent<UIDraggablePanel>().repositionClipping = true;
    }
}
