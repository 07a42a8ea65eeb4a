/*
 * Keeps the on-screen ability icons for the player and the opponent in step with the effect tables
 * `GameResData.playerPartyEffect` and `enemyPartyEffect`. The static entry points (SetState,
 * AddState, the ResetState family, AddTurn) scan at most nine slots of one table and update a
 * slot. They then reach the single live controller through `thisObj` and pass the slot index to
 * SetPlayerState or ResetPlayerState. Those two methods refresh the icon already holding that
 * index or place the first hidden icon at the next panel position. Player icons run leftward from
 * a right-hand base and opponent icons rightward from the mirrored base, 46 units apart. Start
 * must run first, because `thisObj` and both base positions are set there. The query methods read
 * values from the tables or turn counts from the icons.
 */
using UnityEngine;

public class AbilityStateController : MonoBehaviour
{
	/// <summary>
	/// AbilityStateIcon.Update hard-codes the same 46 when it slides icons, so changing this alone
	/// would make slide targets disagree with the positions set here.
	/// </summary>
	public const int c_panelLen = 46;	//パネルの横幅
	public const int c_listLimit = 8;			//表示限界数

	/// <summary>
	/// Set in Start; most static methods dereference it without a null check, so they need Start to
	/// have run.
	/// </summary>
	static GameObject thisObj;	//自分の参照

	public GameObject[] playerList;		//表示用オブジェクトリスト
	Vector3 playerBasePos;				//基準座標
	/// <summary>
	/// Count of player panel positions in use and the position the next new icon takes; incremented
	/// in SetPlayerState, decremented in IconMoveCheck, zeroed in PlayerReset.
	/// </summary>
	int playerSetId;					//設定パネル

	public GameObject[] enemyList;		//表示用オブジェクトリスト
	Vector3 enemyBasePos;				//基準座標
	/// <summary>
	/// Same role for the opponent row, zeroed in MonsterReset.
	/// </summary>
	int enemySetId;						//設定パネル

	void Start()
	{
		thisObj = gameObject;

		// Half the screen size times cameraOrthographicSize, less a 26-unit margin; e.g. width
		// 1280 with size 1 gives 640 - 26 = 614, which the clamp below cuts to 334.
		float posX = (Screen.width / 2f) * GameResData.cameraOrthographicSize - 26f;
		float posY = (Screen.height / 2f) * GameResData.cameraOrthographicSize - 26f;

		// Caps the row start at 334; the opponent base uses -posX, so both rows stay mirrored.
		if (posX > 334f)
		{
			posX = 334f;
		}


		playerBasePos = new Vector3(posX, posY, -5);	//初期座標を設定
		enemyBasePos = new Vector3(-posX, posY, -5);	//初期座標を設定
		
		//プレイヤーのアビリティ設定
		for (int c = 0; c < playerList.Length; c++)
		{
			playerList[c].transform.localPosition = playerBasePos;
			playerList[c].GetComponent<AbilityStateIcon>().Initialize(gameObject , playerBasePos);
			playerList[c].SetActive(false);
		}
		
		//対戦相手アビリティ設定
		for (int d = 0; d < enemyList.Length; d++)
		{
			enemyList[d].transform.localPosition = enemyBasePos;
			enemyList[d].GetComponent<AbilityStateIcon>().Initialize(gameObject , enemyBasePos);
			enemyList[d].SetActive(false);
		}
	}
	
