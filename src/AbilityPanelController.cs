/*
 * Lays out and drives five stacked ability panels, one per player slot, each with an AbilityPanel
 * component. Start clones the scene's template panel into slots 1–4 in 78-unit vertical steps and
 * drops the reference for any slot whose player is disabled, so Update and most methods skip null
 * slots. A request to show a panel starts a per-slot frame countdown that Update drains, which
 * spaces out entries that overlap. A request to hide marks the slot Out, and Update resets that
 * panel only once its animation has stopped.
 */
using System;
using UnityEngine;

public class AbilityPanelController : MonoBehaviour
{
	public GameObject copyObject;

	public GameObject gobjAttrCharaController;

	private GameObject[] gobjAbilityPanels;

	/// <summary>
	/// Frames left for each slot before its queued SetPanelIn fires; 0 means nothing is pending.
	/// </summary>
	private int[] mSetCnt;

	private bool mIsInitialize;

	private AbilityPanelController.ePanelState[] mPanelState;

	/// <summary>
	/// Passed to the first panel that fires after this is set and then cleared, so only that panel
	/// gets the battle-start variant.
	/// </summary>
	private bool mIsBattleStart = true;

	private const float c_chipSize = 78f;

	private const int c_panelNum = 5;

	private enum ePanelState
	{
		None,
		In,
		Out,
		Max
	}

	private void Start()
	{
		this.gobjAbilityPanels = new GameObject[5];
		this.gobjAbilityPanels[0] = this.copyObject;
		this.mSetCnt = new int[5];
		this.mPanelState = new AbilityPanelController.ePanelState[5];
		for (int i = 1; i < 5; i++)
		{
			this.CreateCell(i);
			this.mSetCnt[i] = 0;
		}
		for (int i = 0; i < 5; i++)
		{
			this.mPanelState[i] = AbilityPanelController.ePanelState.None;
			if (!GameResData.player[i].enable)
			{
				this.gobjAbilityPanels[i] = null;
			}
			else
			{
				this.gobjAbilityPanels[i].GetComponent<AbilityPanel>().Initialize(i);
			}
		}
		this.mIsInitialize = true;
	}

	private void Update()
	{
		if (!this.mIsInitialize)
		{
			return;
		}
		for (int i = 0; i < 5; i++)
		{
			if (!(this.gobjAbilityPanels[i] == null))
			{
				if (this.mSetCnt[i] > 0)
				{
					this.mSetCnt[i]--;
					// The panel enters on the frame its countdown reaches zero, and its state
					// leaves In, so SetPanelOutAll can act on it again.
					if (this.mSetCnt[i] == 0)
					{
						this.gobjAbilityPanels[i].GetComponent<AbilityPanel>().SetPanelIn(i, this.mIsBattleStart);
						this.mPanelState[i] = AbilityPanelController.ePanelState.None;
						this.mIsBattleStart = false;
					}
				}
				if (this.mPanelState[i] == AbilityPanelController.ePanelState.Out)
				{
					// An Out panel is reset only after its current animation has finished; until
					// then it is checked again every frame.
					if (!this.gobjAbilityPanels[i].GetComponent<AbilityPanel>().IsPlaying())
					{
						this.gobjAbilityPanels[i].GetComponent<AbilityPanel>().PanelReset();
						this.mPanelState[i] = AbilityPanelController.ePanelState.None;
					}
				}
			}
		}
	}

	private void CreateCell(int id)
	{
		this.gobjAbilityPanels[id] = UnityEngine.Object.Instantiate<GameObject>(this.copyObject);
		this.gobjAbilityPanels[id].transform.parent = base.gameObject.transform;
		Vector3 localPosition = this.copyObject.transform.localPosition;
		localPosition.y -= 78f * (float)id;
		this.gobjAbilityPanels[id].transform.localPosition = localPosition;
		this.gobjAbilityPanels[id].transform.localScale = this.copyObject.transform.localScale;
	}

	public void UpdatePremiumSkillName(int id)
	{
		this.gobjAbilityPanels[id].GetComponent<AbilityPanel>().UpdatePremiumSkillName();
	}

