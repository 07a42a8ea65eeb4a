/*
 * Fills and drives the status window for one memoria in the chocobo menu. Initialize copies its
 * grade, icons, job, leader and premium skill data into the bound widgets and builds the
 * premium-skill pages. It then waits for the character illustration to load before it reveals the
 * window. updateEquip goes through the equip slots and adds base, equipment, fusion and rate
 * bonuses into the shown stats. It also sets the slot counts that selectSlot later reads to choose
 * which item-box entries to highlight. The pushTab and pushCursor handlers share statusTabType and
 * premiumSkillPage as the current view, and every method reads dispData, so Initialize has to run
 * first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ChocoboMemoriaStatus : MonoBehaviour {
	public ChocoboUI chocoboUI;
	public GameObject window;
	public GameObject windowStatus;
	public GameObject windowLeaderSkill;
	public GameObject windowJobSkill;
	public GameObject windowPremiumSkill;

	public UISprite gradeIcon;
	public UILabel dispIdLabel;
	public UILabel nameLabel;
	public UISprite dotIcon;
	public UISprite whiteMagicIcon;
	public UISprite blackMagicIcon;
	public UISprite summonMagicIcon;
	public UISprite weaponCategoryIcon;
	public UISprite jobSkillIcon;
	public UISprite premiumIllust;
	public UISprite dotIllust;
	public UILabel  restSlotLabel;
	public UILabel  restExpLabel;
	public SimpleGauge expGauge;

	public GameObject TabStatus;
	public GameObject TabStatus_On;
	public GameObject TabJobSkill;
	public GameObject TabJobSkill_On;
	public GameObject TabLeaderSkill;
	public GameObject TabLeaderSkill_On;
	public GameObject TabPremiumSkill;
	public GameObject TabPremiumSkill_On;

	public GameObject statusPage1;
	public GameObject statusPage2;

	public StatusSet statusLv;
	public StatusSet statusHP;
	public StatusSet statusStr;
	public StatusSet statusInt;
	public StatusSet statusAgi;
	public StatusSet statusLuk;
	public StatusSet statusDef;
	public StatusSet statusMdef;
	public StatusSet statusAvoid;
	public StatusSet statusCri;

	public UILabel  jobSkillName;
	public UILabel  jobSkillLv;
	public UILabel  jobSkillNoLv;
	public UILabel  jobSkillText;
	public UILabel  jobSkillWarning;
	public UILabel  jobSkillPossible;
	public UILabel  jobSkillGilgamesh;
	public GameObject jobSkillChangeIcon;
	public GameObject jobSkillCharacterSet;
	public UISprite	jobSkillCharacterTemplate;
	public GameObject jobSkillCharacterGrid;

	public UILabel  leaderSkillName;
	public UILabel  leaderSkillText;

	public PremiumSkillSet premiumSkillPageTemplate;
	public MementoPairSet serahPage1;
	public MementoPairSet serahPage2;
	public GameObject mashPage;
	public GameObject premiumSkillPageParent;
	public GameObject cursorL;
	public GameObject cursorR;
	public MementoPairSet leoPage2;
	public MementoPairSet leoPage3;
	public MementoPairSet leoPage4;
	public MementoPairSet leoPage5;
	/// <summary>
	/// Pages that Initialize creates for the premium tab, in display order. Initialize clears and
	/// rebuilds the list on each call, and updatePremiumSkillPage activates only the entry at
	/// premiumSkillPage.
	/// </summary>
	List<GameObject> premiumSkillPageList = new List<GameObject>();

	/// <summary>
	/// Indexed by equip slot: updateEquip sets entry i from the item whose EquipSlot equals i. In
	/// this class slot 0 is the weapon slot, and the other slots take abilities.
	/// </summary>
	public SlotSet[] slotSetting = new SlotSet[Define.EQUIP_WEAPON_SLOT_MAX];
	
	/// <summary>
	/// The memoria and its item list now shown. Initialize sets it, and updateEquip can replace it.
	/// </summary>
	MenuCommon.MemoriaSet dispData;
	
	/// <summary>
	/// The tab now shown. Each pushTab method returns early when it already matches, so pressing
	/// the active tab again changes nothing.
	/// </summary>
	Menu_PartyScript.StatusTabType  statusTabType;
	
	/// <summary>
	/// Zero-based index into premiumSkillPageList. Opening the premium tab resets it to 0, and the
	/// cursor handlers clamp it to the list bounds.
	/// </summary>
	int premiumSkillPage;
	
	/// <summary>
	/// Ability slot capacity and slots in use. Each updateEquip call recomputes both, and
	/// selectSlot compares them to decide whether an empty slot can take another ability.
	/// </summary>
	int restSlotNum;
	int useSlotNum;
	
	/// <summary>
	/// Written only by selectSlot, which stores the slot being filled.
	/// </summary>
	int selectSlotIndex;
	public int SelectSlotIndex	{ get { return selectSlotIndex; } }

	/// <summary>
	/// Resets the whole window for a new memoria, so any earlier job-skill icons and premium pages
	/// are rebuilt, not reused. The illustration load is started last, and the window stays hidden
	/// until waitIllustLoad finishes.
	/// </summary>
	public void Initialize( MenuCommon.MemoriaSet data ) {
		dispData = data;

		// Master character data for this memoria; most of the widgets below are filled from its
		// fields.
		m_unit_character char_data  = dispData.Memoria.getUnitData();
		m_unit_character chocobo_char_data = dispData.Memoria.getChocoboUnitData( 0 );

		// 等級アイコン
		string gradeIconName = MenuCommon.getGradeIconName( dispData.Memoria );
		// A null or empty grade name hides the icon instead of showing an empty sprite.
		if ( !string.IsNullOrEmpty( gradeIconName ) ) {
			gradeIcon.gameObject.SetActive( true );
			gradeIcon.spriteName = gradeIconName;
		} else {
			gradeIcon.gameObject.SetActive( false );
		}

		// 基本情報
		dispIdLabel.text = string.Format( "No.{0:000}",char_data.DispId );
		nameLabel.text = dispData.Memoria.getName();
		dotIcon.atlas    = AssetLoader.GetCharaAtlas();
		// Gid picks the dot sprite, padded to three digits, so Gid 7 gives Menu_Job_007_0.
		dotIcon.spriteName = string.Format( "Menu_Job_{0:D3}_0", char_data.Gid );
		// A grade of 0 or less hides the icon. Otherwise the sprite suffix is the grade minus one,
		// formatted as a float, so GradeRecovery 3 gives Menu_CharaMagicLevel_2. The black and
		// summon icons below follow the same rule.
		if ( char_data.GradeRecovery > 0.0f ) {
			whiteMagicIcon.gameObject.SetActive(true);
			whiteMagicIcon.spriteName = string.Format( "Menu_CharaMagicLevel_{0}", ( char_data.GradeRecovery - 1.0f ) );
		} else {
			whiteMagicIcon.gameObject.SetActive(false);
		}
		if ( char_data.GradeAttack > 0.0f ) {
			blackMagicIcon.gameObject.SetActive(true);
			blackMagicIcon.spriteName = string.Format( "Menu_CharaMagicLevel_{0}", ( char_data.GradeAttack - 1.0f ) );
		} else {
			blackMagicIcon.gameObject.SetActive(false);
		}
		if ( char_data.GradeSummon > 0.0f ) {
			summonMagicIcon.gameObject.SetActive(true);
			summonMagicIcon.spriteName = string.Format( "Menu_CharaMagicLevel_{0}", ( char_data.GradeSummon - 1.0f ) );
		} else {
			summonMagicIcon.gameObject.SetActive(false);
		}
		// 使用可能武器
		int weapon_kind = 0;
		
		// Only the first allowed weapon kind sets the category icon. An empty list falls back to
		// kind 0, and the value is padded to two digits, so kind 5 gives Menu_ArmsIcon_05.
		if ( char_data.StrWeapon.Count > 0 ) {
			weapon_kind = char_data.StrWeapon[0];
		}
		weaponCategoryIcon.spriteName = string.Format("Menu_ArmsIcon_{0:00}", weapon_kind );
		
		// The icon appears only when the memoria has a skill and its Cid has inheritance data. The
		// sprite comes from the skill set whose SkillID matches. If none matches, the icon stays
		// active with its previous sprite name.
		if ( dispData.Memoria.SkillID != 0 ) {
			if( MasterData.PremiumInheritanceData.ContainsKey( dispData.Memoria.Cid ) == true ) {
				jobSkillIcon.gameObject.SetActive(true);
				m_premium_inheritance inheritance_data = MasterData.PremiumInheritanceData[ dispData.Memoria.Cid ];
				foreach ( var set in inheritance_data.SkillSet ) {
					if ( set.SkillID == dispData.Memoria.SkillID ) {
						jobSkillIcon.spriteName  = string.Format( "Menu_JobSkillIcon_{0}", set.getRateLevel() );
						break;
					}
				}
			} else {
				jobSkillIcon.gameObject.SetActive(false);
			}
		} else {
			jobSkillIcon.gameObject.SetActive(false);
		}

		// 装備
		updateEquip();
		
		// 特殊技
		bool can_change = false;
		// Fetched before the branch below, but read only in its first case. can_change comes back
		// through the out parameter and drives the change icon.
		m_unit_job_skill job_skill_data = dispData.Memoria.getUnitJobSkill( dispData.Item, out can_change);
		// The cases are checked in order: a learned job skill (the memoria's or the character's),
		// the CID_GILGAMESH special text, a skill the character can learn by grading up
		// (PlanSkillID), and finally a list of other users' skills (RemSkillID). If none applies,
		// the tab is hidden.
		if( MasterData.UnitJobSkillData.ContainsKey( dispData.Memoria.SkillID ) || MasterData.UnitJobSkillData.ContainsKey( char_data.SkillID ) ) {
			TabJobSkill.SetActive(true);
			jobSkillName.text = job_skill_data.Name;
			jobSkillName.color = Color.white;
			jobSkillLv.text = MenuCommon.NoDispString;
			jobSkillLv.color = Color.white;
			jobSkillNoLv.gameObject.SetActive(false);
			jobSkillText.text = job_skill_data.Info;
			jobSkillText.gameObject.SetActive(true);
			jobSkillWarning.gameObject.SetActive(false);
			jobSkillPossible.gameObject.SetActive(false);
			jobSkillGilgamesh.gameObject.SetActive(false);
			jobSkillChangeIcon.SetActive( can_change );
			jobSkillCharacterSet.SetActive(false);
		} else if( dispData.Memoria.Cid == Define.CID_GILGAMESH ) {
			TabJobSkill.SetActive(true);
			jobSkillName.text = string.Empty;
			jobSkillLv.text = string.Empty;
			jobSkillNoLv.gameObject.SetActive(false);
			jobSkillText.text = string.Empty;
			jobSkillWarning.gameObject.SetActive(false);
			jobSkillPossible.gameObject.SetActive(false);
			jobSkillGilgamesh.gameObject.SetActive(true);
			jobSkillChangeIcon.SetActive(false);
			jobSkillCharacterSet.SetActive(false);
		} else if( MasterData.UnitJobSkillData.ContainsKey( char_data.PlanSkillID ) ) {
			TabJobSkill.SetActive(true);
			m_unit_job_skill next_job_skill_data = MasterData.UnitJobSkillData[ char_data.PlanSkillID ];
			string next_name = m_unit_character.getLearningJobSkillName(char_data.Id);
			
			jobSkillName.text = next_job_skill_data.Name;
			jobSkillName.color = Color.gray;
			jobSkillLv.text = "未習得";
			jobSkillLv.color = Color.gray;
			jobSkillNoLv.gameObject.SetActive(false);
			jobSkillText.gameObject.SetActive(false);
			jobSkillWarning.gameObject.SetActive(true);
			jobSkillWarning.text = next_name + "にグレードアップで習得";
			jobSkillPossible.gameObject.SetActive(false);
			jobSkillGilgamesh.gameObject.SetActive(false);
			jobSkillChangeIcon.SetActive(false);
			jobSkillCharacterSet.SetActive(false);
		} else if( char_data.RemSkillID.Count > 0 ) {
			TabJobSkill.SetActive(true);
			jobSkillName.text = string.Empty;
			jobSkillLv.text = string.Empty;
			jobSkillNoLv.gameObject.SetActive(true);
			jobSkillText.text = string.Empty;
			jobSkillWarning.gameObject.SetActive(false);
			jobSkillPossible.gameObject.SetActive(true);
			jobSkillGilgamesh.gameObject.SetActive(false);
			jobSkillChangeIcon.SetActive(false);
			jobSkillCharacterSet.SetActive(true);
			
			// Only skill IDs present in UnitJobSkillData add their users, so unknown IDs are
			// skipped quietly.
			List<int> usable_gid_list = new List<int>();
			foreach ( int skill_id in char_data.RemSkillID ) {
				if( MasterData.UnitJobSkillData.ContainsKey( skill_id ) ) {
					usable_gid_list.AddRange( m_unit_character.getSkillUserGid( skill_id ) );
				}
			}
			// Removes duplicate gids and keeps the order in which each first appeared. This way a
			// character that uses several of the skills gets only one dot.
			List<int> gid_list = new List<int>();
			foreach ( int usable_gid in usable_gid_list ) {
				if ( gid_list.Contains( usable_gid ) == false ) {
					gid_list.Add( usable_gid );
				}
			}
			
			// Clears dots left from an earlier Initialize call before new ones are placed.
			int child_cnt = jobSkillCharacterGrid.transform.childCount;
			for ( int i = 0 ; i < child_cnt ; i ++ ) {
				GameObject.Destroy( jobSkillCharacterGrid.transform.GetChild(i).gameObject );
			}
			
			// Dots are laid out in pairs 130 apart, and the first dot of each pair is shifted 40
			// to the right. With four gids, base is (4/2-1)*-65-20 = -85, which gives x = -45,
			// -85, 85 and 45 for idx 0 to 3.
			int base_pos_x = ( gid_list.Count / 2 - 1 ) * -65 - 20;
			int idx = 0;
			foreach ( int gid in gid_list ) {
				GameObject job_character = GameObject.Instantiate( jobSkillCharacterTemplate.gameObject ) as GameObject;
				job_character.GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
				job_character.GetComponent<UISprite>().spriteName = string.Format( "Menu_Job_{0:D3}_0", gid );
				job_character.transform.parent = jobSkillCharacterGrid.transform;
				int pos_x = ( base_pos_x + ( idx / 2 ) * 130 );
				if ( idx % 2 == 0 ) { pos_x += 40; }
				job_character.transform.localPosition = new Vector3( pos_x, 0, 0 );
				// The clones are reparented to the grid, so the template's scale is copied back
				// onto them explicitly.
				job_character.transform.localScale = jobSkillCharacterTemplate.transform.localScale;
				job_character.gameObject.SetActive (true );
				
				idx ++;
			}
		} else {
			TabJobSkill.SetActive(false);
		}
		
		// リーダースキル
		m_unit_leader_skill leader_skill_data = dispData.Memoria.getUnitLeaderSkill();
		if ( leader_skill_data != null ) {
			TabLeaderSkill.SetActive(true);
			leaderSkillName.text = leader_skill_data.Name;
			leaderSkillText.text = leader_skill_data.getInfoText(false);
		} else {
			TabLeaderSkill.SetActive(false);
		}
		
		// プレミアムスキル
		premiumSkillPageList.Clear();
		
		// Iterates from the last child down to index 0 and destroys each page under the parent.
		int num = premiumSkillPageParent.transform.childCount;
		for ( int i = num - 1 ; i >= 0 ; i -- ) {
			Destroy( premiumSkillPageParent.transform.GetChild(i).gameObject );
		}
		
		m_unit_premium_skill premium_skill_data = dispData.Memoria.getPremiumSkillData();
		if ( premium_skill_data != null ) {
			TabPremiumSkill.SetActive(true);

			// For character kinds 3 and 2, the page count comes from getCosmosPremiumText: one
			// template page per text entry, all sharing the skill's memento, name and charge text.
			// An empty list creates no pages while the tab stays visible.
			if ( char_data.Kind == 3 ||
			     char_data.Kind == 2 ) {
				List<string> premium_item_list = MenuCommon.getCosmosPremiumText( char_data.Cid );
				
				for ( int i = 0 ; i < premium_item_list.Count ; i ++ ) {
					GameObject page = GameObject.Instantiate( premiumSkillPageTemplate.gameObject ) as GameObject;
					page.transform.parent = premiumSkillPageParent.transform;
					page.transform.localScale = Vector3.one;
					page.transform.localPosition = Vector3.zero;
					page.GetComponent<PremiumSkillSet>().Initialize( premium_skill_data.getMemento(), premium_skill_data.Name, premium_skill_data.getChargeSpeedText(), premium_item_list[i] );
					
					premiumSkillPageList.Add( page );
				}
			} else if( dispData.Memoria.Cid == Define.CID_MASH ) {
				// マッシュ
				GameObject page = GameObject.Instantiate( premiumSkillPageTemplate.gameObject ) as GameObject;
				page.transform.parent = premiumSkillPageParent.transform;
				page.transform.localScale = Vector3.one;
				page.transform.localPosition = Vector3.zero;
				page.GetComponent<PremiumSkillSet>().Initialize( premium_skill_data.getMemento(), premium_skill_data.Name, premium_skill_data.getChargeSpeedText(), premium_skill_data.Text );
				premiumSkillPageList.Add( page );
				
				GameObject page2 = GameObject.Instantiate( mashPage ) as GameObject;
				page2.transform.parent = premiumSkillPageParent.transform;
				page2.transform.localScale = Vector3.one;
				page2.transform.localPosition = Vector3.zero;
				premiumSkillPageList.Add( page2 );
			} else if( dispData.Memoria.Cid == Define.CID_SERAH ) {
				// セーラ
				GameObject page1 = GameObject.Instantiate( serahPage1.gameObject ) as GameObject;
				page1.transform.parent = premiumSkillPageParent.transform;
				page1.transform.localScale = Vector3.one;
				page1.transform.localPosition = Vector3.zero;
				page1.GetComponent<MementoPairSet>().text1.text = dispData.Memoria.getPremiumSkillData( 0 ).Text;
				page1.GetComponent<MementoPairSet>().text2.text = dispData.Memoria.getPremiumSkillData( 1 ).Text;
				premiumSkillPageList.Add( page1 );

				GameObject page2 = GameObject.Instantiate( serahPage2.gameObject ) as GameObject;
				page2.transform.parent = premiumSkillPageParent.transform;
				page2.transform.localScale = Vector3.one;
				page2.transform.localPosition = Vector3.zero;
				page2.GetComponent<MementoPairSet>().text1.text = dispData.Memoria.getPremiumSkillData( 2 ).Text;
				page2.GetComponent<MementoPairSet>().text2.text = dispData.Memoria.getPremiumSkillData( 3 ).Text;
				premiumSkillPageList.Add( page2 );

			} else if( dispData.Memoria.Cid == Define.CID_QUINA ) {
				// キナ
				GameObject page1 = GameObject.Instantiate( premiumSkillPageTemplate.gameObject ) as GameObject;
				page1.transform.parent = premiumSkillPageParent.transform;
				page1.transform.localScale = Vector3.one;
				page1.transform.localPosition = Vector3.zero;
				page1.GetComponent<PremiumSkillSet>().Initialize( premium_skill_data.getMemento(), premium_skill_data.Name, premium_skill_data.getChargeSpeedText(), premium_skill_data.Text + "\n捕まえたカエルの数: " + dispData.Memoria.getFrogNum() );
				premiumSkillPageList.Add( page1 );

				GameObject page2 = GameObject.Instantiate( premiumSkillPageTemplate.gameObject ) as GameObject;
				page2.transform.parent = premiumSkillPageParent.transform;
				page2.transform.localScale = Vector3.one;
				page2.transform.localPosition = Vector3.zero;
				page2.GetComponent<PremiumSkillSet>().Initialize( premium_skill_data.getMemento(), premium_skill_data.Name, premium_skill_data.getChargeSpeedText(), dispData.Memoria.getPremiumSkillDataWithSkillID( 1 ).Text );
				premiumSkillPageList.Add( page2 );
				
			} else if( dispData.Memoria.Cid == Define.CID_URIANGER ) {
				// ウリアンガー
				GameObject page1 = GameObject.Instantiate( premiumSkillPageTemplate.gameObject ) as GameObject;
				page1.transform.parent = premiumSkillPageParent.transform;
				page1.transform.localScale = Vector3.one;
				page1.transform.localPosition = Vector3.zero;
				page1.GetComponent<PremiumSkillSet>().Initialize( premium_skill_data.getMemento(), premium_skill_data.Name, premium_skill_data.getChargeSpeedText(), premium_skill_data.Text );
				premiumSkillPageList.Add( page1 );

				GameObject page2 = GameObject.Instantiate( premiumSkillPageTemplate.gameObject ) as GameObject;
				page2.transform.parent = premiumSkillPageParent.transform;
				page2.transform.localScale = Vector3.one;
				page2.transform.localPosition = Vector3.zero;
				page2.GetComponent<PremiumSkillSet>().Initialize( premium_skill_data.getMemento(), premium_skill_data.Name, premium_skill_data.getChargeSpeedText(), dispData.Memoria.getPremiumSkillDataWithSkillID( 1 ).Text );
				premiumSkillPageList.Add( page2 );
			} else if( dispData.Memoria.Cid == Define.CID_KINGLEO ) {
				// キングレオ
				GameObject page1 = GameObject.Instantiate( premiumSkillPageTemplate.gameObject ) as GameObject;
				page1.transform.parent = premiumSkillPageParent.transform;
				page1.transform.localScale = Vector3.one;
				page1.transform.localPosition = Vector3.zero;
				page1.GetComponent<PremiumSkillSet>().Initialize( premium_skill_data.getMemento(), premium_skill_data.Name, premium_skill_data.getChargeSpeedText(), premium_skill_data.Text );
				premiumSkillPageList.Add( page1 );

				GameObject page2 = GameObject.Instantiate( leoPage2.gameObject ) as GameObject;
				page2.transform.parent = premiumSkillPageParent.transform;
				page2.transform.localScale = Vector3.one;
				page2.transform.localPosition = Vector3.zero;
				page2.GetComponent<MementoPairSet>().text1.text = dispData.Memoria.getPremiumSkillDataWithSkillID( 1 ).Text;
				premiumSkillPageList.Add( page2 );
				
				GameObject page3 = GameObject.Instantiate( leoPage3.gameObject ) as GameObject;
				page3.transform.parent = premiumSkillPageParent.transform;
				page3.transform.localScale = Vector3.one;
				page3.transform.localPosition = Vector3.zero;
				page3.GetComponent<MementoPairSet>().text1.text = dispData.Memoria.getPremiumSkillDataWithSkillID( 2 ).Text;
				premiumSkillPageList.Add( page3 );
				
				GameObject page4 = GameObject.Instantiate( leoPage4.gameObject ) as GameObject;
				page4.transform.parent = premiumSkillPageParent.transform;
				page4.transform.localScale = Vector3.one;
				page4.transform.localPosition = Vector3.zero;
				page4.GetComponent<MementoPairSet>().text1.text = dispData.Memoria.getPremiumSkillDataWithSkillID( 3 ).Text;
				premiumSkillPageList.Add( page4 );
				
				GameObject page5 = GameObject.Instantiate( leoPage5.gameObject ) as GameObject;
				page5.transform.parent = premiumSkillPageParent.transform;
				page5.transform.localScale = Vector3.one;
				page5.transform.localPosition = Vector3.zero;
				page5.GetComponent<MementoPairSet>().text1.text = dispData.Memoria.getPremiumSkillDataWithSkillID( 4 ).Text;
				premiumSkillPageList.Add( page5 );
			} else {
				// Any other character gets one page. With a single page, pushTab_PremiumSkill
				// hides both cursors.
				GameObject page = GameObject.Instantiate( premiumSkillPageTemplate.gameObject ) as GameObject;
				page.transform.parent = premiumSkillPageParent.transform;
				page.transform.localScale = Vector3.one;
				page.transform.localPosition = Vector3.zero;
				page.GetComponent<PremiumSkillSet>().Initialize( premium_skill_data.getMemento(), premium_skill_data.Name, premium_skill_data.getChargeSpeedText(), premium_skill_data.Text );
				premiumSkillPageList.Add( page );
			}
			
			
		} else {
			TabPremiumSkill.SetActive(false);
		}
		
		// 切り替え系
		statusTabType = Menu_PartyScript.StatusTabType.None;
		pushTab_Status();
		
		cursorL.SetActive( false );
		cursorR.SetActive( true );

		// The component itself is shown now, but the inner window stays hidden until
		// waitIllustLoad has set the illustration.
		this.gameObject.SetActive(true);
		window.gameObject.SetActive(false);

		AssetLoader.LoadIllust( char_data.Gid );
		// Both calls use the string form, so a wait started by an earlier Initialize is stopped
		// before a new one begins.
		StopCoroutine("waitIllustLoad");
		StartCoroutine("waitIllustLoad");
	}
	
	/// <summary>
	/// Yields one frame at a time until the loader reports it is done. It then reads dispData
	/// again, so it uses whatever memoria is set at that moment.
	/// </summary>
	IEnumerator waitIllustLoad() {
		while ( !AssetLoader.IsLoadEnd() ) { yield return 0; }
		
		m_unit_character char_data  = dispData.Memoria.getUnitData();
		m_unit_character chocobo_char_data = dispData.Memoria.getChocoboUnitData( 0 );

		premiumIllust.atlas    = AssetLoader.GetCharaIllustAtlas( char_data.Gid );
		premiumIllust.spriteName = string.Format( "Illust_Job_{0:D3}", char_data.Gid );
		// If the loaded atlas lacks an Illust_Job sprite for this Gid, the illustration is hidden
		// and the small dot sprite is shown instead.
		if ( premiumIllust.GetAtlasSprite() == null ) {
			premiumIllust.gameObject.SetActive( false );
			dotIllust.gameObject.SetActive( true );
			dotIllust.atlas    = AssetLoader.GetCharaAtlas();
			dotIllust.spriteName = string.Format( "Menu_Job_{0:D3}_0", char_data.Gid );
		} else {
			premiumIllust.gameObject.SetActive( true );
			dotIllust.gameObject.SetActive( false );

		}
		window.gameObject.SetActive(true);
	}

	/// <summary>
	/// Pass data to switch to a new MemoriaSet, or pass null to refresh the current one after its
	/// equipment changed. The call also rewrites restSlotNum and useSlotNum, which selectSlot
	/// depends on.
	/// </summary>
	public void updateEquip( MenuCommon.MemoriaSet data = null) {
		if ( data != null ) { dispData = data; }
		
		// The base capacity is 2 ability slots. Weapons and abilities below can raise it.
		restSlotNum = 2;
		useSlotNum = 0;
		
		// Values are summed as floats, so rate-based bonuses keep their fractions until the final
		// int casts.
		float status_hp  = (float)dispData.Memoria.Hp;
		float status_def = (float)dispData.Memoria.Def;
		float status_str = (float)dispData.Memoria.Str;
		float status_agi = (float)dispData.Memoria.Agi;
		float status_int = (float)dispData.Memoria.Int;
		float status_luk = (float)dispData.Memoria.Luk;
		float status_mdef = (float)dispData.Memoria.Mdef;

		int status_critical = 0;
		int status_avoid = 0;
		
		// The dice flag and the highest EffectRate seen; they replace the luck-based critical
		// value at the end.
		bool is_ikasama = false;
		int   ikasama_critical = 0;
		List<float> def_rate_list = new List<float>();  // DEF↑ゴブレットなどで増加するDEFの%
		List<float> mdef_rate_list = new List<float>(); // MDEF↑ゴブレットなどで増加するMDEFの%

		// Each slot is resolved to at most one item, and its SlotSet is initialized whether or not
		// the slot holds anything.
		for ( int i = 0 ; i < Define.EQUIP_WEAPON_SLOT_MAX ; i ++ ) {

			SlotSet slot = slotSetting[i];


			u_item item = null;
			// For a dungeon chocobo, slot 0 does not read the item list. It builds a weapon from
			// the chocobo's DefWeapon at that weapon's LimitLv.
			if ( dispData.Memoria.isDungeonChocobo && i == 0 ) {
				// ダンチョコは武器を自動生成
				m_unit_character chocobo_char_data = dispData.Memoria.getChocoboUnitData(0); // メモリアは依存しないので適当に0でおk
				item = MenuCommon.calcItemStatus( 0, chocobo_char_data.DefWeapon, MasterData.UnitWeaponData[chocobo_char_data.DefWeapon].LimitLv );
			} else {
				// Takes the first non-null item whose EquipSlot matches this slot; later matches
				// are ignored.
				foreach ( u_item each_item in dispData.Item ) {
					if ( each_item != null && each_item.EquipSlot == i ) {
						item = each_item;
						break;
					}
				}
			}

			if ( item != null ) {
				bool is_ability = false;
				bool is_limit = false;
				
				// Only kinds 0 and 2 change stats. Any other kind still shows its name in the
				// slot.
				switch ( item.Kind ) {
				case 0: // 武器
					// Each weapon stat is floored on its own before it is added. Fractional parts
					// are dropped per stat, not after summing.
					status_hp     += Mathf.Floor( item.Hp );
					status_def    += Mathf.Floor( item.Def );
					status_str    += Mathf.Floor( item.Str );
					status_agi    += Mathf.Floor( item.Agi );
					status_int    += Mathf.Floor( item.Int );
					status_luk    += Mathf.Floor( item.Luk );
					status_mdef   += Mathf.Floor( item.Mdef );

					status_critical += Mathf.FloorToInt( item.getCritical() );
					status_avoid += Mathf.FloorToInt( item.getAvoid() );
					
					// A weapon with the AbilitySlot additional type gives one extra ability slot.
					if ( item.isLearningAdditionalType( m_mystic_additional.AdditionalType.AbilitySlot ) == true ) {
						restSlotNum ++;
					}
					
					// Marks the slot when the weapon has limit-break damage; the flag goes to the
					// slot display.
					is_limit = ( ( item.getLimitBreakDamage() > 0 ) ? true : false );
					break;
				case 2: // パワーアップ系
					// Kind 2 equip data is cast directly to m_unit_ability.
					m_unit_ability ability_data = (m_unit_ability)item.getEquipData();
					
					// Every equipped ability takes one slot, even one that also adds capacity.
					useSlotNum ++;
					
					// A slot-free ability adds one slot back. The total is capped at
					// EQUIP_WEAPON_SLOT_MAX - 1, the count of non-weapon slots.
					if ( ability_data.SlotFree == true ) {
						restSlotNum ++;
						if ( restSlotNum > ( Define.EQUIP_WEAPON_SLOT_MAX - 1 ) ) {
							restSlotNum = ( Define.EQUIP_WEAPON_SLOT_MAX - 1 );
						}
						is_ability = true;
					}
					
					// Abilities flagged LeaderStatus add no stats here. The dice check below still
					// applies to them.
					if ( ability_data.LeaderStatus == false ) {
						status_hp  += ability_data.Hp;
						status_def += ability_data.Def;
						status_str += ability_data.Str;
						status_agi += ability_data.Agi;
						status_int += ability_data.Int;
						status_luk += ability_data.Luk;
						status_mdef += ability_data.Mdef;
						
						// hp, status_strはメモリアの値をもとに計算する。
						status_hp  += dispData.Memoria.Hp * ( ability_data.HpRate / 100.0f );
						status_str += dispData.Memoria.Str * ( ability_data.StrRate / 100.0f );
						
						// LUK上昇パラメーターはメモリアを参照する。
						status_agi += dispData.Memoria.Agi * ( ability_data.AgiRate / 100.0f );
						status_int += dispData.Memoria.Int * ( ability_data.IntRate / 100.0f );
						status_luk += dispData.Memoria.Luk * ( ability_data.LukRate / 100.0f );
						
						status_critical += ability_data.Critical;
						status_avoid    += ability_data.Avoid;
						
						// DEF and MDEF rates are only collected here. They are applied after the
						// loop to the full total, including weapon and flat bonuses.
						if ( ability_data.DefRate > 0 ) {
							def_rate_list.Add( ability_data.DefRate / 100.0f );
						}
						if ( ability_data.MdefRate > 0 ) {
							mdef_rate_list.Add( ability_data.MdefRate / 100.0f );
						}
					}

					// Either dice ID sets the flag. When several are equipped, the largest
					// EffectRate wins.
					if ( ability_data.Id == Define.IID_IKASAMADICE ||
					     ability_data.Id == Define.IID_IKASAMADICE_R6 ) {
						is_ikasama = true;
						if ( ikasama_critical < ability_data.EffectRate ) {
							ikasama_critical = ability_data.EffectRate;
						}
					}
					
					break;
				}
				
				// スロット表示
				slot.Initialize( item.getItemName(), (!dispData.Memoria.isDungeonChocobo), is_ability, is_limit );
				
			} else {
				// An empty slot shows the placeholder text, with both flags false.
				slot.Initialize( MenuCommon.NoDispString, (!dispData.Memoria.isDungeonChocobo), false, false );
			}
		}
		// Free slots over capacity; with capacity 3 and 1 in use the label reads 2/3.
		restSlotLabel.text = string.Format( "{0}/{1}", ( restSlotNum - useSlotNum ), restSlotNum );
		
		// clear_exp is the progress into the current level. need 100 with rest 30 fills the gauge
		// to 0.7. A need of 0 or less shows it full.
		int rest_exp = MenuCommon.RestChocoboExp( dispData.Memoria );
		int need_exp = MenuCommon.NeedChocoboExp( dispData.Memoria );
		int clear_exp = need_exp - rest_exp;
		restExpLabel.text = rest_exp.ToString();
		
		if ( need_exp > 0 ) {
			expGauge.setGaugeNonCallback( (float)clear_exp / (float)need_exp, 0.0f, 0.0f );
		} else {
			expGauge.setGaugeNonCallback( 1.0f, 0.0f, 0.0f );            
		}
		
		int status_hp_over_fusion = 0;
		int status_str_over_fusion = 0;
		int status_int_over_fusion = 0;
		int status_agi_over_fusion = 0;
		int status_luk_over_fusion = 0;
		
		// Adds up the over-fusion rows for keys 0 to OverFusionNum-1. Missing keys add nothing.
		for ( int i = 0 ; i < dispData.Memoria.OverFusionNum ; i ++ ) {
			if ( MasterData.UnitOverFusionData.ContainsKey( i ) == true ) {
				m_unit_over_fusion over_fusion_data = MasterData.UnitOverFusionData[i];
				
				status_hp_over_fusion  += over_fusion_data.UpHP;
				status_str_over_fusion += over_fusion_data.UpStr;
				status_int_over_fusion += over_fusion_data.UpInt;
				status_agi_over_fusion += over_fusion_data.UpAgi;
				status_luk_over_fusion += over_fusion_data.UpLuk;
			}
		}
		
		int status_hp_plus_fusion  = dispData.Memoria.PlusHp;
		int status_str_plus_fusion = dispData.Memoria.PlusStr;
		int status_int_plus_fusion = dispData.Memoria.PlusInt;
		int status_agi_plus_fusion = dispData.Memoria.PlusAgi;
		int status_luk_plus_fusion = dispData.Memoria.PlusLuk;
		
		// Shows how many plus-fusion steps the bonus stands for, rounded up. PlusHp 25 with UpHp
		// 10 gives 2.5, which becomes 3.
		int status_hp_plus_fusion_count  = Mathf.CeilToInt((float)dispData.Memoria.PlusHp  / (float)MasterData.PlusFusionData.UpHp);
		int status_str_plus_fusion_count = Mathf.CeilToInt((float)dispData.Memoria.PlusStr / (float)MasterData.PlusFusionData.UpStr);
		int status_int_plus_fusion_count = Mathf.CeilToInt((float)dispData.Memoria.PlusInt / (float)MasterData.PlusFusionData.UpInt);
		int status_agi_plus_fusion_count = Mathf.CeilToInt((float)dispData.Memoria.PlusAgi / (float)MasterData.PlusFusionData.UpAgi);
		int status_luk_plus_fusion_count = Mathf.CeilToInt((float)dispData.Memoria.PlusLuk / (float)MasterData.PlusFusionData.UpLuk);
		
		// The totals add the over- and plus-fusion bonuses to the equipped value. They are
		// computed from the float values before the clamps below.
		int total_hp  = (int)status_hp  + status_hp_over_fusion  + status_hp_plus_fusion;
		int total_str = (int)status_str + status_str_over_fusion + status_str_plus_fusion;
		int total_int = (int)status_int + status_int_over_fusion + status_int_plus_fusion;
		int total_agi = (int)status_agi + status_agi_over_fusion + status_agi_plus_fusion;
		int total_luk = (int)status_luk + status_luk_over_fusion + status_luk_plus_fusion;
		
		// HP is kept at 1 or more and the other totals at 0 or more, so negative equipment cannot
		// show a zero or negative HP.
		total_hp  = Math.Max( total_hp,  1 );
		total_str = Math.Max( total_str, 0 );
		total_int = Math.Max( total_int, 0 );
		total_agi = Math.Max( total_agi, 0 );
		total_luk = Math.Max( total_luk, 0 );
		
		// Every rate uses the same pre-rate DEF, so rates add up instead of compounding. DEF 100
		// with rates 0.1 and 0.2 becomes 100 + 10 + 20 = 130.
		float def_up_rate = 0.0f;
		foreach ( float rate in def_rate_list ) {
			def_up_rate += ( status_def * rate );
		}
		status_def += def_up_rate;
		
		float mdef_up_rate = 0.0f;
		foreach ( float rate in mdef_rate_list ) {
			mdef_up_rate += ( status_mdef * rate );
		}
		status_mdef += mdef_up_rate;
		
		// The same floors as the totals, applied to the equipped values that are passed first to
		// each StatusSet.
		status_hp  = Math.Max( status_hp,  1 );
		status_def = Math.Max( status_def, 0 );
		status_str = Math.Max( status_str, 0 );
		status_agi = Math.Max( status_agi, 0 );
		status_int = Math.Max( status_int, 0 );
		status_luk = Math.Max( status_luk, 0 );
		status_mdef = Math.Max( status_mdef, 0 );
		
		// Level has no bonus, so the three extra arguments are zero.
		statusLv.Initialize( dispData.Memoria.Lv, 0, 0, 0 );
		// The arguments are the equipped value, the total with fusion, the plus-fusion step count,
		// and the combined fusion bonus.
		statusHP.Initialize( (int)status_hp, total_hp, status_hp_plus_fusion_count, status_hp_over_fusion + status_hp_plus_fusion );
		statusStr.Initialize( (int)status_str, total_str, status_str_plus_fusion_count, status_str_over_fusion + status_str_plus_fusion );
		statusInt.Initialize( (int)status_int, total_int, status_int_plus_fusion_count, status_int_over_fusion + status_int_plus_fusion );
		statusAgi.Initialize( (int)status_agi, total_agi, status_agi_plus_fusion_count, status_agi_over_fusion + status_agi_plus_fusion );
		statusLuk.Initialize( (int)status_luk, total_luk, status_luk_plus_fusion_count, status_luk_over_fusion + status_luk_plus_fusion );
		
		// DEF and MDEF have no fusion bonuses, so only the rate-adjusted value is passed.
		statusDef.Initialize( (int)status_def, 0, 0, 0 );
		statusMdef.Initialize( (int)status_mdef, 0, 0, 0 );
		
		// Avoid is total AGI over 5 plus equipment avoid, clamped to 0 to 100. A total AGI of 250
		// with avoid 5 gives 55.
		statusAvoid.Initialize(Math.Max(0, Math.Min(100, (int)((status_agi + status_agi_over_fusion + status_agi_plus_fusion) / 5.0f + status_avoid))), 0, 0, 0, true);
		// With any dice equipped, critical is the highest dice EffectRate and skips the 0 to 100
		// clamp. Otherwise it is total LUK over 5 plus equipment critical, clamped the same way as
		// avoid.
		statusCri.Initialize((is_ikasama) ? ikasama_critical : Math.Max(0, Math.Min(100, (int)((status_luk + status_luk_over_fusion + status_luk_plus_fusion) / 5.0f + status_critical))), 0, 0, 0, true);
	}
	
	/// <summary>
	/// Always opens on status page 1, with only the right cursor shown.
	/// </summary>
	void pushTab_Status() {
		
		if ( statusTabType != Menu_PartyScript.StatusTabType.Status ) {
			statusTabType = Menu_PartyScript.StatusTabType.Status;
			
			TabStatus_On.SetActive( true );
			TabJobSkill_On.SetActive( false );
			TabLeaderSkill_On.SetActive( false );
			TabPremiumSkill_On.SetActive( false );
			
			cursorL.SetActive( false );
			cursorR.SetActive( true );
			
			statusPage1.SetActive( true );
			statusPage2.SetActive( false );
			windowStatus.SetActive( true );
			windowJobSkill.SetActive( false );
			windowLeaderSkill.SetActive( false );
			windowPremiumSkill.SetActive( false );
		}
	}
	
	/// <summary>
	/// The job skill tab has one page, so both cursors are hidden.
	/// </summary>
	void pushTab_JobSkill() {
		
		if ( statusTabType != Menu_PartyScript.StatusTabType.Skill ) {
			statusTabType = Menu_PartyScript.StatusTabType.Skill;

			TabStatus_On.SetActive( false );
			TabJobSkill_On.SetActive( true );
			TabLeaderSkill_On.SetActive( false );
			TabPremiumSkill_On.SetActive( false );                
			
			cursorL.SetActive( false );
			cursorR.SetActive( false );
			windowStatus.SetActive( false );
			windowJobSkill.SetActive( true );
			windowLeaderSkill.SetActive( false );
			windowPremiumSkill.SetActive( false );
		}
	}
	
	/// <summary>
	/// The leader skill tab has one page, so both cursors are hidden.
	/// </summary>
	void pushTab_LeaderSkill() {
		
		if ( statusTabType != Menu_PartyScript.StatusTabType.Leader ) {
			statusTabType = Menu_PartyScript.StatusTabType.Leader;

			TabStatus_On.SetActive( false );
			TabJobSkill_On.SetActive( false );
			TabLeaderSkill_On.SetActive( true );
			TabPremiumSkill_On.SetActive( false );                
			
			cursorL.SetActive( false );
			cursorR.SetActive( false );
			windowStatus.SetActive( false );
			windowJobSkill.SetActive( false );
			windowLeaderSkill.SetActive( true );
			windowPremiumSkill.SetActive( false );
		}
	}
	
	/// <summary>
	/// Each time the tab is opened it starts again at page 0. The right cursor appears only when
	/// there is more than one page.
	/// </summary>
	void pushTab_PremiumSkill() {
		
		if ( statusTabType != Menu_PartyScript.StatusTabType.PremiumSkill ) {
			statusTabType = Menu_PartyScript.StatusTabType.PremiumSkill;
			
			TabStatus_On.SetActive( false );
			TabJobSkill_On.SetActive( false );
			TabLeaderSkill_On.SetActive( false );
			TabPremiumSkill_On.SetActive( true );
			
			premiumSkillPage = 0;
			
			if ( premiumSkillPageList.Count > 1 ) {
				cursorL.SetActive( false );
				cursorR.SetActive( true);
			} else {
				cursorL.SetActive( false );
				cursorR.SetActive( false );
			}
			updatePremiumSkillPage();
			
			windowStatus.SetActive( false );
			windowJobSkill.SetActive( false );
			windowLeaderSkill.SetActive( false );
			windowPremiumSkill.SetActive( true );
		}
	}
	
	/// <summary>
	/// Only the Status and premium tabs page; on other tabs the press does nothing. On the Status
	/// tab it always returns to page 1.
	/// </summary>
	void pushCursorL() {
		if ( statusTabType == Menu_PartyScript.StatusTabType.Status ) {

			statusPage1.SetActive( true );
			statusPage2.SetActive( false );
			cursorL.SetActive( false );
			cursorR.SetActive( true ); 

		} else if ( statusTabType == Menu_PartyScript.StatusTabType.PremiumSkill ) {
			
			// Stepping down clamps at 0, which hides the left cursor; otherwise both cursors show.
			premiumSkillPage --;
			if ( premiumSkillPage <= 0 ) {
				premiumSkillPage = 0;
				
				cursorL.SetActive( false );
				cursorR.SetActive( true ); 
				
			} else {
				cursorL.SetActive( true );
				cursorR.SetActive( true ); 
			}
			updatePremiumSkillPage();
		}
	}
	
	/// <summary>
	/// On the Status tab the button moves to page 2 and shows only the left cursor.
	/// </summary>
	void pushCursorR() {
		if ( statusTabType == Menu_PartyScript.StatusTabType.Status ) {
			statusPage1.SetActive( false );
			statusPage2.SetActive( true );
			cursorL.SetActive( true );
			cursorR.SetActive( false ); 

		} else if ( statusTabType == Menu_PartyScript.StatusTabType.PremiumSkill ) {
			
			premiumSkillPage ++;
			// Stepping up clamps at the last index. With three pages, pressing from page 1 reaches
			// 2, which hides the right cursor.
			if ( premiumSkillPage >= premiumSkillPageList.Count - 1 ) {
				premiumSkillPage = premiumSkillPageList.Count - 1;
				
				cursorL.SetActive( true );
				cursorR.SetActive( false ); 
				
			} else {
				cursorL.SetActive( true );
				cursorR.SetActive( true ); 
			}
			updatePremiumSkillPage();
		}
	}
	
	/// <summary>
	/// Shows the page at premiumSkillPage and hides the rest. With an empty list nothing is shown.
	/// </summary>
	void updatePremiumSkillPage() {
		for ( int i = 0 ; i < premiumSkillPageList.Count ; i ++ ) {
			premiumSkillPageList[i].SetActive( i == premiumSkillPage );
		} 
	}
	
	/// <summary>
	/// Opens item selection for one slot. It relies on the slot counts from the last updateEquip
	/// call for this memoria.
	/// </summary>
	public void selectSlot ( int slot ) {
		
		SoundDrv.PlaySe( "se1001" );
		
		selectSlotIndex = slot;
		u_item prev_item = null;
		// Finds the item now in the slot, taking the first match. The result decides whether
		// removal is allowed and which candidates count as a change.
		foreach ( u_item item in dispData.Item ) {
			if ( item != null && item.EquipSlot == slot ) {
				prev_item = item;
				break;
			}
		}
		
		// Puts the chocobo UI into equip selection, with cancel, remove and a pickup mask over the
		// item box.
		chocoboUI.UiStatus = ChocoboUI.UIStatus.SelectEquip;
		chocoboUI.addUI( ChocoboUI.UIType.CancelButton | ChocoboUI.UIType.RemoveButton | ChocoboUI.UIType.PickupMask );
		// The remove button is enabled only for a non-weapon slot that holds an item, so slot 0
		// cannot be emptied here.
		chocoboUI.settingRemoveButtonEnabled( ( slot != 0 && prev_item != null ) );
		
		// Marks the box items that can go into this slot; items not marked are left as they are.
		foreach ( ItemBoxItemTemplate item in chocoboUI.itemBox.BoxData) {
			bool is_pickup = false;
			if ( item.ItemData != null ) {
				// For slot 0, every weapon the memoria can use is highlighted, except the one with
				// the same Id as the weapon already equipped.
				if ( slot == 0 ) {
					if ( item.ItemData.Type == Define.eItemType.weapon ) {
						if ( dispData.Memoria.isPossibleItem(Define.eItemType.weapon, item.ItemData.Iid) ) {
							if ( prev_item == null ) {
								is_pickup = true;
							} else if ( prev_item.Id != item.ItemData.Id ) {
								is_pickup = true;
							}
						}
					}
				} else {
					if ( item.ItemData.Type == Define.eItemType.ability ) {
						if ( dispData.Memoria.isPossibleItem(Define.eItemType.ability, item.ItemData.Iid) == true ) {
							// An allowed ability is highlighted when a free slot remains. When
							// none remain, it is highlighted only as a swap for a slot that holds
							// a different item. With capacity 3 and 3 in use, an empty slot
							// highlights nothing.
							if ( ( restSlotNum - useSlotNum ) > 0 ) {
								is_pickup = true;
							} else if ( prev_item != null && prev_item.Id != item.ItemData.Id ) {
								is_pickup = true;
							}
						}
					}
				}
			}
			
			if ( is_pickup == true ) {
				item.settingPickup();
			}
		}
		// Turns on the pickup layer after marking, so the highlighted entries appear together.
		chocoboUI.itemBox.listParentPickup.SetActive( true );
	}

}