	/// <summary>
	/// `id` is the effect slot index. The first pass refreshes an active icon already holding that
	/// index; Set then only updates turn, level and sprite, and ignores the position argument.
	/// Otherwise the second pass takes the first hidden icon and gives it the next free position.
	/// When every icon is already active, nothing is shown.
	/// </summary>
	public void SetPlayerState(int id , bool isPlayer , GameResData.CharaAbilityData data)
	{
		if (isPlayer)
		{
			for (int c = 0; c < playerList.Length; ++c)
			{
				if (!playerList[c].activeSelf)
					continue;

				if (playerList[c].GetComponent<AbilityStateIcon>().GetId() == id)
				{
					playerList[c].GetComponent<AbilityStateIcon>().Set(id , isPlayer , data , playerSetId);
					return;
				}
			}
			
			for (int c = 0; c < playerList.Length; ++c)
			{
				if (playerList[c].activeSelf)
					continue;	//終了
				Vector3 p = playerBasePos;
				// Player icons step left: e.g. a base x of 334 with playerSetId 2 gives 334 - 92 =
				// 242.
				p.x += (playerSetId * -c_panelLen);
				playerList[c].transform.localPosition = p;
				playerList[c].GetComponent<AbilityStateIcon>().Set(id , isPlayer , data , playerSetId);
				// The counter only grows when a new icon is placed, not on a refresh.
				playerSetId++;
				break;
			}
		}else{
			// Opponent branch mirrors the player one, with the same two passes.
			for (int c = 0; c < enemyList.Length; ++c)
			{
				if (!enemyList[c].activeSelf)
					continue;
				
				if (enemyList[c].GetComponent<AbilityStateIcon>().GetId() == id)
				{
					enemyList[c].GetComponent<AbilityStateIcon>().Set(id , isPlayer , data , enemySetId);
					return;
				}
			}
			
			for (int c = 0; c < enemyList.Length; ++c)
			{
				if (enemyList[c].activeSelf)
					continue;	//終了
				Vector3 p = enemyBasePos;
				// Opponent icons step right: e.g. a base x of -334 with enemySetId 1 gives -288.
				p.x += (enemySetId * c_panelLen);
				enemyList[c].transform.localPosition = p;
				enemyList[c].GetComponent<AbilityStateIcon>().Set(id , isPlayer , data , enemySetId);
				enemySetId++;
				break;
			}
		}
	}

	//----------------------------------------------
	//削除したオブジェクト以降をずらす
	public void IconMoveCheck(bool isPlayer , int hideId)
	{
		if (isPlayer)
		{
			// Each active icon whose position is above the hidden one's gets retargeted one step
			// lower, and Update then slides it. E.g. icons at positions 0, 2 and 3 after position
			// 1 hides become 0, 1 and 2.
			int hidePosId = playerList[hideId].GetComponent<AbilityStateIcon>().GetPosId();

			for (int c = 0; c < playerList.Length; ++c)
			{
				if (!playerList[c].activeSelf)
					continue;	//終了

				int id = playerList[c].GetComponent<AbilityStateIcon>().GetId();
				if (id == hideId)
					continue;

				int posId = playerList[c].GetComponent<AbilityStateIcon>().GetPosId();

				if (hidePosId < posId)
				{
					playerList[c].GetComponent<AbilityStateIcon>().SetMove(posId - 1);
				}
			}
			// One position is freed per hide; the floor keeps the counter from going negative when
			// hides outnumber placements.
			playerSetId--;
			if (playerSetId < 0)
			{
				playerSetId = 0;
			}
		}else{
			int hidePosId = enemyList[hideId].GetComponent<AbilityStateIcon>().GetPosId();

			for (int c = 0; c < enemyList.Length; ++c)
			{
				if (!enemyList[c].activeSelf)
					continue;	//終了

				int id = enemyList[c].GetComponent<AbilityStateIcon>().GetId();
				if (id == hideId)
					continue;

				int posId = enemyList[c].GetComponent<AbilityStateIcon>().GetPosId();
				if (hidePosId < posId)
				{
					enemyList[c].GetComponent<AbilityStateIcon>().SetMove(posId - 1);
				}
			}
			enemySetId--;
			if (enemySetId < 0)
			{
				enemySetId = 0;
			}
		}
	}

