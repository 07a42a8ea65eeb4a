/*
 * Fills an equip window for one character unit with its portrait, favorite and grade marks, a
 * message saying who equips it, the state of the remove button, fusion pips, level, an
 * inheritance-skill icon and a party badge. can_remove decides whether the button takes clicks,
 * and other_party switches to a generic message. A null unit hides the window; otherwise the
 * window is switched on after every part is set.
 */
using UnityEngine;

public class EquipWindow : MonoBehaviour {

	public UISprite Memoria;						// メモリア
	public UISprite Grade;						// ジェムの等級用スプライト
	public UISprite Favorite;					// お気に入り判定
	public AutoScaleLabel Text;
	public GameObject ButtonRoot;
	public UISprite ButtonSprite;
	public UILabel ButtonText;

	public GameObject OverFusionParent;
	public UILabel LvText;
	public UILabel LvMaxText;
	public UILabel LvNumText;
	public UISprite JobSkillSprite;
	public UISprite PartySprite;

	private u_character unitData;

	public void dispEquipMemoria( u_character unit_data, bool can_remove, bool other_party )
	{
		this.unitData = unit_data;

		if( this.unitData != null )
		{
			m_unit_character chara_master = this.unitData.getUnitData();

			// メモリア
			this.Memoria.atlas = AssetLoader.GetCharaAtlas();
			// Gid is padded to three digits, so Gid 12 gives "Menu_Job_012_0".
			this.Memoria.spriteName = string.Format( "Menu_Job_{0:D3}_0", this.unitData.getGid() );
			// お気に入りマーク
			this.Favorite.gameObject.SetActive( this.unitData.Favorite );
			// ジェムのグレードアイコン
			string gradeIconName = MenuCommon.getGradeIconName( unit_data );
			// An empty grade icon name hides the grade sprite.
			if( !string.IsNullOrEmpty(gradeIconName) ) {
				this.Grade.spriteName = gradeIconName;
				this.Grade.gameObject.SetActive( true );
			} else {
				this.Grade.gameObject.SetActive( false );
			}

			if( other_party ) {
				this.Text.setString( "他パーティーのメモリアが装備しています。" );
			} else {
				this.Text.setString( string.Format( "{0}が装備しています。", this.unitData.getName() ) );
			}

			if( can_remove )
			{
				// Turning off the collider blocks clicks, and the gray tint shows the button
				// cannot be used.
				this.ButtonRoot.GetComponent<Collider>().enabled = true;
				this.ButtonSprite.color = Color.white;
				this.ButtonText.color = Color.white;
			}
			else
			{
				this.ButtonRoot.GetComponent<Collider>().enabled = false;
				this.ButtonSprite.color = Color.gray;
				this.ButtonText.color = Color.gray;
			}

			// There are five pips, Num1 to Num5: pips below OverFusionLimit are shown, and pips
			// below OverFusionNum are filled. With a limit of 3 and a count of 1, one pip is
			// filled, two are empty and two are hidden.
			for( int i = 0; i < 5; i++ )
			{
				UISprite sprite = this.OverFusionParent.transform.Find( "Num" + (i + 1) ).GetComponent< UISprite >();
				if( i < chara_master.OverFusionLimit )
				{
					sprite.gameObject.SetActive( true );
					if( i < unit_data.OverFusionNum )
					{
						sprite.spriteName = "Menu_OverFusionLv_1";
					}
					else
					{
						sprite.spriteName = "Menu_OverFusionLv_0";
					}
				}
				else
				{
					sprite.gameObject.SetActive( false );
				}
			}
			this.LvText.gameObject.SetActive( true );
			// At the limit level the LvMax label replaces the number.
			if( this.unitData.isLimitLv() )
			{
				this.LvMaxText.gameObject.SetActive( true );
				this.LvNumText.gameObject.SetActive( false );
			}
			else
			{
				this.LvNumText.text = this.unitData.Lv.ToString();
				this.LvNumText.gameObject.SetActive( true );
				this.LvMaxText.gameObject.SetActive( false );
			}

			// The icon follows the rate level of the matching skill entry. If no entry matches,
			// the sprite stays visible with whatever sprite name it already had.
			if( this.unitData.SkillID != 0 ) {
				if( MasterData.PremiumInheritanceData.ContainsKey( this.unitData.Cid ) ) {
					this.JobSkillSprite.gameObject.SetActive( true );
					m_premium_inheritance pi_data = MasterData.PremiumInheritanceData[ this.unitData.Cid ];
					foreach( m_premium_inheritance.skill_set skill in pi_data.SkillSet ) {
						if( skill.SkillID == this.unitData.SkillID ) {
							switch( skill.getRateLevel() ) {
								case 0:	this.JobSkillSprite.spriteName = "Menu_JobSkillIcon_0"; break;
								case 1:	this.JobSkillSprite.spriteName = "Menu_JobSkillIcon_1"; break;
								case 2:	this.JobSkillSprite.spriteName = "Menu_JobSkillIcon_2"; break;
								default:this.JobSkillSprite.spriteName = "Menu_JobSkillIcon_0"; break;
							}
							break;
						}
					}
				} else {
					this.JobSkillSprite.gameObject.SetActive( false );
				}
			} else {
				this.JobSkillSprite.gameObject.SetActive( false );
			}

			// The badge goes by priority: leader first, then a slot in the current party, then the
			// first other preset party that holds the unit, whose badge index is 4 plus the party
			// number (preset party 2 gives "Menu_PartyIcon_6").
			if( this.unitData.isLeader() ) {
				this.PartySprite.gameObject.SetActive( true );
				this.PartySprite.spriteName = string.Format( "Menu_GoldClear_0" );
			} else {
				int member = MenuCommon.isPartyMember( this.unitData.Id );
				if( member != -1 ) {
					this.PartySprite.gameObject.SetActive( true );
					this.PartySprite.spriteName = string.Format( "Menu_PartyIcon_{0}", member );
				} else {
					bool present = false;
					for( int i = 0; i < 5; ++i ) {
						if( i == MenuCommon.UserUnit.CurrentPartyNo ) {
							continue;
						}
						int presetMember = MenuCommon.isPresetPartyMember( i, this.unitData.Id );
						if( presetMember != -1 ) {
							present = true;
							this.PartySprite.gameObject.SetActive( true );
							this.PartySprite.spriteName = string.Format( "Menu_PartyIcon_{0}", 4+i );
							break;
						}
					}
					if( !present ) {
						this.PartySprite.gameObject.SetActive( false );
					}
				}
			}

			this.gameObject.SetActive( true );
		}
		else
		{
			this.gameObject.SetActive( false );
		}
	}
}
