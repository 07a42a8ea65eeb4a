/*
 * Shows one battle popup whose title and body change with the kind of skill being looked at:
 * leader or friend skill, premium skill, or support skill. Each Set method reads the chosen party
 * slot from GameResData, looks the skill up in MasterData, fills the two labels, toggles child
 * objects and sets gobjWindow's vertical scale to fit. Set pauses the BattleMain scene and End
 * resumes it, so those two are called as a pair, while EndPremium only hides the window.
 */
using UnityEngine;

public class LeaderSkillWindow : MonoBehaviour
{
	public GameObject gobjBaseWindow;

	public UILabel textSkillInfo;

	public UILabel textTitle;

	public GameObject gobjBattleMain;

	public GameObject gobjWindow;

	public GameObject gobjCommandList;

	public GameObject gobjSupportMemoria;

	public GameObject gobjIcon;

	private void Start()
	{
		// Centres the popup and starts it hidden, so nothing shows until a Set method is called.
		this.gameObject.transform.localPosition = Vector3.zero;
		this.gobjBaseWindow.SetActive(false);
		this.gobjSupportMemoria.SetActive(false);
	}

	public void Set(int id)
	{
		this.gobjBaseWindow.SetActive(true);
		this.gobjCommandList.SetActive(false);
		this.gobjSupportMemoria.SetActive(false);
		this.gobjIcon.SetActive(false);
		// The player's leader skill id picks the master record, and the player's own level is
		// written onto it so getInfoText builds text for that level.
		int id2 = GameResData.player[id].leaderSkillData.id;
		m_unit_leader_skill unitLeaderSkillData = MasterData.UnitLeaderSkillData[id2];
		unitLeaderSkillData.SkillLv = GameResData.player[id].leaderSkillData.lv;
		this.textSkillInfo.text = unitLeaderSkillData.getInfoText(GameResData.player[id].jobId == Define.CID_CHOCOBO);
		// Slot 4 gets the first title string; every other slot gets the second.
		if (id == 4)
		{
			this.textTitle.text = "フレンドスキル";
		}
		else
		{
			this.textTitle.text = "リーダースキル";
		}
		// Pauses the battle scene while the popup is up; End undoes this.
		this.gobjBattleMain.GetComponent<BattleMain>().SceneEnable(false, false);
		Vector3 localScale = this.gobjWindow.transform.localScale;
		localScale.y = 180f;
		this.gobjWindow.transform.localScale = localScale;
	}