	/// <summary>
	/// One turn tick for every shown icon on both sides; an icon that reaches zero disables its own
	/// slot and starts fading.
	/// </summary>
	public void UpdateTurn()
	{
		for (int c = 0; c < playerList.Length; ++c)
		{
			if (!playerList[c].activeSelf)
				continue;	//終了
			playerList[c].GetComponent<AbilityStateIcon>().UpdateTurn();
		}
		
		for (int c = 0; c < enemyList.Length; ++c)
		{
			if (!enemyList[c].activeSelf)
				continue;	//終了
			enemyList[c].GetComponent<AbilityStateIcon>().UpdateTurn();
		}
	}
	
	
	//--------------------------------------------
	//バトル終了
	public void MonsterReset()
	{
		// Clears only the opponent icons and counter; player icons and their slots are kept.
		// BattleNext disables each slot and hides its icon at once, without any slide.
		for (int c = 0; c < enemyList.Length; ++c)
		{
			if (!enemyList[c].activeSelf)
				continue;	//終了
			enemyList[c].GetComponent<AbilityStateIcon>().BattleNext();
		}
		
		enemySetId = 0;
	}
	
	/// <summary>
	/// Player counterpart of MonsterReset.
	/// </summary>
	public void PlayerReset()
	{
		for (int c = 0; c < playerList.Length; ++c)
		{
			if (!playerList[c].activeSelf)
				continue;	//終了
			playerList[c].GetComponent<AbilityStateIcon>().BattleNext();
		}

		playerSetId = 0;
	}
	
	/// <summary>
	/// Searches playerList or enemyList according to isPlayer, matching the effect id against
	/// the icon ids.
	/// </summary>
	public void ResetPlayerState(int id , bool isPlayer , bool resetFast)
	{
        // Only the first active icon with a matching id is reset. Reset disables the table slot
        // and either starts the fade or hides the icon immediately.
        GameObject[] list = isPlayer ? playerList : enemyList;
        for (int c = 0; c < list.Length; ++c)
        {
            if (!list[c].activeSelf)
            {
                continue;
            }

            AbilityStateIcon ability_state = list[c].GetComponent<AbilityStateIcon>();


            if (ability_state.GetId() == id)
            {                
                ability_state.Reset(resetFast);
                return;
            }
        }
	}

	/// <summary>
	/// Resets the icon of every enabled, non-premium slot whose stored ability id equals `id`, so
	/// duplicates in several slots are all cleared. The slot index `i` is what is passed on as the
	/// icon id.
	/// </summary>
	public static void ResetState(bool isPlayer , int id , bool resetFast=false)
	{
		GameResData.StateEffect[] effect;
		if (isPlayer)
		{
			effect = GameResData.playerPartyEffect;
		}else{
			effect = GameResData.enemyPartyEffect;
		}

		// The `i >= effect.Length` check lets tables shorter than nine work; entries past index 8
		// are never scanned.
		const int MAX_STATE_COUNT = 9;

		for (int i = 0; i < MAX_STATE_COUNT; i++)
		{
			if (i >= effect.Length)
			{
				continue;
			}

			if (!effect[i].enable)
				continue;
				
			if (effect[i].abiType == Define.eAbilityType.premium)
				continue;

			GameResData.StateEffect state = effect[i];
			
			if (state.id != id)
				continue;

            thisObj.GetComponent<AbilityStateController>().ResetPlayerState(i, isPlayer, resetFast);
		}
	}
	
	/// <summary>
	/// Same scan as the id overload, but matches on the slot's effect type.
	/// </summary>
	public static void ResetState(bool isPlayer , Define.eAbilityEffectType id , bool resetFast=false)
	{
		GameResData.StateEffect[] effect;
		if (isPlayer)
		{
			effect = GameResData.playerPartyEffect;
		}else{
			effect = GameResData.enemyPartyEffect;
		}

		const int MAX_STATE_COUNT = 9;

		for (int i = 0; i < MAX_STATE_COUNT; i++)
		{
			if (i >= effect.Length)
			{
				continue;
			}

			if (!effect[i].enable)
				continue;
				
			if (effect[i].abiType == Define.eAbilityType.premium)
				continue;
				
			GameResData.StateEffect state = effect[i];
			
			if (state.effectType != id)
				continue;

            thisObj.GetComponent<AbilityStateController>().ResetPlayerState(i, isPlayer, resetFast);
		}
	}

