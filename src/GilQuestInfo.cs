/*
 * Fills one quest's information window from a quest record and its list of clear bonuses: header
 * values, element icons, the gil range, the story text, a grid of clear rewards, a grid of monster
 * drops and the mission list. Initialize does all the filling in one pass, cloning itemTemplate
 * once for each reward and each drop and placing the clones on a fixed grid under their board. It
 * then selects the reward tab through the same guarded switch the three tab methods share. The
 * tabMode field is the only state kept between calls, and it records which tab and panel pair is
 * visible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GilQuestInfo : MonoBehaviour
{
    // 新着
    public GameObject newObject;

    // 難易度
    public UISprite difficultSprite;

    // クエスト名
    public UILabel questName;

    // スタミナ消費値
    public UILabel staminaNum;

    // 戦闘数
    public UILabel battleNum;

    // クリア回数
    public UILabel clearNum;

    // 属性
    public List<GameObject> elementObject;

    // ギル獲得数
    public AutoScaleLabel gilNum;

    // オープニングテキスト
    public UILabel oeText;
    /// <summary>
    /// Draggable panel that scrolls the story text; Initialize puts it back to its start position
    /// after the text changes.
    /// </summary>
    public UIDraggablePanel oeTextDP;

    // クエスト報酬
    public GameObject itemTemplate;
    /// <summary>
    /// Board holding the clear-reward grid; it is hidden when the quest has no rewards.
    /// </summary>
    public GameObject clearRewardBoardObject;
    /// <summary>
    /// Parent of the cloned reward cells, which are laid out in local space under this object.
    /// </summary>
    public GameObject clearRewardObject;
    public UIDraggablePanel clearRewardDP;

    // クエスト報酬ボーナスマーク
    public GameObject clearRewardBonusObject;

    // 討伐ドロップ
    public GameObject monsterDropBoardObject;
    /// <summary>
    /// Parent of the cloned drop cells, laid out on the same grid rules as the rewards but from a
    /// different base position.
    /// </summary>
    public GameObject monsterDropObject;
    public UIDraggablePanel monsterDropDP;

    // ミッション
    public ItemTemplateEnabledManager missionEnableManager;
    /// <summary>
    /// Disabled together with the mission tab when the quest has no missions.
    /// </summary>
    public BoxCollider missionCollider;
    public QuestMissionListItemManager missionManager;

    // 情報タブ
    public GameObject tab_Reward = null;
    /// <summary>
    /// Tab buttons: exactly one of the three is made active by the push methods to mark the current
    /// tab.
    /// </summary>
    public GameObject tab_Story  = null;
    public GameObject tab_Mission = null;

    /// <summary>
    /// Panels shown for the reward, story and mission tabs, switched in step with the tab buttons.
    /// </summary>
    public GameObject rewardInfo = null;
    public GameObject storyWindow = null;
    public GameObject missionList = null;

    /// <summary>
    /// Tab currently shown; None means that no tab has been applied yet, so the next push method
    /// always takes effect.
    /// </summary>
    private Menu_QuestScript.InfoTabMode tabMode = Menu_QuestScript.InfoTabMode.None;

    void Start()
    {
    }

    /// <summary>
    /// Builds the whole window from one quest record; clear_bonus holds the bonuses that may match
    /// this quest's rewards by type and id, and it may be empty.
    /// </summary>
    public void Initialize(
        Menu_QuestScript.QuestInfomaton info,
        List<Menu_QuestScript.QuestClearBonus> clear_bonus
    )
    {
        // Reset here so that pushRewardTab at the end always reapplies the reward tab, because it
        // does nothing when the mode is already Reward.
        tabMode = Menu_QuestScript.InfoTabMode.None;

        // 新着
        newObject.SetActive(info.IsNew);

        // 難易度
        difficultSprite.spriteName = string.Format("Menu_Questlevel_{0}", info.Difficult);

        // クエスト名
        questName.text = info.QuestName;

        // スタミナ消費値と戦闘数
        if (info.MitStamina)
        {
            // NGUI reads the leading color tag, so the stamina cost is drawn in green when
            // MitStamina is set and in the label's own color otherwise.
            staminaNum.text = string.Format("[00FF00]{0}", info.Stamina);
        }
        else
        {
            staminaNum.text = string.Format("{0}", info.Stamina);
        }
        battleNum.text = string.Format("{0}", info.BattleNum);
        // Built from a Japanese label plus the count, for example "クリア回数: 12".
        clearNum.text = string.Format("クリア回数: {0}",info.ClearNum);

        // 属性
        int settingNum = 0;
        // Exactly six element slots are read, so both info.Element and elementObject need at least
        // six entries. Only elements with a value above zero are shown, packed left to right with
        // no gaps.
        for (int i = 0; i < 6; ++i)
        {
            if (info.Element[i] > 0)
            {
                elementObject[i].SetActive(true);
                // settingNum counts the icons shown so far. For Element [0,2,0,1,0,0], slot 1 sits
                // at the base x and slot 3 at base x plus one interval.
                elementObject[i].transform.localPosition = new Vector3(
                    Menu_QuestScript.QuestInfoElementBasePosition.x + (Menu_QuestScript.QuestInfo_ItemInterval * settingNum),
                    Menu_QuestScript.QuestInfoElementBasePosition.y,
                    Menu_QuestScript.QuestInfoElementBasePosition.z
                );
                ++settingNum;
            }
            else
            {
                elementObject[i].SetActive(false);
            }
        }

        // ギル
        if (info.GilMin == info.GilMax)
        {
            // A fixed payout shows a single number, and a range shows "min～max", for example 100
            // and 300 give "100～300".
            gilNum.setString(string.Format("{0}", info.GilMin));
        }
        else
        {
            gilNum.setString(string.Format("{0}～{1}", info.GilMin, info.GilMax));
        }

        // オープニングテキスト・エンディングテキスト
        string text = string.Empty;
        // The opening text comes first. When an ending exists, a dashed separator with blank lines
        // on both sides goes before it, so a quest with only an ending starts with the separator.
        if (string.IsNullOrEmpty(info.QuestOP) == false)
        {
            text += info.QuestOP;
        }
        if (string.IsNullOrEmpty(info.QuestED) == false)
        {
            text += "\n\n---------------------------------------------------\n\n";
            text += info.QuestED;
        }
        oeText.text = text;
        // Scrolls back to the start so that text from an earlier quest does not leave the panel
        // scrolled part way.
        oeTextDP.ResetPosition();
        oeTextDP.repositionClipping = true;

        // クエスト報酬
        int itemIndex = 0;
        bool is_clear_bonus = false;
        // With no rewards the board is hidden, is_clear_bonus stays false and the bonus mark is
        // hidden as well.
        if (info.QuestReward.Count > 0)
        {
            clearRewardBoardObject.SetActive(true);

            foreach (Menu_QuestScript.QuestRewardInfo reward in info.QuestReward)
            {
                // Each reward gets its own clone of the template, named by its index, for example
                // "RewardItem0", "RewardItem1".
                GameObject itemObject = UnityEngine.Object.Instantiate(itemTemplate) as GameObject;
                itemObject.SetActive(true);
                itemObject.transform.parent = this.clearRewardObject.transform;
                itemObject.name = "RewardItem" + itemIndex;

                // 座標
                Vector3 basePos = Menu_QuestScript.QuestRewardBasePosition;
                // Cells fill rows of QuestRewardItemSetSideNum. With 4 per row, index 5 gives
                // column 1 and row 1, so it is offset by one width and one height interval from
                // the base position.
                int x = itemIndex % Menu_QuestScript.QuestRewardItemSetSideNum;
                int y = itemIndex / Menu_QuestScript.QuestRewardItemSetSideNum;
                itemObject.transform.localPosition = new Vector3(
                    basePos.x + Menu_QuestScript.QuestRewardItemIntervalWidth * x,
                    basePos.y + Menu_QuestScript.QuestRewardItemIntervalHeight * y,
                    basePos.z
                );
                // Reapplies the template's scale, because setting the parent can change the
                // clone's local scale.
                itemObject.transform.localScale = itemTemplate.transform.localScale;

                // 獲得済みか
                bool isAlreadyGetted = false;

                // アイテム情報
                if (reward.Type == Define.eItemType.plate)
                {
                    // Unit plates show a job icon from the character atlas in place of the item
                    // icon. The sprite name pads the group id to three digits, for example 7 gives
                    // "Menu_Job_007_0".
                    m_unit_character characterData = MasterData.UnitCharacterData[reward.Id];
    
                    itemObject.transform.Find("Job").gameObject.SetActive(true);
                    itemObject.transform.Find("Job").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
                    itemObject.transform.Find("Job").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", characterData.Gid);

                    itemObject.transform.Find("Item").gameObject.SetActive(false);

                    itemObject.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)Define.eItemType.plate, reward.Id);

                    itemObject.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(characterData.Name);

                    // Status text, in order of priority: already obtained when a positive limit
                    // equals the count obtained or a first-clear reward was already received, then
                    // first clear only, then a per-unit limit, and otherwise nothing. Limit 3 with
                    // GetNum 3 counts as obtained, and Limit 3 with GetNum 1 shows the limit.
                    if ((reward.Limit > 0 && reward.Limit == reward.GetNum) ||
                        (reward.IsFirstClearReward == true && reward.IsAlreadyGetted == true))
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = "獲得済み";
                        // Branches that show a status hide the "dmy" child, while the branch with
                        // no status hides "dmy2" instead.
                        itemObject.transform.Find("dmy").gameObject.SetActive(false);
                        isAlreadyGetted = true;
                    }
                    else if (reward.IsFirstClearReward == true)
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = "初回のみ";
                        itemObject.transform.Find("dmy").gameObject.SetActive(false);
                    }
                    else if (reward.Limit > 0)
                    {
                        // Plates count the limit with the counter "体", for example "3体まで".
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = string.Format("{0}体まで", reward.Limit);
                        itemObject.transform.Find("dmy").gameObject.SetActive(false);
                    }
                    else
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
                        itemObject.transform.Find("dmy2").gameObject.SetActive(false);
                    }
                }
                else if (reward.Type == Define.eItemType.weapon || reward.Type == Define.eItemType.ability || reward.Type == Define.eItemType.material)
                {
                    // Weapons, abilities and materials share the cell layout; only the master
                    // table used for the name and the icon lookup differ by type.
                    string spr = string.Empty;
                    string name = string.Empty;
                    int rare = 0;

                    if (reward.Type == Define.eItemType.weapon)
                    {
                        m_unit_weapon weaponData = MasterData.UnitWeaponData[reward.Id];
                        spr = MenuCommon.GetIconSprName((int)Define.eItemType.weapon, reward.Id);
                        name = weaponData.Name;
                        rare = (int)weaponData.Rare;
                    }
                    else if (reward.Type == Define.eItemType.ability)
                    {
                        m_unit_ability abilityData = MasterData.UnitAbilityData[reward.Id];
                        spr = MenuCommon.GetIconSprName((int)Define.eItemType.ability, reward.Id);
                        name = abilityData.Name;
                        rare = (int)abilityData.Rare;
                    }
                    else if (reward.Type == Define.eItemType.material)
                    {
                        m_unit_material materialData = MasterData.UnitMaterialData[reward.Id];
                        spr = MenuCommon.GetIconSprName((int)Define.eItemType.material, reward.Id);
                        name = materialData.Name;
                        rare = (int)materialData.Rare;
                    }

                    itemObject.transform.Find("Job").gameObject.SetActive(false);

                    itemObject.transform.Find("Item").gameObject.SetActive(true);
                    itemObject.transform.Find("Item").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                    itemObject.transform.Find("Item").GetComponent<UISprite>().spriteName = spr;

                    itemObject.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)reward.Type, reward.Id);

                    itemObject.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(name);

                    if ((reward.Limit > 0 && reward.Limit == reward.GetNum) ||
                        (reward.IsFirstClearReward == true && reward.IsAlreadyGetted == true))
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = "獲得済み";
                        itemObject.transform.Find("dmy").gameObject.SetActive(false);
                        isAlreadyGetted = true;
                    }
                    else if (reward.IsFirstClearReward == true)
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = "初回のみ";
                        itemObject.transform.Find("dmy").gameObject.SetActive(false);
                    }
                    else if (reward.Limit > 0)
                    {
                        // Weapons, abilities and materials count the limit with "個".
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = string.Format("{0}個まで", reward.Limit);
                        itemObject.transform.Find("dmy").gameObject.SetActive(false);
                    }
                    else
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
                        itemObject.transform.Find("dmy2").gameObject.SetActive(false);
                    }
                }
                else if (reward.Type == Define.eItemType.stock)
                {
                    itemObject.transform.Find("Job").gameObject.SetActive(false);

                    itemObject.transform.Find("Item").gameObject.SetActive(true);
                    itemObject.transform.Find("Item").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                    itemObject.transform.Find("Item").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName((int)Define.eItemType.stock, reward.Id);

                    itemObject.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)reward.Type, reward.Id);

                    // Stock rewards join the stock name and the quantity, for example a name
                    // followed by "5個".
                    itemObject.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(string.Format("{0}{1}個", MasterData.UnitStockData[reward.Id].Name, reward.Num));

                    if ((reward.Limit > 0 && reward.Limit == reward.GetNum) ||
                        (reward.IsFirstClearReward == true && reward.IsAlreadyGetted == true))
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = "獲得済み";
                        itemObject.transform.Find("dmy").gameObject.SetActive(false);
                        isAlreadyGetted = true;
                    }
                    else if (reward.IsFirstClearReward == true)
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = "初回のみ";
                        itemObject.transform.Find("dmy").gameObject.SetActive(false);
                    }
                    else if (reward.Limit > 0)
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = string.Format("{0}個まで", reward.Limit);
                        itemObject.transform.Find("dmy").gameObject.SetActive(false);
                    }
                    else
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
                        itemObject.transform.Find("dmy2").gameObject.SetActive(false);
                    }
                }
                else
                {
                    string spr = string.Empty;
                    string name = string.Empty;
                    int rare = 0;

                    // All remaining types take their icon from the shared lookup. The name is
                    // built only for gil, gem, the two slot extensions, eP and mogNut, and any
                    // other type keeps an empty name.
                    spr = MenuCommon.GetIconSprName((int)reward.Type, reward.Id);

                    if (reward.Type == Define.eItemType.gil)
                    {
                        name = string.Format("{0}ギル", reward.Num);
                    }
                    else if (reward.Type == Define.eItemType.gem)
                    {
                        name = string.Format("{0}ジェム", reward.Num);
                    }
                    else if (reward.Type == Define.eItemType.unitExtension)
                    {
                        name = string.Format("メモリア枠+{0}", reward.Num);
                    }
                    else if (reward.Type == Define.eItemType.itemExtension)
                    {
                        name = string.Format("アイテム枠+{0}", reward.Num);
                    }
                    else if (reward.Type == Define.eItemType.eP)
                    {
                        name = string.Format("eP+{0}", reward.Num);
                    }
                    else if (reward.Type == Define.eItemType.mogNut)
                    {
                        name = string.Format("クポの実{0}個", reward.Num);
                    }

                    itemObject.transform.Find("Job").gameObject.SetActive(false);

                    itemObject.transform.Find("Item").gameObject.SetActive(true);
                    // The item atlas is not assigned in this branch, so the sprite name has to
                    // resolve in whatever atlas the template's Item sprite already uses.
                    itemObject.transform.Find("Item").GetComponent<UISprite>().spriteName = spr;

                    itemObject.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)reward.Type, reward.Id);

                    itemObject.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(name);

                    if ((reward.Limit > 0 && reward.Limit == reward.GetNum) ||
                        (reward.IsFirstClearReward == true && reward.IsAlreadyGetted == true))
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = "獲得済み";
                        itemObject.transform.Find("dmy").gameObject.SetActive(false);
                        isAlreadyGetted = true;
                    }
                    else if (reward.IsFirstClearReward == true)
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = "初回のみ";
                        itemObject.transform.Find("dmy").gameObject.SetActive(false);
                    }
                    else if (reward.Limit > 0)
                    {
                        // These currency-like rewards count the limit with "回".
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = string.Format("{0}回まで", reward.Limit);
                        itemObject.transform.Find("dmy").gameObject.SetActive(false);
                    }
                    else
                    {
                        itemObject.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
                        itemObject.transform.Find("dmy2").gameObject.SetActive(false);
                    }
                }

                // f又がカスタムデータを持っていたらそちらを表示する
                if (string.IsNullOrEmpty(reward.Info) == false && isAlreadyGetted == false)
                {
                    // A reward's own Info text replaces the status text, except when the reward is
                    // already obtained, in which case the obtained label stays.
                    itemObject.transform.Find("Text").GetComponent<UILabel>().text = reward.Info;
                }

                // クリアボーナス
                foreach (Menu_QuestScript.QuestClearBonus clearbonus in clear_bonus)
                {
                    // Only the first bonus matching both type and id is used for each reward. A
                    // match also turns on the bonus mark for the whole board.
                    if (clearbonus.Type == reward.Type && clearbonus.Id == reward.Id)
                    {
                        is_clear_bonus = true;
                        itemObject.transform.Find("DropGauge").gameObject.SetActive(true);
                        // The gauge fill is the bonus ratio rounded to one decimal with midpoints
                        // away from zero: 1/3 gives 0.3 and 1/4 (0.25) gives 0.3. Dividing the
                        // decimals throws DivideByZeroException if Denominator is zero.
                        itemObject.transform.Find("DropGauge/DropGauge_1").GetComponent<UISprite>().fillAmount = Convert.ToSingle(Math.Round((decimal)(clearbonus.Numerator) / (decimal)(clearbonus.Denominator), 1, MidpointRounding.AwayFromZero));
                        break;
                    }
                }

                // Advanced after every cell, including cells of unhandled types, so the grid never
                // leaves a gap.
                ++itemIndex;
            }

            // 座標をリセット
            clearRewardDP.ResetPosition();
            // Returns the reward grid to its start scroll position once every cell exists.
            clearRewardDP.repositionClipping = true;
        }
        else
        {
            clearRewardBoardObject.SetActive(false);
        }

        // クリアボーナスが１つでもあったらボーナスマークを表示する
        clearRewardBonusObject.SetActive(is_clear_bonus);

        // モンスタードロップ
        itemIndex = 0;
        // Drops start again at grid index 0 under their own board. With no drops the board is
        // hidden.
        if (info.QuestDrop.Count > 0)
        {
            monsterDropBoardObject.SetActive(true);

            // Drops show no limits or status text. A drop not yet obtained is drawn as an unknown
            // placeholder named "?????", and only drops already obtained reveal their real icon
            // and name.
            foreach (Menu_QuestScript.QuestRewardInfo drop in info.QuestDrop)
            {
                GameObject itemObject = UnityEngine.Object.Instantiate(itemTemplate) as GameObject;
                itemObject.SetActive(true);
                itemObject.transform.parent = this.monsterDropObject.transform;
                itemObject.name = "DropItem" + itemIndex;

                // 座標
                Vector3 basePos = Menu_QuestScript.QuestDropBasePosition;
                int x = itemIndex % Menu_QuestScript.QuestRewardItemSetSideNum;
                int y = itemIndex / Menu_QuestScript.QuestRewardItemSetSideNum;
                itemObject.transform.localPosition = new Vector3(
                    basePos.x + Menu_QuestScript.QuestRewardItemIntervalWidth * x,
                    basePos.y + Menu_QuestScript.QuestRewardItemIntervalHeight * y,
                    basePos.z
                );
                itemObject.transform.localScale = itemTemplate.transform.localScale;

                // アイテム情報
                if (drop.Type == Define.eItemType.plate)
                {
                    m_unit_character characterData = MasterData.UnitCharacterData[drop.Id];

                    // The rarity frame further down is set in both cases, so the rarity of an
                    // unknown plate is still visible.
                    if (drop.IsAlreadyGetted == true)
                    {
                        itemObject.transform.Find("Job").gameObject.SetActive(true);
                        itemObject.transform.Find("Item").gameObject.SetActive(false);
                        itemObject.transform.Find("Job").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
                        itemObject.transform.Find("Job").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", characterData.Gid);
                        itemObject.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(characterData.Name);
                    }
                    else
                    {
                        itemObject.transform.Find("Job").gameObject.SetActive(false);
                        itemObject.transform.Find("Item").gameObject.SetActive(true);
                        // The placeholder uses the template's existing atlas, because the atlas is
                        // only reassigned for revealed icons.
                        itemObject.transform.Find("Item").GetComponent<UISprite>().spriteName = "Slot_Unknown_Item_00";
                        itemObject.transform.Find("Name").GetComponent<AutoScaleLabel>().setString("?????");
                    }

                    itemObject.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)Define.eItemType.plate, drop.Id);

                    // Drop cells always take the branch with no status, clearing the text and
                    // hiding "dmy2".
                    itemObject.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
                    itemObject.transform.Find("dmy2").gameObject.SetActive(false);
                }
                else if (drop.Type == Define.eItemType.weapon || drop.Type == Define.eItemType.ability || drop.Type == Define.eItemType.material)
                {
                    string spr = string.Empty;
                    string name = string.Empty;
                    int rare = 0;

                    if (drop.Type == Define.eItemType.weapon)
                    {
                        m_unit_weapon weaponData = MasterData.UnitWeaponData[drop.Id];

                        if (drop.IsAlreadyGetted == true)
                        {
                            spr = MenuCommon.GetIconSprName((int)Define.eItemType.weapon, drop.Id);
                            name = weaponData.Name;
                        }
                        else
                        {
                            // The placeholder family comes from the id's thousands part, for
                            // example id 2005 gives "Slot_Unknown_Arms_02".
                            spr = string.Format("Slot_Unknown_Arms_{0:D2}", drop.Id / 1000);
                            name = "?????";
                        }

                        rare = (int)weaponData.Rare;
                    }
                    else if (drop.Type == Define.eItemType.ability)
                    {
                        m_unit_ability abilityData = MasterData.UnitAbilityData[drop.Id];

                        if (drop.IsAlreadyGetted == true)
                        {
                            spr = MenuCommon.GetIconSprName((int)Define.eItemType.ability, drop.Id);
                            name = abilityData.Name;
                        }
                        else
                        {
                            // The thousands part of the id picks the placeholder: 0 magic, 1
                            // beast, 2 assist, and any other value, including negatives, protect.
                            int kind = drop.Id / 1000;
                            if (kind == 0)
                            {
                                spr = "Slot_Unknown_Magic_00";
                            }
                            else if (kind == 1)
                            {
                                spr = "Slot_Unknown_Beast_00";
                            }
                            else if (kind == 2)
                            {
                                spr = "Slot_Unknown_Assist_00";
                            }
                            else
                            {
                                spr = "Slot_Unknown_Protect_00";
                            }

                            name = "?????";
                        }

                        rare = (int)abilityData.Rare;
                    }
                    else if (drop.Type == Define.eItemType.material)
                    {
                        m_unit_material materialData = MasterData.UnitMaterialData[drop.Id];

                        if (drop.IsAlreadyGetted == true)
                        {
                            spr = MenuCommon.GetIconSprName((int)Define.eItemType.material, drop.Id);
                            name = materialData.Name;
                        }
                        else
                        {
                            spr = string.Format("Slot_Unknown_Item_{0:D2}", drop.Id / 1000);
                            name = "?????";
                        }

                        rare = (int)materialData.Rare;
                    }

                    itemObject.transform.Find("Job").gameObject.SetActive(false);

                    itemObject.transform.Find("Item").gameObject.SetActive(true);
                    // Only revealed icons switch to the item atlas, so the placeholder sprites
                    // need to exist in the template's atlas.
                    if (drop.IsAlreadyGetted == true)
                    {
                        itemObject.transform.Find("Item").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                    }
                    itemObject.transform.Find("Item").GetComponent<UISprite>().spriteName = spr;

                    itemObject.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)drop.Type, drop.Id);

                    itemObject.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(name);

                    itemObject.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
                    itemObject.transform.Find("dmy2").gameObject.SetActive(false);
                }
                else if (drop.Type == Define.eItemType.stock)
                {
                    itemObject.transform.Find("Job").gameObject.SetActive(false);

                    itemObject.transform.Find("Item").gameObject.SetActive(true);
                    // Revealed stock drops show the stock name with the quantity, for example a
                    // name followed by "5個". Unknown ones use the generic item placeholder.
                    if (drop.IsAlreadyGetted == true)
                    {
                        itemObject.transform.Find("Item").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                        itemObject.transform.Find("Item").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName((int)Define.eItemType.stock, drop.Id);
                        itemObject.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(string.Format("{0}{1}個", MasterData.UnitStockData[drop.Id].Name, drop.Num));
                    }
                    else
                    {
                        itemObject.transform.Find("Item").GetComponent<UISprite>().spriteName = "Slot_Unknown_Item_00";
                        itemObject.transform.Find("Name").GetComponent<AutoScaleLabel>().setString("?????");
                    }

                    itemObject.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)drop.Type, drop.Id);

                    itemObject.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
                    itemObject.transform.Find("dmy2").gameObject.SetActive(false);
                }

                ++itemIndex;
            }

            // 座標をリセット
            monsterDropDP.ResetPosition();
            monsterDropDP.repositionClipping = true;
        }
        else
        {
            monsterDropBoardObject.SetActive(false);
        }

        // ミッション
        if (info.QuestMission.Count > 0)
        {
            // The mission tab and its collider are turned on only when missions exist; otherwise
            // both are turned off and the mission list is not refreshed.
            missionEnableManager.setEnabled(true);
            missionCollider.enabled = true;
            
            missionManager.setItems(info.QuestMission, true);
        }
        else
        {
            missionEnableManager.setEnabled(false);
            missionCollider.enabled = false;
        }
        // Always ends on the reward tab, which works because tabMode was reset to None at the
        // start.
        pushRewardTab();
    }

    /// <summary>
    /// Pushes the reward tab.
    /// </summary>
    private void pushRewardTab()
    {
        // Switching is skipped when this tab is already current. Otherwise the reward button and
        // panel become active and the other two pairs are hidden.
        if (tabMode != Menu_QuestScript.InfoTabMode.Reward)
        {
            tabMode = Menu_QuestScript.InfoTabMode.Reward;

            tab_Reward.SetActive(true);
            tab_Story.SetActive(false);
            tab_Mission.SetActive(false);

            rewardInfo.SetActive(true);
            storyWindow.SetActive(false);
            missionList.SetActive(false);
        }
    }

    /// <summary>
    /// Pushes the story tab.
    /// </summary>
    private void pushStoryTab()
    {
        // Same guarded switch as pushRewardTab, showing the story button and the opening and
        // ending text panel.
        if (tabMode != Menu_QuestScript.InfoTabMode.Story)
        {
            tabMode = Menu_QuestScript.InfoTabMode.Story;

            tab_Reward.SetActive(false);
            tab_Story.SetActive(true);
            tab_Mission.SetActive(false);

            rewardInfo.SetActive(false);
            storyWindow.SetActive(true);
            missionList.SetActive(false);
        }
    }

    /// <summary>
    /// Pushes the mission tab.
    /// </summary>
    private void pushMissionTab()
    {
        // Same guarded switch again, showing the mission button and mission list. The mission
        // button's collider may already be disabled when the quest has no missions.
        if (tabMode != Menu_QuestScript.InfoTabMode.Mission)
        {
            tabMode = Menu_QuestScript.InfoTabMode.Mission;

            tab_Reward.SetActive(false);
            tab_Story.SetActive(false);
            tab_Mission.SetActive(true);

            rewardInfo.SetActive(false);
            storyWindow.SetActive(false);
            missionList.SetActive(true);
        }
    }
}
