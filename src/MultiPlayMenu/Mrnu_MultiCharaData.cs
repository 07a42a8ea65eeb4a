/*
 * Fills one character slot of the multiplayer menu from a MenuCommon.MemoriaSet: the character
 * sprite, skill name, level, premium skill icon, grade icon and over-fusion pips. A null set hides
 * the whole slot instead.
 */
using UnityEngine;

namespace MultiPlayMenu
{
    public class Mrnu_MultiCharaData : MonoBehaviour
    {
        public UISprite usCharacter;
        public GameObject goSkillIcon;
        public UILabel ulSkillName;
        public UILabel ulLvNum;
        public UISprite usPremiumSkillIcon;
        public UISprite usGradeIcon;
        public UISprite[] usOverFusionIconArray;

        /// <summary>
        /// Used for the level label when the level is at its limit; colorLvNormal, plain white, is
        /// used otherwise.
        /// </summary>
        private Color colorLvMax = new Color(1.0f, 0.76470588235294f, 0.14901960784314f, 1.0f);
        private Color colorLvNormal = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        public void setData(MenuCommon.MemoriaSet mset)
        {
            //no data
            if (mset == null)
            {
                gameObject.SetActive(false);
                return;
            }

            //Chara
            m_unit_character charaData = m_unit_character.getCharacterData(mset.Memoria.Cid);
            usCharacter.atlas = AssetLoader.GetCharaAtlas();
            // Gid is zero-padded to three digits, so a Gid of 7 gives Menu_Job_007_0.
            usCharacter.spriteName = string.Format("Menu_Job_{0:D3}_0", charaData.Gid);

            //Skill
            if (mset.Memoria.SkillID == 0)
            {
                // A SkillID of 0 means no skill, so the icon is hidden and the skill name text is
                // left unchanged.
                goSkillIcon.SetActive(false);
            }
            else
            {
                bool isPendulumOut;
                m_unit_job_skill unitJobSkillData = mset.Memoria.getUnitJobSkill(mset.Item, out isPendulumOut);

                // スキル有効
                goSkillIcon.SetActive(true);
                // スキル名
                ulSkillName.text = unitJobSkillData.Name;
            }

            //Lv
            if (mset.Memoria.isLimitLv())
            {
                //Lv(Max)
                ulLvNum.text = "MAX";
                ulLvNum.color = colorLvMax;
            }
            else
            {
                //Lv
                ulLvNum.text = mset.Memoria.Lv.ToString();
                ulLvNum.color = colorLvNormal;
            }

            // PremiumSkill
            if (mset.Memoria.PremiumSkillID != 0)
            {
                usPremiumSkillIcon.gameObject.SetActive(true);
                // Only a nonzero PremiumSkillID shows the icon, whose sprite is named from the
                // memento value of the premium skill data.
                usPremiumSkillIcon.spriteName = string.Format("Menu_MeIcon_{0}", mset.Memoria.getPremiumSkillData().getMemento());
            }
            else
            {
                usPremiumSkillIcon.gameObject.SetActive(false);
            }

            // Grade
            usGradeIcon.spriteName = MenuCommon.getGradeIconName(mset.Memoria);

            // OverFusion
            for (int index = 0; index < 5; index++)
            {
                // There are five slots: a slot is shown only below OverFusionLimit and lit only
                // below OverFusionNum. For example, a limit of 3 and a count of 1 light slot 0,
                // show slots 1 and 2 unlit, and hide slots 3 and 4, so usOverFusionIconArray needs
                // at least five entries.
                if (mset.Memoria.getUnitData().OverFusionLimit > index)
                {
                    usOverFusionIconArray[index].gameObject.SetActive(true);

                    if (mset.Memoria.OverFusionNum > index)
                    {
                        usOverFusionIconArray[index].spriteName = "Menu_OverFusionLv_1";
                    }
                    else
                    {
                        usOverFusionIconArray[index].spriteName = "Menu_OverFusionLv_0";
                    }
                }
                else
                {
                    usOverFusionIconArray[index].gameObject.SetActive(false);
                }
            }
            return;
        }
    }
}