	/// <summary>
	/// Player table only; resets premium slots owned by `charaId`, always with the immediate hide.
	/// </summary>
	public static void ResetPremiumSingState(int charaId)
	{
		GameResData.StateEffect[] effect = GameResData.playerPartyEffect;

		const int MAX_STATE_COUNT = 9;

		for (int i = 0; i < MAX_STATE_COUNT; i++)
		{
			if (i >= effect.Length)
			{
				continue;
			}

			if (!effect[i].enable)
				continue;
				
			GameResData.StateEffect state = effect[i];
			
			if (state.charaId != charaId)
				continue;

			if (state.abiType != Define.eAbilityType.premium)
				continue;

			thisObj.GetComponent<AbilityStateController>().ResetPlayerState(i, true, true);
		}
	}
	
	/// <summary>
	/// Player table only; unlike ResetState, it accepts slots of type premium or cosmos and skips
	/// all others.
	/// </summary>
	public static void ResetPremiumState(Define.eAbilityEffectType id , bool resetFast=false)
	{
		GameResData.StateEffect[] effect;
		effect = GameResData.playerPartyEffect;
		
		const int MAX_STATE_COUNT = 9;

		for (int i = 0; i < MAX_STATE_COUNT; i++)
		{
			if (i >= effect.Length)
			{
				continue;
			}

			if (!effect[i].enable)
			    continue;
				
			if ((effect[i].abiType != Define.eAbilityType.premium) && (effect[i].abiType != Define.eAbilityType.cosmos))
			    continue;
				
			GameResData.StateEffect state = effect[i];
			
			if (state.effectType != id)
			    continue;

            thisObj.GetComponent<AbilityStateController>().ResetPlayerState(i, true, resetFast);
		}
	}

	/// <summary>
	/// True only when an active icon holds `id` and its turn count is above zero; a count of -1 or
	/// 0, or no such icon, gives false.
	/// </summary>
	public bool IsPlaySkillStateSub(int id , bool isPlayer)
	{
		GameObject[] list = isPlayer ? playerList : enemyList;
		for (int c = 0; c < list.Length; ++c)
		{
			if (!list[c].activeSelf)
				continue;
			
			//idが一致していたらそこを上書き
			if (list[c].GetComponent<AbilityStateIcon>().GetId() == id)
			{
				return (list[c].GetComponent<AbilityStateIcon>().GetTurn() > 0);
			}
		}
		return false;
	}
	
	/// <summary>
	/// Filter used by SetState and AddState: effect types whose underlying value is 0 or 1, and the
	/// listed types, get no icon or table slot, and both callers return at once.
	/// </summary>
	public static bool IsSetState(GameResData.CharaAbilityData data)
	{
		//バトル項目１か2の場合は表示のみ
		if ((int)data.data.effectType < 2)
		{
			return false;
		}

		if (data.data.effectType == Define.eAbilityEffectType.rateDamage)
            return false;

		if (data.data.effectType == Define.eAbilityEffectType.fixationDamage)
            return false;

		if (data.data.effectType == Define.eAbilityEffectType.poison)
            return false;

		if (data.data.effectType == Define.eAbilityEffectType.darkness)
            return false;

		if (data.data.effectType == Define.eAbilityEffectType.destruct)
            return false;
		
		if (data.data.effectType == Define.eAbilityEffectType.multiDamage)
            return false;
		
		if (data.data.effectType == Define.eAbilityEffectType.abilityDamage)
			return false;
		
		if (data.data.effectType == Define.eAbilityEffectType.hpHeal)
			return false;
		
		if (data.data.effectType == Define.eAbilityEffectType.abilityAdd) //追加効果は表示しない
			return false;

        return true;
	}

