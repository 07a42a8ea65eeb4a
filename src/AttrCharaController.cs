/*
 * Manages the row of party character portraits (AttrCharaObj components) in a quest and passes
 * their events on to the ability panels, the question board and the memento button. Initialize
 * deactivates and nulls the slot of every disabled player, so many methods skip null or inactive
 * slots. Slot 4 gets special handling in exa quests and in UpdateSupportCharacter. Besides
 * per-character calls fanned out over all slots, the class runs premium skill selection: a filter
 * overlay marks each character as usable, prohibited or hidden. Gauge updates that report true
 * switch that slot's ability panel to the premium skill name.
 */
using UnityEngine;

public class AttrCharaController : MonoBehaviour
{
	/// <summary>
	/// Set in Start to this component's GameObject, which gives other code a static handle to the
	/// last instance that started.
	/// </summary>
	public static GameObject thisObj;

	public GameObject gobjCharaController;

	public GameObject gobjPicrossMain;

	public GameObject gobjAbilityPanel;

	public GameObject[] gobjChara;

	public GameObject gobjSkillFilter;

	public GameObject gobjMemento;

	/// <summary>
	/// One hide overlay per character slot, indexed like gobjChara; it covers slots that can't take
	/// part in premium skill selection.
	/// </summary>
	public GameObject[] gobjHideFilter;

	public void Start()
	{
		AttrCharaController.thisObj = base.gameObject;
	}

