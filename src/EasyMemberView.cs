/*
 * Fills one party-member card from a MenuCommon.MemoriaSet and then lets the caller flip it
 * between its two pages. Initialize writes every widget, either from the set's character, items
 * and gysahl counts or, for a null set, into a blank state, and it always ends on page1. It caches
 * the character's leader skill in leaderSkillData, which selectLeader, setDispLeaderText and
 * changeLeaderIcon read later, so Initialize has to run before them. isDispLeaderSkill is true
 * while page2 is shown, and LeaderCursor's rotation follows it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EasyMemberView : MonoBehaviour
{
    public UISprite MemoriaIcon;
    public UISprite MemoriaIconBlank;
    public UILabel MemoriaName;
    public UISprite MemoriaGrade;
    public UILabel MemoriaLv;
    public UILabel MemoriaHP;
    public UISprite JobSkillIcon;
    public UILabel JobSkillName;
    public List<UISprite> OverFusionIcon;
    public UISprite PremiumSkillIcon;
    public GameObject LeaderSet;
    public GameObject LeaderIcon;
    public GameObject LeaderCursor;
    public GameObject NonLeaderIcon;
    public List<ItemIcon> Slot;

    public GameObject page1;
    public GameObject page2;
    public ParticleSystem leaderParticle;
    public GameObject leaderEffect;
    public UILabel LeaderSkillText;
    /// <summary>
    /// True while page2 is showing; each Initialize call resets it to false and shows page1.
    /// </summary>
    private bool isDispLeaderSkill = false;
    /// <summary>
    /// Cached by Initialize from the character. While it is null, selectLeader does nothing,
    /// setDispLeaderText keeps page1 up and the cursor stays hidden.
    /// </summary>
    private m_unit_leader_skill leaderSkillData = null;

    /// <summary>
    /// Five gysahl counters, matched by index to Define.gysahlIid and to the counts from
    /// ChocoboCommon.getGysahlNum; null entries are skipped.
    /// </summary>
    public GysahlIcon[] Gysahl = new GysahlIcon[5];


    public void Initialize(MenuCommon.MemoriaSet data, bool is_leader, bool disp_leader_set = true, bool disp_gysahl_state = false)
    {
        isDispLeaderSkill = false;
        if (data != null)
        {
            m_unit_character memoria = data.Memoria.getUnitData();
            MemoriaIcon.atlas = AssetLoader.GetCharaAtlas();
            MemoriaIcon.spriteName = MenuCommon.GetIconSprName((int)AtlasManager.MenuBgAtlasType.CharaAtlas, memoria.Id);
            MemoriaIcon.gameObject.SetActive(true);
            MemoriaIconBlank.gameObject.SetActive(false);
            MemoriaName.text = data.Memoria.getName();
            MemoriaName.gameObject.SetActive(true);
            MemoriaGrade.spriteName = MenuCommon.getGradeIconName(data.Memoria);
            MemoriaGrade.gameObject.SetActive(true);
            // At the level cap the label shows MenuCommon.LvMaxString instead of a number; a level
            // 35 memoria below its cap shows "35".
            MemoriaLv.text = (!data.Memoria.isLimitLv()) ? data.Memoria.Lv.ToString() : MenuCommon.LvMaxString;
            int hp, atk;
            // atk is computed alongside hp, but only hp is shown on this card.
            data.calcPartyStatus(out hp, out atk);
            MemoriaHP.text = hp.ToString();

            bool is_job_skill_on;
            // The job skill is looked up against the set's items; is_job_skill_on is filled but
            // not read here.
            m_unit_job_skill job_skill = data.Memoria.getUnitJobSkill(data.Item, out is_job_skill_on);
            if (job_skill != null)
            {
                JobSkillIcon.gameObject.SetActive(true);
                JobSkillName.text = job_skill.Name;
                JobSkillName.gameObject.SetActive(true);
            }
            else
            {
                JobSkillIcon.gameObject.SetActive(false);
                JobSkillName.gameObject.SetActive(false);
            }

            // Five pips: those at or past the character's OverFusionLimit are hidden, and the rest
            // read ON up to OverFusionNum. With limit 3 and count 1 the row is ON, OFF, OFF, then
            // two hidden.
            for (int i = 0; i < 5; ++i)
            {
                if (i < memoria.OverFusionLimit)
                {
                    OverFusionIcon[i].gameObject.SetActive(true);
                    if (i < data.Memoria.OverFusionNum)
                    {
                        OverFusionIcon[i].spriteName = MenuCommon.OverFusion_ON;
                    }
                    else
                    {
                        OverFusionIcon[i].spriteName = MenuCommon.OverFusion_OFF;
                    }
                }
                else
                {
                    OverFusionIcon[i].gameObject.SetActive(false);
                }
            }

            m_unit_premium_skill premium_skill = data.Memoria.getPremiumSkillData();
            if (premium_skill != null)
            {
                PremiumSkillIcon.gameObject.SetActive(true);
                PremiumSkillIcon.spriteName = premium_skill.getMementoIconName();
            }
            else
            {
                PremiumSkillIcon.gameObject.SetActive(false);
            }
            LeaderSet.SetActive(disp_leader_set);
            // Puts the cursor back at the unflipped angle to match page1, which this method shows
            // at the end.
            LeaderCursor.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            // Kept in the field so the page methods below can tell whether there is a leader skill
            // to show.
            leaderSkillData = memoria.getUnitLeaderSkill();
            if(leaderSkillData != null)
            {
                // disp_gysahl_state is passed through to getInfoText; this is its only use.
                LeaderSkillText.text = leaderSkillData.getInfoText(disp_gysahl_state);
                LeaderCursor.SetActive(true);
            }
            else
            {
                LeaderSkillText.text = string.Empty;
                LeaderCursor.SetActive(false);
            }
            LeaderIcon.gameObject.SetActive(is_leader);
            NonLeaderIcon.gameObject.SetActive(!is_leader);
            leaderParticle.gameObject.SetActive(is_leader);
            // The particle effect is started only for the leader.
            if (is_leader) { leaderParticle.Play(); }
            leaderEffect.SetActive(is_leader);

            // Each of the five slots gets the first non-null item whose EquipSlot equals its
            // index, or null when none matches, which clears that icon; null Slot entries are
            // skipped.
            for (int i = 0; i < 5; ++i)
            {
                if (Slot[i] != null)
                {
                    u_item item = null;
                    foreach (u_item it in data.Item)
                    {
                        if (it != null && it.EquipSlot == i)
                        {
                            item = it;
                            break;
                        }
                    }
                    Slot[i].setIcon(item);
                }
            }

            // The counts are fetched without reference to data, so they do not depend on which
            // member this card shows.
            int[] gysahl = ChocoboCommon.getGysahlNum();
            for (int i = 0; i < 5; ++i)
            {
                if (Gysahl[i] != null)
                {
                    Gysahl[i].iconSpr.atlas = AssetLoader.GetItemAtlas();
                    Gysahl[i].iconSpr.spriteName = MenuCommon.GetIconSprName((int)AtlasManager.MenuBgAtlasType.ItemAtlas, Define.gysahlIid[i]);
                    Gysahl[i].numLabel.text = gysahl[i].ToString();
                }
            }
        }
        else
        {
            // Empty member: every widget is hidden or blanked, and level and HP show
            // MenuCommon.NoDispString instead of a number.
            MemoriaIcon.gameObject.SetActive(false);
            MemoriaIconBlank.gameObject.SetActive(true);
            MemoriaName.gameObject.SetActive(false);
            MemoriaGrade.gameObject.SetActive(false);
            MemoriaLv.text = MenuCommon.NoDispString;
            MemoriaHP.text = MenuCommon.NoDispString;
            JobSkillIcon.gameObject.SetActive(false);
            JobSkillName.gameObject.SetActive(false);
            for (int i = 0; i < 5; ++i)
            {
                OverFusionIcon[i].gameObject.SetActive(false);
            }
            PremiumSkillIcon.gameObject.SetActive(false);
            LeaderSet.SetActive(false);
            LeaderIcon.gameObject.SetActive(false);
            LeaderCursor.SetActive(false);
            NonLeaderIcon.gameObject.SetActive(false);
            LeaderSkillText.text = string.Empty;
            leaderParticle.gameObject.SetActive(false);
            leaderEffect.SetActive(false);

            for (int i = 0; i < 5; ++i)
            {
                if (Slot[i] != null)
                {
                    Slot[i].setIcon(null);
                }
            }

            for (int i = 0; i < 5; ++i)
            {
                if (Gysahl[i] != null)
                {
                    Gysahl[i].gameObject.SetActive(false);
                }
            }
        }

        // Both branches end here, so every Initialize leaves page1 showing, in step with
        // isDispLeaderSkill being false.
        page1.SetActive(true);
        page2.SetActive(false);
    }


    /// <summary>
    /// Flips between page1 and page2, turning LeaderCursor 180 degrees about Y while page2 is up;
    /// does nothing when there is no leader skill.
    /// </summary>
    public void selectLeader()
    {
        if(leaderSkillData != null)
        {
            if(isDispLeaderSkill)
            {
                page1.SetActive(true);
                page2.SetActive(false);
                LeaderCursor.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }
            else
            {
                page1.SetActive(false);
                page2.SetActive(true);
                LeaderCursor.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            }

            // Toggled after the pages change, so the branch above reads the state being left, not
            // the one being entered.
            isDispLeaderSkill = !isDispLeaderSkill;
        }
    }

    /// <summary>
    /// Sets the page directly instead of toggling; a request for page2 becomes page1 when there is
    /// no leader skill.
    /// </summary>
    public void setDispLeaderText(bool setting)
    {
        if(leaderSkillData == null) { setting = false; }
        isDispLeaderSkill = setting;
        
        page1.SetActive(!isDispLeaderSkill);
        page2.SetActive(isDispLeaderSkill);
        LeaderCursor.transform.localRotation = (!isDispLeaderSkill) ? Quaternion.Euler(0f, 0f, 0f) : Quaternion.Euler(0f, 180f, 0f);
    }

    /// <summary>
    /// Swaps the leader markers without refilling the card; the cursor appears only for a leader
    /// that has a leader skill.
    /// </summary>
    public void changeLeaderIcon(bool is_leader)
    {
        LeaderIcon.gameObject.SetActive(is_leader);
        LeaderCursor.SetActive(is_leader && leaderSkillData != null);
        NonLeaderIcon.gameObject.SetActive(!is_leader);
        leaderParticle.gameObject.SetActive(is_leader);
        if (is_leader) { leaderParticle.Play(); }
        leaderEffect.SetActive(is_leader);
    }
}