	/// <summary>
	/// Runs three passes over the slots, and each pass ends by showing the icon for the slot it
	/// touched. Pass one overwrites an enabled slot with the same id and type. Pass two reuses an
	/// enabled slot with the same type and effect type. Pass three fills the first disabled slot.
	/// If all nine slots are enabled and none match, nothing changes.
	/// </summary>
	public static void SetState(bool isPlayer, GameResData.CharaAbilityData data , int playCharaId=-1 , bool isExtension=false, int option=-1)
	{	
		if (!IsSetState(data))
		{
            return;
		}

		GameResData.StateEffect[] effect;
		if (isPlayer)
		{
			effect = GameResData.playerPartyEffect;
		}else{
			effect = GameResData.enemyPartyEffect;
		}

		const int MAX_STATE_COUNT = 9;

		for (int i = 0; i < MAX_STATE_COUNT; i++)
		{
			if (i >= effect.Length)
			{
				continue;
			}

			if (!effect[i].enable)
				continue;
			
			// GetActiveAbilityData returns null as this type, so it is a reference type;
			// assignments through `state` change the shared table entry.
			GameResData.StateEffect state = effect[i];

			//特定のキャラクターだけ上書きしたかったらここで選定（ADDアビリティ用）
			if (playCharaId != -1)
			{
				if (data.data.id != 343 && data.data.id != 103 && data.data.id != 357 && data.data.id != 354)
				{
					if (state.charaId != playCharaId)
					{
						continue;
					}
				}
			}

			// For ids 291 and 354, the slot must also carry the same effect type, so a same-id
			// slot with a different effect type is left alone.
			if (data.data.id == 291 || data.data.id == 354)	//回復オプション
			{
				if (effect[i].effectType != data.data.effectType)
				{
					continue;
				}
			}

			if (state.id == data.data.id && state.abiType == data.data.type)
			{
				// For summons: def takes effectValue2; mdef and turnHeal take effectValue;
				// knightsOfRound takes both. Any other summon effect keeps the old value.
				if (data.type == Define.eAbilityType.summon)
				{
					if (data.data.effectType == Define.eAbilityEffectType.def)
					{
						state.effectValue = data.data.effectValue2;

					}else if (data.data.effectType == Define.eAbilityEffectType.mdef){
						state.effectValue = data.data.effectValue;
					}else if (data.data.effectType == Define.eAbilityEffectType.knightsOfRound){
						state.effectValue = data.data.effectValue;
						state.effectValue2 = data.data.effectValue2;	//アビの使用回数
					}else if (data.data.effectType == Define.eAbilityEffectType.turnHeal){
						state.effectValue = data.data.effectValue;
					}
				}else{
					state.effectValue = data.data.effectValue;
				}

				//宇宙階位
				if (data.type == Define.eAbilityType.cosmos)
				{
					state.effectValue = data.data.effectValue;
					state.effectValue2 = data.data.effectValue2;
				}

				//聖装の場合の固有パラメータ処理（二重聖装）
				if (data.data.effectType == Define.eAbilityEffectType.architecturePower ||
					data.data.effectType == Define.eAbilityEffectType.architectureWizdom ||
					data.data.effectType == Define.eAbilityEffectType.architecturePrayer ||
					data.data.effectType == Define.eAbilityEffectType.architectureDefence)
				{
					state.effectValue2 = data.data.effectValue2;	//2種つき
				}

				//効果ターンのセット
				state.turn = data.data.effectTurn;
				state.count = data.data.count;
				state.isExtension = isExtension;
				state.option = option;

                thisObj.GetComponent<AbilityStateController>().SetPlayerState(i , isPlayer , data);
				return;
			}
		}
		
		//上書きがなかったら設定されているアビリティを総なめして空き最初のIDを取得
		//アビリティ（暫定処理）


		for (int i = 0; i < MAX_STATE_COUNT; i++)
		{
			if (i >= effect.Length)
			{
				continue;
			}

			if (!effect[i].enable)
				continue;
			
			//1000以上は同じのが重なる可能性が高いので、上書きだけのチェックで終わりにさせることにする
			if (data.data.type == Define.eAbilityType.premium)
			    continue;
				
			GameResData.StateEffect state = effect[i];

			if (state.abiType != data.type)
				continue;

			if (state.effectType != data.data.effectType)
				continue;

			// An id of 1000 or above on either side blocks reuse, so such abilities only overwrite
			// an exact match or take a free slot.
			if (state.id >= 1000 || data.data.id >= 1000)
				continue;
				
				// The reused slot keeps its charaId and abiType; effectValue2 is not refreshed
				// here, unlike in pass three.
				state.enable = true;
				state.id = data.data.id;
				state.turn = data.data.effectTurn;
				state.effectType = data.data.effectType;
				state.masterId = data.data.masterId;
				state.count = data.data.count;
				state.isExtension = isExtension;
				state.option = option;
				
				
			if (data.type == Define.eAbilityType.summon)
			{
				if (data.data.effectType == Define.eAbilityEffectType.def)
				{
					state.effectValue = data.data.effectValue2;
				}else{
					state.effectValue = data.data.effectValue;
				}
			}else{
				state.effectValue = data.data.effectValue;
			}
			thisObj.GetComponent<AbilityStateController>().SetPlayerState(i , isPlayer , data);
			return;
		}

		
		// Pass three fully initialises the first disabled slot, including charaId, which may be
		// -1. If no slot is free, the ability is neither stored nor shown.
		for (int i = 0; i < MAX_STATE_COUNT; i++)
		{
			if (i >= effect.Length)
			{
				continue;
			}

			if (!effect[i].enable)
			{
				GameResData.StateEffect state = effect[i];
				state.enable = true;
				state.id = data.data.id;
				state.turn = data.data.effectTurn;
				state.effectType = data.data.effectType;
				state.abiType = data.type;
				state.masterId = data.data.masterId;
				state.count = data.data.count;
				state.charaId = playCharaId;
				state.isExtension = isExtension;
				state.option = option;
				state.effectValue2 = data.data.effectValue2;
				
				
				if (data.type == Define.eAbilityType.summon)
				{
					if (data.data.effectType == Define.eAbilityEffectType.def)
					{
						state.effectValue = data.data.effectValue2;
					}else{
						state.effectValue = data.data.effectValue;
					}
				}else{
					state.effectValue = data.data.effectValue;
				}
                thisObj.GetComponent<AbilityStateController>().SetPlayerState(i, isPlayer, data);
				break;
			}
		}
	}