	public void SetPanelIn(int id, bool isStart = false)
	{
		if (this.gobjAbilityPanels[id] == null)
		{
			return;
		}
		// Only panels whose player has an ability set for the current memento type are queued.
		int type = (int)QuestResData.memento.type;
		GameResData.CharaAbilityData charaAbilityData = GameResData.player[id].abilityData[type];
		if (!charaAbilityData.isSet)
		{
			return;
		}
		this.mIsBattleStart = isStart;
		this.mSetCnt[id] = 1;
		// Places this panel behind the other pending ones: a pending panel that passes the check
		// is reset, and this one moves to 5 frames after it. Example: slot 2 is pending at 3 and
		// slot 0 starts at 1; 1 − 5 = −4 ≤ 3, so slot 0 becomes 8.
		for (int i = 0; i < 5; i++)
		{
			if (id != i)
			{
				if (this.mSetCnt[i] != 0)
				{
					if (this.mSetCnt[id] - 5 <= this.mSetCnt[i])
					{
						this.gobjAbilityPanels[i].GetComponent<AbilityPanel>().PanelReset();
						this.mSetCnt[id] = this.mSetCnt[i] + 5;
					}
				}
			}
		}
		this.mPanelState[id] = AbilityPanelController.ePanelState.In;
	}

	public void SetPanelBack(int id, int mementoId, bool isStart = false)
	{
		this.gobjAbilityPanels[id].GetComponent<AbilityPanel>().SetBackMemento(mementoId);
	}

	public void SetPanelAll(bool isMemento = false)
	{
		int type = (int)QuestResData.memento.type;
		for (int i = 0; i < 5; i++)
		{
			if (this.gobjAbilityPanels[i] == null)
			{
				continue;
			}
			// Pending entries are dropped for every existing slot, whether or not the panel is
			// redrawn below.
			this.mSetCnt[i] = 0;
			GameResData.CharaAbilityData charaAbilityData = GameResData.player[i].abilityData[type];
			// Unless a memento change forces it, panels that already show a set ability are left
			// as they are; the others are reset and redrawn if their player has an ability for the
			// current type.
			if (!isMemento && this.gobjAbilityPanels[i].GetComponent<AbilityPanel>().IsSet())
			{
				continue;
			}
			this.gobjAbilityPanels[i].GetComponent<AbilityPanel>().PanelReset();
			if (charaAbilityData.isSet)
			{
				this.gobjAbilityPanels[i].GetComponent<AbilityPanel>().UpdateSetPanel(i);
			}
		}
	}

	public void ResetPanelOne(int id)
	{
		if (this.gobjAbilityPanels[id] == null)
		{
			return;
		}
		this.mSetCnt[id] = 0;
		this.gobjAbilityPanels[id].GetComponent<AbilityPanel>().PanelReset();
		this.gobjAbilityPanels[id].GetComponent<AbilityPanel>().UpdateSetPanel(id);
	}

	public void UpdatePanelOne(int id)
	{
		if (this.gobjAbilityPanels[id] == null)
		{
			return;
		}
		this.gobjAbilityPanels[id].GetComponent<AbilityPanel>().UpdateSetPanel(id);
	}

	public void ChangeMemento()
	{
		this.SetPanelAll(true);
	}

	public void SetPanelOut(int id)
	{
		if (this.gobjAbilityPanels[id] == null)
		{
			return;
		}
		this.mSetCnt[id] = 0;
		this.mPanelState[id] = AbilityPanelController.ePanelState.Out;
	}

	public void SetPanelOutAll()
	{
		for (int i = 0; i < 5; i++)
		{
			if (!(this.gobjAbilityPanels[i] == null))
			{
				// Skips characters that are still active and panels that are queued or entering
				// (state In).
				if (!this.gobjAttrCharaController.GetComponent<AttrCharaController>().IsActive(i))
				{
					if (this.mPanelState[i] != AbilityPanelController.ePanelState.In)
					{
						this.mSetCnt[i] = 0;
						this.mPanelState[i] = AbilityPanelController.ePanelState.Out;
					}
				}
			}
		}
	}

	public void SetExaPanelOutAll()
	{
		for (int i = 0; i < 5; i++)
		{
			if (!(this.gobjAbilityPanels[i] == null))
			{
				this.mSetCnt[i] = 0;
				this.mPanelState[i] = AbilityPanelController.ePanelState.Out;
			}
		}
	}

	public void SetPremiumSkillName(int id)
	{
		this.gobjAbilityPanels[id].GetComponent<AbilityPanel>().SetPremiumPanel();
	}
}
