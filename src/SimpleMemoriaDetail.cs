/*
 * Fills a detail window from one character record and then centres and shows it. The window covers
 * the icon, grade, over-fusion pips, name, default weapon, job and premium skills, three magic
 * grade icons, stats and an optional leader skill. The master-data overload builds a level-1
 * record from base stats and passes it to the first. That record gets a premium skill only when
 * Kind is 3.
 */
using UnityEngine;

// シンプルメモリア確認可能にした葉合成において、ウィンドウの余白を埋める目的かつ
// ステータスの確認が目的になるため、画像をがっつり入れちゃう
public class SimpleMemoriaDetail : MonoBehaviour
{

	public GameObject baseWindow;
	public UISprite icon;
	public UISprite rare;
	public UISprite grade;
	public UISprite[] overFusion;
	public UILabel name;
	public UISprite weaponIcon;
	public UILabel weaponName;
	public GameObject jobSkill;
	public UISprite jobSkillIcon;
	public UILabel jobSkillName;
	public GameObject premiumSkill;
	public UISprite premiumSkillIcon;
	public UILabel premiumSkillName;
	public UISprite whiteComp;
	public UISprite blackComp;
	public UISprite summonComp;
	public UILabel lv;
	public UILabel hp;
	public UILabel str;
	public UILabel inte;
	public UILabel agi;
	public UILabel luk;
	public GameObject leaderSkill;
	public UILabel leaderSkillName;
	public UILabel leaderSkillInfo;

	public float DefaultWindowHeight = 215.0f;
	public float LeaderWindowHeight = 338.0f;

	public Vector3 Skill1Position = new Vector3 (67, -21, -50);
	public Vector3 Skill2Position = new Vector3 (295, -21, -50);
		