	//既存の数字だけを加算する
	public static void AddState(bool isPlayer , GameResData.CharaAbilityData data , int playCharaId=-1)
	{
		if (!IsSetState(data))
		{
			return;
		}

		GameResData.StateEffect[] effect;
		if (isPlayer)
		{
			effect = GameResData.playerPartyEffect;
		}else{
			effect = GameResData.enemyPartyEffect;
		}

		const int MAX_STATE_COUNT = 9;

		//特定のキャラクターだけ上書きしたかったらここで選定（ADDアビリティ用）
		for (int i = 0; i < MAX_STATE_COUNT; i++)
		{
			if (i >= effect.Length)
			{
				continue;
			}

			if (!effect[i].enable)
				continue;
			
			GameResData.StateEffect state = effect[i];
			
			if (playCharaId != -1)
			{
				if (state.charaId != playCharaId)
				{
					continue;
				}
			}

			if (state.id == data.data.id)
			{
				if (state.abiType == data.data.type)
				{
					state.effectValue += data.data.effectValue;
					
					//効果ターンのセット
					state.turn = data.data.effectTurn;
					state.count = data.data.count;

            		thisObj.GetComponent<AbilityStateController>().SetPlayerState(i , isPlayer , data);
                    return;
				}
			}
		}

		//加算対象なかったら普通にセットする
		SetState(isPlayer , data , playCharaId);
	}
	
	/// <summary>
	/// Indexes the player icon list directly by `id`, rather than searching by stored id as
	/// AddTurnNum does.
	/// </summary>
	public void SetTurnNum(int id , int turn)
	{
		playerList[id].GetComponent<AbilityStateIcon>().SetTurnNum(turn);
	}