	public void Initialize()
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!GameResData.player[i].enable)
			{
				this.gobjChara[i].SetActive(false);
				this.gobjChara[i] = null;
			}
			else
			{
				this.gobjChara[i].SetActive(true);
				this.gobjChara[i].GetComponent<AttrCharaObj>().Initialize(i);
			}
		}
		this.gobjSkillFilter.SetActive(false);
		int num = 4;
		// In an exa quest, a slot-4 character with no job (jobId −1) is hidden even though its
		// player is enabled.
		if (GameResData.questData.isExa)
		{
			if (GameResData.player[num].jobId == -1 && this.gobjChara[num] != null)
			{
				this.gobjChara[num].SetActive(false);
				return;
			}
		}
	}

	public void ResetAll()
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().Reset();
					this.gobjChara[i].GetComponent<AttrCharaObj>().SetOutNum();
				}
			}
		}
	}

	public void InitPremiumGauge(bool isExa, bool isNext)
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().ResetPremiumGauge(isExa, isNext);
				}
			}
		}
	}

	public void DebugPremiumSkillInit()
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().DebugPremiumSkillInit();
				}
			}
		}
	}

	public void SetOutAll()
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.SetOut(i, -1);
				}
			}
		}
	}

	public void SetIn(int id)
	{
		if (this.gobjChara[id] == null)
		{
			return;
		}
		// A character with no job (jobId −1) never enters, and its ability panel is not refreshed.
		if (GameResData.player[id].jobId == -1)
		{
			return;
		}
		this.gobjChara[id].GetComponent<AttrCharaObj>().SetIn();
		this.gobjAbilityPanel.GetComponent<AbilityPanelController>().UpdatePanelOne(id);
	}

	/// <summary>
	/// Sends the character out and marks its ability panel to hide. Returns the chara id, or 0 when
	/// the slot is null or inactive, the same value GetCharaId gives in those cases.
	/// </summary>
	public int SetOut(int id, int setNum = -1)
	{
		if (this.gobjChara[id] == null)
		{
			return 0;
		}
		if (!this.gobjChara[id].activeSelf)
		{
			return 0;
		}
		this.gobjChara[id].GetComponent<AttrCharaObj>().SetOut(setNum);
		this.gobjAbilityPanel.GetComponent<AbilityPanelController>().SetPanelOut(id);
		return this.gobjChara[id].GetComponent<AttrCharaObj>().GetCharaId();
	}

	public int GetCharaId(int id)
	{
		if (this.gobjChara[id] == null)
		{
			return 0;
		}
		if (!this.gobjChara[id].activeSelf)
		{
			return 0;
		}
		return this.gobjChara[id].GetComponent<AttrCharaObj>().GetCharaId();
	}

	public void SetCharaDownSkill(int id)
	{
		// Also marks the slot as down on the question board, which SetCharaDown alone doesn't do;
		// SetSpriteAll clears that mark.
		this.gobjPicrossMain.GetComponent<QuestionController>().SetDown(id, true);
		this.SetCharaDown(id);
	}

	public void SetCharaDown(int id)
	{
		if (this.gobjChara[id] == null)
		{
			return;
		}
		if (!this.gobjChara[id].activeSelf)
		{
			return;
		}
		this.gobjChara[id].GetComponent<AttrCharaObj>().SetDown();
		this.gobjCharaController.GetComponent<PlayerCharaController>().SetDownLine(id);
	}

	public void SetBoxColliderEnable(bool enable)
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().SetBoxColliderEnable(enable);
				}
			}
		}
	}

	public bool IsActive(int id)
	{
		// True only when the slot exists, its object is active and the character itself reports
		// active; AbilityPanelController.SetPanelOutAll uses this to keep panels of active
		// characters.
		return !(this.gobjChara[id] == null) && this.gobjChara[id].activeSelf && this.gobjChara[id].GetComponent<AttrCharaObj>().IsActive();
	}

	public void SetTutoPriority(int id, int z)
	{
		// Moves the first BoxCollider found under the character along z by setting the z of its
		// center.
		BoxCollider componentInChildren = this.gobjChara[id].GetComponentInChildren<BoxCollider>();
		Vector3 center = componentInChildren.center;
		center.z = (float)z;
		componentInChildren.center = center;
	}

	public void ChangeMemento()
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().ChangeMemento();
				}
			}
		}
	}

	public void ChangeMementoOne(int id)
	{
		this.gobjChara[id].GetComponent<AttrCharaObj>().ChangeMemento();
	}

	public void UpdateGaugeNum()
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().SetChargeNum();
				}
			}
		}
	}

	public void SetSkillIcon()
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().SetSkillAnime();
				}
			}
		}
	}

	public void SetSkillIconReq()
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().SetSkillAnimeReq();
				}
			}
		}
	}

	public void UpdateDebuffIcon(int id, Define.eStateEffectId stateId, int turn)
	{
		this.gobjChara[id].GetComponent<AttrCharaObj>().UpdateDebuff(stateId, turn);
	}

	public void ResetDebuffOne(int id, Define.eStateEffectId stateId)
	{
		this.gobjChara[id].GetComponent<AttrCharaObj>().ResetDebuffOne(stateId);
	}

	public void RecoveryDebuff()
	{
		this.gobjPicrossMain.GetComponent<QuestionController>().EsunaAction();
	}

	private void OnPremiumSkillBtn()
	{
		// The filter opens in energy-share mode when the memento button is in its Out state.
		bool isEnergyShare = this.gobjMemento.GetComponent<Memento>().GetBtnStat() == Memento.eBtnStat.Out;
		this.SetPremiumSkillFilter(isEnergyShare);
	}

	private void SetPremiumSkillFilter(bool isEnergyShare = false)
	{
		// Works as a toggle: an open filter is closed, the premium skill scene ends, hide overlays
		// are cleared and the skill marks on the other slots are reset.
		if (this.gobjSkillFilter.activeSelf)
		{
			this.gobjSkillFilter.SetActive(false);
			this.gobjPicrossMain.GetComponent<QuestMain>().PremiumSkillScene(false, false);
			for (int i = 0; i < this.gobjChara.Length; i++)
			{
				if (this.gobjHideFilter[i].activeSelf)
				{
					this.gobjHideFilter[i].SetActive(false);
				}
				else
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().ResetPremiumSkill();
				}
			}
			SoundDrv.PlaySe("se1001");
			return;
		}
		// When PremiumSkillScene(true, false) returns false, the filter stays closed and nothing
		// plays.
		bool flag = this.gobjPicrossMain.GetComponent<QuestMain>().PremiumSkillScene(true, false);
		if (!flag)
		{
			return;
		}
		this.gobjSkillFilter.SetActive(true);
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			// A slot gets the hide overlay when it has no character, is an exa support, has its
			// premium skill hidden, or has jobId 238 in energy-share mode; every other slot gets a
			// usable or prohibited mark.
			if (this.gobjChara[i] == null || QuestResData.IsExaSupport(i) || GameResData.player[i].premiumData.isHide || (isEnergyShare && GameResData.player[i].jobId == 238))
			{
				this.gobjHideFilter[i].SetActive(true);
			}
			else
			{
				bool flag2 = this.gobjCharaController.GetComponent<PlayerCharaController>().IsPlayPremiumSkill(i);
				// The argument (isProhibition) is true when the player can't play a special skill now.
				this.gobjChara[i].GetComponent<AttrCharaObj>().SetPremiumSkill(!flag2);
			}
		}
		SoundDrv.PlaySe("se1001");
	}

	public void PlayPremiumSkill(int playId)
	{
		this.gobjSkillFilter.SetActive(false);
		// Closes the filter after a choice: the question board is set to play and told whether the
		// chosen player has jobId 238, the scene is disabled, and then each slot's overlay or
		// skill mark is cleared.
		this.gobjPicrossMain.GetComponent<QuestionController>().SetPlayActive(true, GameResData.player[playId].jobId == 238);
		this.gobjPicrossMain.GetComponent<QuestMain>().PremiumSkillScene(false, true);
		this.gobjPicrossMain.GetComponent<QuestMain>().SceneEnable(false, true);
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (this.gobjHideFilter[i].activeSelf)
			{
				this.gobjHideFilter[i].SetActive(false);
			}
			else if (!this.gobjChara[i].activeSelf)
			{
				// An inactive character has no skill mark, so only its overlay is cleared.
				this.gobjHideFilter[i].SetActive(false);
			}
			else
			{
				this.gobjChara[i].GetComponent<AttrCharaObj>().ResetPremiumSkill();
			}
		}
	}

	public void SetPremiumGauge(int point)
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					// The impration buff doubles the points a character gains; for example, 10
					// becomes 20.
					bool flag = this.gobjCharaController.GetComponent<PlayerCharaController>().IsSetBuff(i, Define.eStateEffectId.impration);
					int num = point;
					if (flag)
					{
						num *= 2;
					}
					// When SetPremiumGauge returns true, that slot's ability panel is switched to
					// the premium skill name.
					bool flag2 = this.gobjChara[i].GetComponent<AttrCharaObj>().SetPremiumGauge(num);
					if (flag2)
					{
						this.gobjAbilityPanel.GetComponent<AbilityPanelController>().SetPremiumSkillName(i);
					}
				}
			}
		}
	}

	public void SetPremiumGaugeRate(int playId, int rate)
	{
		int type = (int)QuestResData.memento.type;
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					// Gives each other character, not the one at playId, a share of its own gauge
					// maximum, but only if its premium data has a nonzero entry for the current
					// memento type.
					if (i != playId)
					{
						if (GameResData.player[i].premiumData.memento[type] != 0)
						{
							// The result is truncated toward zero: pointMax 300 with rate 25 gives
							// 75 points, while pointMax 150 with rate 33 gives 49.5, so 49.
							int point = (int)((float)GameResData.player[i].premiumData.pointMax * ((float)rate / 100f));
							bool flag = this.gobjChara[i].GetComponent<AttrCharaObj>().SetPremiumGauge(point);
							if (flag)
							{
								this.gobjAbilityPanel.GetComponent<AbilityPanelController>().SetPremiumSkillName(i);
							}
						}
					}
				}
			}
		}
	}

	public void SetEnergyShareNext()
	{
		int type = (int)QuestResData.memento.type;
		// Reopens the filter in energy-share mode at the first slot that qualifies: memento entry
		// 1 for the current type, jobId not 238, skill playable and not hidden. If no slot
		// qualifies, the premium button is disabled instead.
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					if (GameResData.player[i].premiumData.memento[type] == 1)
					{
						if (GameResData.player[i].jobId != 238)
						{
							if (GameResData.player[i].premiumData.isPlay)
							{
								if (!GameResData.player[i].premiumData.isHide)
								{
									this.SetPremiumSkillFilter(true);
									return;
								}
							}
						}
					}
				}
			}
		}
		this.gobjMemento.GetComponent<Memento>().SetEnablePremiumBtn(false);
	}

	public void ChangePremiumSkill(int id)
	{
		this.gobjChara[id].GetComponent<AttrCharaObj>().UpdatePremiumSkillGauge();
		this.gobjAbilityPanel.GetComponent<AbilityPanelController>().UpdatePremiumSkillName(id);
	}

	public void PremiumBtnOut()
	{
		this.gobjMemento.GetComponent<Memento>().SetEnablePremiumBtn(false);
	}

	public void ResetPremiumGauge(int id, bool isExa = false)
	{
		// Resets a single slot's gauge, always with the second flag false, unlike
		// InitPremiumGauge, which can pass true.
		this.gobjChara[id].GetComponent<AttrCharaObj>().ResetPremiumGauge(isExa, false);
	}

	public void ResetCosmosGauge()
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().ResetCosmosGauge();
				}
			}
		}
	}

	public void SetPremiumGaugeOne(int id, int point)
	{
		if (this.gobjChara[id] == null)
		{
			return;
		}
		bool flag = this.gobjChara[id].GetComponent<AttrCharaObj>().SetPremiumGauge(point);
		if (flag)
		{
			this.gobjAbilityPanel.GetComponent<AbilityPanelController>().SetPremiumSkillName(id);
		}
	}

	public void PremiumGaugeAnime(bool active)
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().PremiumGaugeAnime(active);
				}
			}
		}
	}

	public void UpdateChara(int id, bool isDown)
	{
		this.gobjChara[id].GetComponent<AttrCharaObj>().SetSprite(isDown);
	}

	public void UpdateSupportCharacter()
	{
		int num = 4;
		// Shows slot 4 and reinitializes it when its player is enabled and has a job; otherwise
		// hides it.
		if (!GameResData.player[num].enable || GameResData.player[num].jobId == -1)
		{
			this.gobjChara[num].SetActive(false);
			return;
		}
		this.gobjChara[num].SetActive(true);
		this.gobjChara[num].GetComponent<AttrCharaObj>().Initialize(num);
	}

	public void SetContinue()
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().SetContinue(false);
				}
			}
		}
		// After each active character gets SetContinue(false), the memento button refreshes its
		// premium button state.
		this.gobjMemento.GetComponent<Memento>().UpdatePremiumBtnContinue();
	}

	public void SetSpriteAll()
	{
		for (int i = 0; i < this.gobjChara.Length; i++)
		{
			if (!(this.gobjChara[i] == null))
			{
				if (this.gobjChara[i].activeSelf)
				{
					this.gobjChara[i].GetComponent<AttrCharaObj>().SetSprite(false);
					// Clears the question-board down mark that SetCharaDownSkill sets, while each
					// active character is switched back to its non-down sprite.
					this.gobjPicrossMain.GetComponent<QuestionController>().SetDown(i, false);
				}
			}
		}
	}

	public void SetLeaderSkillEffect(int id, bool isSelf)
	{
		this.gobjChara[id].GetComponent<AttrCharaObj>().SetLeaderSkillEffect(isSelf);
	}
}