	public void SetPremium(int mId)
	{
		this.gobjBaseWindow.SetActive(true);
		this.gobjSupportMemoria.SetActive(false);
		this.gobjIcon.SetActive(false);
		this.textTitle.text = GameResData.player[mId].premiumData.name;
		int master_id = GameResData.player[mId].premiumData.master_id;
		m_unit_premium_skill m_unit_premium_skill = MasterData.UnitPremiumSkill[master_id];
		int masterId = GameResData.player[mId].masterId;
		m_unit_character m_unit_character = MasterData.UnitCharacterData[masterId];
		// Default position; job 291 moves the window higher below.
		this.gobjBaseWindow.transform.localPosition = new Vector3(0f, -242f, -20f);
		// When all four Memento flags are 1, or the character's Kind is 2, the body lists every
		// premium skill of the character instead of a single one.
		if ((m_unit_premium_skill.Memento[0] == 1 && m_unit_premium_skill.Memento[1] == 1 && m_unit_premium_skill.Memento[2] == 1 && m_unit_premium_skill.Memento[3] == 1) || m_unit_character.Kind == 2)
		{
			string text = string.Empty;
			// num is the SkillId floor that is excluded: -1 keeps every non-negative id, while job
			// 86 sets 0 so SkillId 0 is dropped too; flag puts a blank line between entries, which
			// job 86 turns off.
			int num = -1;
			bool flag = true;
			if (GameResData.player[mId].jobId == 86)
			{
				flag = false;
				num = 0;
			}
			if (GameResData.player[mId].jobId == 291)
			{
				this.gobjBaseWindow.transform.localPosition = new Vector3(0f, -110f, -20f);
			}
			string[] array = new string[]
			{
				"[FFEF00]力　：[-]",
				"[FFEF00]知恵：[-]",
				"[FFEF00]祈り：[-]",
				"[FFEF00]守り：[-]"
			};
			int num2 = 0;
			int num3 = 0;
			// Probes integer keys from 0 upward and advances i only on keys that exist, so the
			// loop ends after visiting as many records as the dictionary holds even when ids have
			// gaps; SkillId 10 is always skipped.
			for (int i = 0; i < MasterData.UnitPremiumSkill.Count; num3++)
			{
				if (MasterData.UnitPremiumSkill.ContainsKey(num3))
				{
					m_unit_premium_skill = MasterData.UnitPremiumSkill[num3];
					if (m_unit_character.Cid == m_unit_premium_skill.Cid && m_unit_premium_skill.SkillId > num && m_unit_premium_skill.SkillId != 10)
					{
						if (text != string.Empty)
						{
							text += "\n";
							if (flag)
							{
								text += "\n";
							}
						}
						// Job 86 prefixes each kept entry with the array labels in order; job 291
						// leaves the first entry bare and labels later ones starting from
						// array[0].
						if (GameResData.player[mId].jobId == 86)
						{
							text += array[num2];
							num2++;
						}
						if (GameResData.player[mId].jobId == 291)
						{
							if (num2 > 0)
							{
								text += array[num2 - 1];
							}
							num2++;
						}
						text += m_unit_premium_skill.Text;
					}
					i++;
				}
			}
			this.textSkillInfo.text = text;
			if (this.gobjCommandList != null)
			{
				UIFont font = this.textSkillInfo.font;
				// Height becomes 88 plus the printed text height times the label's y scale, e.g.
				// printed height 4 at scale 28 gives 88 + 112 = 200.
				Vector2 vector = font.CalculatePrintedSize(this.textSkillInfo.text, false, UIFont.SymbolStyle.None);
				float num4 = vector.y * this.textSkillInfo.transform.localScale.y;
				Vector3 localScale = this.gobjWindow.transform.localScale;
				localScale.y = 88f + num4;
				this.gobjCommandList.SetActive(false);
				this.gobjWindow.transform.localScale = localScale;
			}
		}
		else if (GameResData.player[mId].jobId == 124)
		{
			int num5 = 0;
			// Same key probe as above, but stops at the first record of this character with
			// SkillId above 0; if none matches, the label keeps its earlier text.
			for (int j = 0; j < MasterData.UnitPremiumSkill.Count; num5++)
			{
				if (MasterData.UnitPremiumSkill.ContainsKey(num5))
				{
					m_unit_premium_skill m_unit_premium_skill2 = MasterData.UnitPremiumSkill[num5];
					if (m_unit_character.Cid == m_unit_premium_skill2.Cid && m_unit_premium_skill2.SkillId > 0)
					{
						this.textSkillInfo.text = m_unit_premium_skill2.Text;
						break;
					}
					j++;
				}
			}
			// Appends a count: slot 4 uses guestFrog, every other slot the sum of userFrog and
			// frogTotal.
			int num6 = QuestResData.userFrog + QuestResData.frogTotal;
			if (mId == 4)
			{
				num6 = QuestResData.guestFrog;
			}
			UILabel uILabel = this.textSkillInfo;
			uILabel.text = string.Concat(new object[]
			{
				uILabel.text,
				"\n捕まえたカエルの数:",
				num6
			});
			if (this.gobjCommandList != null)
			{
				Vector3 localScale2 = this.gobjWindow.transform.localScale;
				localScale2.y = 180f;
				this.gobjCommandList.SetActive(false);
				this.gobjWindow.transform.localScale = localScale2;
			}
		}
		else
		{
			// Uses the record chosen by premiumData.master_id; only job 66 leaves the command list
			// visible.
			this.textSkillInfo.text = m_unit_premium_skill.Text;
			if (this.gobjCommandList != null)
			{
				Vector3 localScale3 = this.gobjWindow.transform.localScale;
				localScale3.y = 180f;
				this.gobjCommandList.SetActive(false);
				if (GameResData.player[mId].jobId == 66)
				{
					this.gobjCommandList.SetActive(true);
				}
				this.gobjWindow.transform.localScale = localScale3;
			}
		}
	}

	public void End()
	{
		// Hides the window and re-enables the battle scene that Set paused.
		this.gobjBaseWindow.SetActive(false);
		this.gobjBattleMain.GetComponent<BattleMain>().SceneEnable(true, false);
	}

	public void EndPremium()
	{
		// Only hides, since SetPremium never pauses the scene.
		this.gobjBaseWindow.SetActive(false);
	}

	public void SetSupport(int id)
	{
		this.gobjBaseWindow.SetActive(true);
		this.gobjSupportMemoria.SetActive(true);
		this.gobjIcon.SetActive(true);
		this.gobjCommandList.SetActive(false);
		UISprite component = this.gobjSupportMemoria.GetComponent<UISprite>();
		component.atlas = AssetLoader.GetCharaCutAtlas();
		// Picks the cut-in sprite by support cid padded to three digits, e.g. cid 7 gives
		// CharaCut_007_0.
		component.spriteName = "CharaCut_" + GameResData.support[id].cid.ToString("000") + "_0";
		this.textTitle.text = "サポートスキル";
		Vector3 localScale = this.gobjWindow.transform.localScale;
		localScale.y = 180f;
		this.gobjWindow.transform.localScale = localScale;
	}
}