	/// <summary>
	/// Player side only; does nothing when no shown icon holds `id`.
	/// </summary>
	public void AddTurnNum(int id , int turn)
	{
		AbilityStateIcon icon = FindIcon(true , id);
		if (icon != null)
		{
			icon.AddTurnNum(turn);
		}
	}

	/// <summary>
	/// Returns the first active icon whose stored slot id is `id`, or null.
	/// </summary>
	AbilityStateIcon FindIcon(bool isPlayer , int id)
	{
		GameObject[] list = isPlayer ? playerList : enemyList;
		for (int c = 0; c < list.Length; ++c)
		{
			if (list[c].activeSelf && list[c].GetComponent<AbilityStateIcon>().GetId() == id)
				return list[c].GetComponent<AbilityStateIcon>();
		}
		return null;
	}

	//ターン延長処理
	public static void AddTurn(bool isPlayer , int addTurnNum)
	{
		// Adds turns to the icon of every enabled slot that has a counted duration and has not
		// been extended yet. The slot's own `turn` field is left unchanged.
		GameResData.StateEffect[] effect;
		if (isPlayer)
		{
			effect = GameResData.playerPartyEffect;
		}else{
			effect = GameResData.enemyPartyEffect;
		}

		const int MAX_STATE_COUNT = 9;

		for (int i = 0; i < MAX_STATE_COUNT; i++)
		{
			if (i >= effect.Length)
			{
				continue;
			}

			if (!effect[i].enable)
				continue;

			// A turn of -1 marks an effect without a counted duration, so it is never extended.
			if (effect[i].turn < 0)
				continue;

			if (effect[i].isExtension)
				continue;

			AbilityStateIcon icon = thisObj.GetComponent<AbilityStateController>().FindIcon(isPlayer , i);
			if (icon != null)
			{
				icon.AddTurnNum(addTurnNum);
			}

			// The flag is set even when no icon was found, so each slot is extended at most once
			// until SetState writes isExtension again.
			effect[i].isExtension = true;
		}
	}

	
	//バトル終了時の処理
	public static void BattleReset()
	{
		// Does nothing before Start has run; only opponent icons are reset here.
		if (thisObj == null)
		{
			return;
		}
		thisObj.GetComponent<AbilityStateController>().MonsterReset();
	}
	
	//アクティブなアビリティかチェック
	public static bool IsActiveState(bool isPlayer ,Define.eAbilityEffectType type)
	{
		GameResData.StateEffect[] effect;
		if (isPlayer)
		{
			effect = GameResData.playerPartyEffect;
		}else{
			effect = GameResData.enemyPartyEffect;
		}

		if (effect == null)
		{
			return false;
		}

		const int MAX_STATE_COUNT = 9;

		for (int i = 0; i < MAX_STATE_COUNT; i++)
		{
			if (i >= effect.Length)
			{
				continue;
			}

			if (!effect[i].enable)
				continue;

			if (type == Define.eAbilityEffectType.all)
			{
				return true;
			}

			if (type == Define.eAbilityEffectType.singAll)
			{
				if (((int)effect[i].effectType >= 301 &&
				    (int)effect[i].effectType <= 315) ||
				    effect[i].effectType == Define.eAbilityEffectType.soulVoice)
				{
					return true;
				}
			}

			GameResData.StateEffect state = effect[i];
			
			if (state.effectType != type)
				continue;
			
			return true;
		}
		return false;
	}

	//数値情報取得
	public static float GetStateValue(bool isPlayer , Define.eAbilityEffectType type , int premValue = 0)
	{
		GameResData.StateEffect[] effect;
		if (isPlayer)
		{
			effect = GameResData.playerPartyEffect;
		}else{
			effect = GameResData.enemyPartyEffect;
		}

		if (effect == null)
		{
			return 0;
		}
		
		float value = 0;


		const int MAX_STATE_COUNT = 9;

		for (int i = 0; i < MAX_STATE_COUNT; i++)
		{
			if (i >= effect.Length)
			{
				continue;
			}

			if (!effect[i].enable)
				continue;

			GameResData.StateEffect state = effect[i];
			
			if (state.effectType != type)
				continue;
			
			if (premValue == 0)
			{
				value += state.effectValue;
			}else{
				value += state.effectValue2;
			}
		}

		return value;
	}