	public void dispDetailData (u_character char_data)
	{
		m_unit_character unitChara = char_data.getUnitData ();

		icon.atlas = AssetLoader.GetCharaAtlas ();
		// Gid is zero-padded to three digits, so Gid 12 gives Menu_Job_012_0.
		icon.spriteName = string.Format ("Menu_Job_{0:D3}_0", char_data.getGid ());
		string gradeString = MenuCommon.getGradeIconName (char_data);
		// A null or empty grade name hides the grade sprite.
		if (!string.IsNullOrEmpty (gradeString)) {
			grade.spriteName = gradeString;
			grade.gameObject.SetActive (true);
		} else {
			grade.gameObject.SetActive (false);
		}
		int overFusionIndex;
		UISprite overFusionObj;
		// Pips up to OverFusionLimit are shown and the rest are hidden. The first OverFusionNum
		// shown pips get the _1 sprite and the rest the _0 sprite. With four sprites, limit 3 and
		// num 1, pip 0 is _1, pips 1 and 2 are _0, and pip 3 is hidden.
		for (overFusionIndex = 0; overFusionIndex < overFusion.Length; overFusionIndex++) {
			overFusionObj = overFusion [overFusionIndex];
			if (unitChara.OverFusionLimit > overFusionIndex) {
				overFusionObj.gameObject.SetActive (true);
				if (char_data.OverFusionNum > overFusionIndex) {
					overFusionObj.spriteName = "Menu_OverFusionLv_1";
				} else {
					overFusionObj.spriteName = "Menu_OverFusionLv_0";
				}
			} else {
				overFusionObj.gameObject.SetActive (false);
			}
		}
		
		name.text = unitChara.Name;
		// Without a slot entry the weapon parts are hidden. With one, DefWeapon must be a key of
		// UnitWeaponData or the indexer throws.
		if (MasterData.UnitCharacterSlotData.ContainsKey (unitChara.Cid)) {
			weaponIcon.gameObject.SetActive (true);
			weaponName.gameObject.SetActive (true);
	
			m_unit_character_slot charSlot = MasterData.UnitCharacterSlotData [unitChara.Cid];
			m_unit_weapon weapon = MasterData.UnitWeaponData [charSlot.DefWeapon];
			// Kind is padded to two digits, so Kind 5 gives Menu_ArmsIcon_05.
			weaponIcon.spriteName = string.Format ("Menu_ArmsIcon_{0:00}", weapon.Kind);
			weaponName.text = weapon.Name;
		} else {
			weaponIcon.gameObject.SetActive (false);
			weaponName.gameObject.SetActive (false);
		}
		bool jobAbility = false;
		// The record's own SkillID is tried before the master character's. jobAbility records
		// whether either one showed a job skill.
		if (MasterData.UnitJobSkillData.ContainsKey (char_data.SkillID)) {
			jobAbility = true;
			m_unit_job_skill jobSkill = MasterData.UnitJobSkillData [char_data.SkillID];
			this.jobSkill.SetActive (true);
			jobSkillName.text = jobSkill.Name;
		} else if (MasterData.UnitJobSkillData.ContainsKey (unitChara.SkillID)) {
			jobAbility = true;
			m_unit_job_skill jobSkill = MasterData.UnitJobSkillData [unitChara.SkillID];
			this.jobSkill.SetActive (true);
			jobSkillName.text = jobSkill.Name;
		} else {
			this.jobSkill.SetActive (false);
		}
		m_unit_premium_skill premiumSkill = char_data.getPremiumSkillData ();
		if (premiumSkill != null) {
			int mementoId = premiumSkill.getMemento ();
			this.premiumSkill.SetActive (true);
			// The premium skill moves to the second position when a job skill takes the first.
			if (jobAbility) {
				this.premiumSkill.transform.localPosition = Skill2Position;
			} else {
				this.premiumSkill.transform.localPosition = Skill1Position;
			}
			// With a memento id of -1 the icon keeps whatever sprite an earlier display set.
			if (mementoId != -1) {
				premiumSkillIcon.spriteName = string.Format ("Menu_MeIcon_{0}", mementoId);
			}
			premiumSkillName.text = premiumSkill.Name;
		} else {
			this.premiumSkill.SetActive (false);
		}
		// Grade 0 hides the icon, and grade n uses index n-1, so GradeRecovery 2 gives
		// Menu_CharaMagicLevel_1. The black and summon icons below work the same way.
		if (unitChara.GradeRecovery > 0) {
			whiteComp.gameObject.SetActive (true);
			whiteComp.spriteName = string.Format ("Menu_CharaMagicLevel_{0}", unitChara.GradeRecovery - 1);
		} else {
			whiteComp.gameObject.SetActive (false);
		}
		if (unitChara.GradeAttack > 0) {
			blackComp.gameObject.SetActive (true);
			blackComp.spriteName = string.Format ("Menu_CharaMagicLevel_{0}", unitChara.GradeAttack - 1);
		} else {
			blackComp.gameObject.SetActive (false);
		}
		if (unitChara.GradeSummon > 0) {
			summonComp.gameObject.SetActive (true);
			summonComp.spriteName = string.Format ("Menu_CharaMagicLevel_{0}", unitChara.GradeSummon - 1);
		} else {
			summonComp.gameObject.SetActive (false);
		}
		lv.text = char_data.Lv.ToString ();
		hp.text = char_data.Hp.ToString ();
		str.text = char_data.Str.ToString ();
		inte.text = char_data.Int.ToString ();
		agi.text = char_data.Agi.ToString ();
		luk.text = char_data.Luk.ToString ();
		m_unit_leader_skill unitLeaderSkill = char_data.getUnitLeaderSkill ();
		// The background height is set through localScale y: LeaderWindowHeight with a leader
		// skill and DefaultWindowHeight without one.
		if (unitLeaderSkill != null) {
			baseWindow.transform.localScale = new Vector3 (baseWindow.transform.localScale.x, LeaderWindowHeight, baseWindow.transform.localScale.z);
			leaderSkill.SetActive (true);
			leaderSkillName.text = unitLeaderSkill.Name;
			leaderSkillInfo.text = unitLeaderSkill.getInfoText (false);
		} else {
			baseWindow.transform.localScale = new Vector3 (baseWindow.transform.localScale.x, DefaultWindowHeight, baseWindow.transform.localScale.z);	
			leaderSkill.SetActive (false);
		}
		// The window is centred before it is shown, and close hides it again.
		this.gameObject.transform.localPosition = Vector3.zero;
		this.gameObject.SetActive (true);
	}

	public void dispDetailData (m_unit_character unit_data)
	{
		// The record is a level-1, zero-experience copy of the master base stats, with Id -1 and
		// the current user's id.
		u_character chara = new u_character ();
		chara.Id = "-1";
		chara.Uid = MenuCommon.UserCore.NativeUserID;
		chara.Cid = unit_data.Cid;
		chara.Rare = unit_data.Rare;
		chara.Exp = 0;
		chara.Lv = 1;
		chara.Hp = unit_data.Hp;
		chara.Str = unit_data.Str;
		chara.Agi = unit_data.Agi;
		chara.Int = unit_data.Int;
		chara.Luk = unit_data.Luk;
		
		// For Kind 3, the first premium skill met in the table's Values order with this Cid and
		// SkillId 0 is used. If none matches, PremiumSkillID stays unset.
		if (unit_data.Kind == 3) {
			foreach (m_unit_premium_skill item in MasterData.UnitPremiumSkill.Values) {
				if (unit_data.Cid == item.Cid && item.SkillId == 0) {
					chara.PremiumSkillID = item.Id;
					break;
				}
			}
		}

		dispDetailData (chara);
	}

	public void close(){
		SoundDrv.PlaySe("se1001");
		// Only deactivates the window. The next dispDetailData call refills every field before it
		// shows the window again.
		this.gameObject.SetActive (false);
	}
}