	//有効なアビリティデータを取得
	public static GameResData.StateEffect GetActiveAbilityData(bool isPlayer , int id)
	{
		GameResData.StateEffect[] effect;
		if (isPlayer)
		{
			effect = GameResData.playerPartyEffect;
		}else{
			effect = GameResData.enemyPartyEffect;
		}
		
		// `id` is a slot index; an index past the table end, or a disabled slot, gives null.
		if (effect.Length <= id)
		{
			return null;
		}
		if (!effect[id].enable)
		{
			return null;
		}

		return effect[id];
	}
	
	public static GameResData.StateEffect GetActiveAbilityData(bool isPlayer , Define.eAbilityEffectType type)
	{
		GameResData.StateEffect[] effect;
		if (isPlayer)
		{
			effect = GameResData.playerPartyEffect;
		}else{
			effect = GameResData.enemyPartyEffect;
		}
		
		// Scans the whole table rather than the first nine slots, and returns the first enabled
		// slot of the type.
		for (int i = 0; i < effect.Length; i++)
		{
			if (!effect[i].enable)
				continue;

			if (effect[i].effectType == type)
			{
				return effect[i];
			}
		}
		return null;
	}

	public static int GetActiveAbilityTurn(bool isPlayer , int id)
	{
		// Static wrapper that reaches the instance through `thisObj`.
		return thisObj.GetComponent<AbilityStateController>().GetActiveAbilityTurnSub(isPlayer , id);
	}

	public int GetActiveAbilityTurnSub(bool isPlayer , int id)
	{
		// Here `id` indexes the icon list directly; 0 is returned for an index past the end or a
		// hidden icon.
		if (isPlayer)
		{
			if (playerList.Length <= id)
			{
				return 0;
			}
			if (!playerList[id].activeSelf)
			{
				return 0;
			}

			return playerList[id].GetComponent<AbilityStateIcon>().GetTurn();
		}else{
			if (enemyList.Length <= id)
			{
				return 0;
			}
			if (!enemyList[id].activeSelf)
			{
				return 0;
			}

			return enemyList[id].GetComponent<AbilityStateIcon>().GetTurn();
		}
	}

	public static int GetActiveAbilityTurn(bool isPlayer , Define.eAbilityEffectType type)
	{
		return thisObj.GetComponent<AbilityStateController>().GetActiveAbilityTypeTurnSub(isPlayer , type);
	}
	
	public int GetActiveAbilityTypeTurnSub(bool isPlayer , Define.eAbilityEffectType type)
	{
		GameResData.StateEffect[] effect;
		if (isPlayer)
		{
			effect = GameResData.playerPartyEffect;
		}else{
			effect = GameResData.enemyPartyEffect;
		}

		// Only the first enabled slot of the type is used; 0 when no slot matches.
		for (int i = 0; i < effect.Length; i++)
		{
			if (!effect[i].enable)
				continue;

			if (effect[i].effectType == type)
			{
                // Reads the shown icon of the given side whose id matches the effect index.
                AbilityStateIcon icon = FindIcon(isPlayer , i);
                return (icon != null) ? icon.GetTurn() : 0;
			}
		}
		return 0;
	}

	//表示中のアビリティの数を返す
	public int GetActiveAbilityNum()
	{
		// Counts enabled entries in the whole player table; the opponent table is not counted.
		GameResData.StateEffect[] effect = GameResData.playerPartyEffect;

		int num = 0;
		for (int i = 0; i < effect.Length; i++)
		{
			if (!effect[i].enable)
				continue;

			num++;
		}

		return num;
	}
}
