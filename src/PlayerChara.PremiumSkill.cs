/*
 * Runs a player character's premium-skill phase in battle. PlayCutInPlremiumSkill marks the phase
 * as started, moves the character to the center and loads its illustration. PlayPremiumSkill then
 * builds an animation name from the job id and per-job battle state, and starts it through the
 * JobSkillController. Before that start, most jobs go through SetPremiumSkillDamage, which fills
 * an ability record from premium-skill master data, applies job-specific overrides to the effect
 * value and deals single-target or area damage; one job instead deals dice damage after the start,
 * through SetDiceDamage and InitDiceNumber. Stored random rolls and counters live in
 * QuestResData.resumeBattle, so each activation reads what the previous one left. The break and
 * adversity lookups scan tables keyed from 1 for the first row matching a cid.
 */
using UnityEngine;

//プレイヤーキャラ
public partial class PlayerChara : MonoBehaviour
{
	/// <summary>
	/// アビリティチャージ数表示処理
	/// </summary>
	/// <param name="addNum"></param>
	/// <param name="isPremium"></param>
	private void SetAbilityChargeNum(int addNum, bool isPremium)
	{
		// Each call shows the indicator, resets its label color, writes addNum as text and replays
		// the recovery animation.
		gobjAbilityCharge.SetActive(true);
		gobjAbilityCharge.GetComponentInChildren<UILabel>().color = defaultAbiColor;
		gobjAbilityCharge.GetComponentInChildren<UILabel>().text = addNum.ToString();
		(gobjAbilityCharge.GetComponentInChildren<UILabel>()).GetComponent<Animation>().Play("ChargeRecoveryNumber");

		//プレミアムスキル発動時と、通常ゲージが発動時でそれぞれ表示部分をずらす
		if (isPremium)
		{
			// During a premium skill the indicator follows the character's current local position,
			// offset by (48, 64) with z kept. A character at (10, 20) puts it at (58, 84).
			Vector3 pos = gameObject.transform.localPosition;
			pos.x += 48; //プレミアムスキル発動中背景オフセット位置
			pos.y += 64;
			gobjAbilityCharge.transform.localPosition = pos;
		}
		else
		{
			// Otherwise x, y and z are all overwritten: the default slot position for mId plus
			// (32, 64), with z forced to -5. The current position only serves as a container.
			Vector3 pos = gameObject.transform.localPosition;
			pos.x = PlayerCharaController.charaDefaultPos[mId, 0] + 32;
			pos.y = PlayerCharaController.charaDefaultPos[mId, 1] + 64;
			pos.z = -5;
			gobjAbilityCharge.transform.localPosition = pos;
		}
	}


	//エンドフェイズ終了チェック
	public bool IsEndPhaseEnd()
	{
		//エンドフェイズ中の状態変化エフェクトを監視
		if (gobjStateHitEffect.GetComponent<StateHitEffectController>().IsPlaying())
		{
			// The end phase counts as finished only once the state-hit effect stops playing;
			// nothing else is checked.
			return false;
		}
		return true;
	}

	//デバフ状態の取得
	public PlayerCharaDebuffController.DebuffData[] GetDebuffData()
	{
		// Forwards to the debuff controller, looking the component up again on each call.
		return gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataAll();
	}

	//デバフ状態の指定取得
	public PlayerCharaDebuffController.DebuffData GetDebuffDataOne(Define.eStateEffectId state)
	{
		return gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(state);
	}

	//毒スリップダメージ値の取得
	public int GetSlipDamage()
	{
		// Returns param0 of the slip entry as the debuff controller gives it; whether slip is
		// active is not checked here.
		return gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.slip).param0;
	}

	//防御強化効果を持っているか判定（ジョブ依存と追加効果があるので、専用判定配置）
	public bool IsGuardSkillBonus()
	{
		//まずは追加効果判定
		bool isDebuff = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.shieldOfLight);
		// The shieldOfLight buff grants the guard bonus on its own, whatever the job or premium
		// state.
		if (isDebuff)
		{
			return true;
		}

		//プレミアムスキル中の場合
		int jobId = GameResData.player[mId].jobId;		//ジョブ
		// Without that buff, the bonus holds only while this character's premium skill is playing
		// and its job id is 102.
		if (mIsPlayPremiumSkill && jobId == 102)
		{
			return true;
		}
		return false;
	}

	//ダメージモーションを再生します。（外部呼び出し用）
	public void SetDamageMotion()
	{
		// A character hidden by either its own flag or the BattleCharaCommon flag skips the damage
		// animation entirely.
		if (mIsHide)
		{
			return;
		}
		if (gameObject.GetComponent<BattleCharaCommon>().IsHide)
		{
			return;
		}
		// mIsAnimDefault is set after the change; PlayPremiumSkill sets the same flag after
		// starting its animation.
		ChangeAnim(EAnim.Damage);
		mIsAnimDefault = true;
	}

	//プレミアムスキルフェイズの入り
	//プレミアムスキルフェイズは、プレミアムスキルが判定上ONの状態で、発動可能→発動→フェイズ終了の一塊とする
	public void PlayCutInPlremiumSkill()
	{
		//プレミアムスキルが無効ならこの関数に入った時点で止める
		if (!GameResData.player[mId].premiumData.enable)
		{
			// A disabled premium skill returns before any counter, flag or position below is
			// touched.
			return;
		}

		// Resets the message counter that several job branches in PlayPremiumSkill and
		// SetPremiumSkillDamage later fill.
		mPremMsgCnt = 0;

		//プレミアムスキル中の状態更新
		mPremiumSkillState = 1;
		// IsGuardSkillBonus reads mIsPlayPremiumSkill, so job 102's guard bonus starts from this
		// point.
		mIsPlayPremiumSkill = true;

		// The object is activated before ChangeAnim, so the In animation starts on an active
		// object.
		gameObject.SetActive(true);
		ChangeAnim(EAnim.In);

		//アニメーションに追従させるため、プレイヤーキャラ位置を調整する（デフォルト中心点）
		gobjCharaPosition.transform.localPosition = new Vector3(0, 0, 0);

		//プレミアムスキルコンテナ呼び出し
		gobjPremiumSkill.SetActive(true);
		// The container sits at the local origin, matching the zeroed inner character position
		// above.
		gobjPremiumSkill.transform.localPosition = new Vector3(0, 0, 0);

		//BattleField表示部で少し手前に表示されるためフラグ切り替え
		mIsBattleField = true;

		int jobId = GameResData.player[mId].jobId;		//ジョブ
		// Loads this job's illustration before PlayPremiumSkill runs.
		AssetLoader.LoadIllust(jobId);//プレミアムスキル用のイラストを読み込み

		//中央にキャラクタを寄せるが、ジョブ依存でY移動が必要になる
		Vector3 pos = gameObject.transform.localPosition;
		// Jobs 196 and 316 are placed 48 units above the center point; all other jobs go to the
		// exact center. Z keeps its current value in both cases.
		if (jobId == 196 || jobId == 316)
		{
			//浮遊キャラクターの場合はY移動をさせておく
			gameObject.transform.localPosition = new Vector3(PlayerCharaController.charaCenterPos[0], PlayerCharaController.charaCenterPos[1] + 48, pos.z);
		}
		else
		{
			//通常のキャラクターをプレミアムスキル発動地点までリポジションさせる
			gameObject.transform.localPosition = new Vector3(PlayerCharaController.charaCenterPos[0], PlayerCharaController.charaCenterPos[1], pos.z);
		}

		// Job 354 overrides the zeroed inner position with 500 units to the right and hides its
		// aura object.
		if (jobId == 354)
		{
			gobjCharaPosition.transform.localPosition = new Vector3(500, 0, 0);
			gobjCosmosAura.SetActive(false);
		}

		//中断フラグの更新
		mPlayCaInterrupt = false;

		//プレミアムスキル発動回数を加算
		QuestResData.resumeBattle.premiumSkillCnt += 1;

		//マルチプレイの場合はセットキューに現在プレイヤー番号、行動の種類の情報を入れる
		if (GameResData.questData.isMulti)
		{
			//マルチプレイネットワーク管理クラスの呼び出し
			PffMultiPlay.PffmpManager netManager = PffMultiPlay.PffmpManager.GetPffmpManager();
			// In multiplayer, queues a premium-skill action for this player id, sent through the
			// server to all clients.
			netManager.AddQueuePlayerA(mId, PffMultiPlay.ePffmpAction.PremiumSkill, PhotonTargets.AllViaServer);
		}

		//マトック用
		mPremSelectId = -1;
		// mPremSelectId goes back to -1 at every phase start.
		Utility.Log("PlayPremiumSkill : " + GameResData.player[mId].premiumData.name + " : " + mId);
	}

	//プレミアムスキル再生
	public void PlayPremiumSkill()
	{
		// branch picks the animation variant and is also passed to SetPremiumSkillDamage or
		// SetDiceDamage; most jobs leave it at 0.
		int branch = 0;
		int jobId = GameResData.player[mId].jobId;		//ジョブ

		// Default name: the job id padded to three digits plus "1", so job 90 gives
		// "AbiStart_Prem_0901_Control". Job blocks below overwrite it, and a later block wins over
		// an earlier one for the same job.
		string anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_Control";

		// 怒りゲージ分岐（アーシェラ）の場合は怒りゲージによって分岐を入れる
		if (jobId == 90)
		{
			// Job 90 defaults to branch 1 and drops to 0 only when break is active and the break
			// rate is below param0 percent. With param0 50 and rate 0.3, the name becomes
			// "AbiStart_Prem_0901_00_Control".
			branch = 1;
			if (BreakGauge.IsBreakActive(true))
			{
				float nowRate = BreakGauge.GetBreakRate();
				if (nowRate < GameResData.player[mId].premiumData.param0 / 100.0f)
				{
					branch = 0;
				}
			}
			anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + branch.ToString("00") + "_Control";
		}

		// 怒りゲージ分岐(サラ)の場合は怒りゲージによって分岐を入れる
		if (jobId == 245)
		{
			// Only the animation depends on the break state here: branch goes back to 0
			// afterwards, so damage uses the default branch.
			if (BreakGauge.IsBreakActive(false))
			{
				branch = 1;
			}
			anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + branch.ToString("00") + "_Control";
			branch = 0;
		}

		//サイコロの目でアニメ変更があるか判定
		if (jobId == 59)
		{
			//リダス
			int masterId = GameResData.player[mId].masterId;
			// Job 59 scans all premium skills for the entry with skill id 1 and this character's
			// cid. If none matches, the default-constructed entry is used.
			m_unit_character charaData = MasterData.UnitCharacterData[masterId];
			m_unit_premium_skill premData = new m_unit_premium_skill();
			foreach (m_unit_premium_skill data in MasterData.UnitPremiumSkill.Values)
			{
				if (charaData.Cid == data.Cid && data.SkillId == 1)
				{
					premData = data;
					break;
				}
			}

			// The roll stored by the previous activation decides: a value above the entry's Rate
			// gives branch 1. A new roll from 0 to 99 is then stored for next time.
			branch = 0;
			//1つ目のサイコロが排他率より大きい場合は分岐を1にする
			if (QuestResData.resumeBattle.premSkillRandomAll[mId][0] > premData.Rate)
			{
				branch = 1;
			}
			QuestResData.resumeBattle.premSkillRandomAll[mId][0] = Random.Range(0, 100);
			anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + branch.ToString("00") + "_Control";
		}

		if (jobId == 94)
		{
			//3つ目のダイスがある場合は分岐に利用する
			branch = 0;
			// InitDiceNumber leaves slot 2 at -1 unless it rolled a third die. The branch set here
			// later makes SetDiceDamage use two dice (branch 0) or three (branch 1).
			if (QuestResData.resumeBattle.premSkillRandomAll[mId][2] != -1)
			{
				branch = 1;
			}
			anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + branch.ToString("00") + "_Control";
		}

		//ヴァヌ（集中状態チェック分岐）
		if (jobId == 240)
		{
			branch = 0;
			// Job 240 takes branch 1 while break is active; SetPremiumSkillDamage checks the same
			// state for its area attack.
			if (BreakGauge.IsBreakActive(true))
			{
				branch = 1;
			}
			anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + branch.ToString("00") + "_Control";
		}

		//グンジャ(準備中チェック分岐）
		if (jobId == 314)
		{
			branch = 0;
			// Job 314 uses variant 01 while the psSummon buff is set.
			if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.psSummon))
			{
				branch = 1;
			}
			anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + branch.ToString("00") + "_Control";
		}

		// マトック（ターゲット敵の、使用するスキルの回数取得）
		if (jobId == 61)
		{
			int masterId = GameResData.player[mId].masterId;
			// Job 61 first clears the target. The key is size * 6 plus a count from 0 to 5, so
			// each size gets six variants. Size 1 with count 2 gives key 8 and
			// "AbiStart_Prem_0611_08_Control". premiumData is then replaced by entry count + 1,
			// and its rate becomes the death rate.
			SetTarget(null, false);

			int selNum = GetSketchAbiCount();

			// 対象のサイズを取得する
			int size = gobjTargetObject.GetComponent<Enemy>().GetSize();

			// サイズ * 6 + 使用アビ回数 = 分岐IDになる
			int key = size * 6 + selNum;

			Material mate = gobjTargetObject.GetComponent<Enemy>().GetMaterial();
			// The effect reuses the target enemy's material.
			gobjPremiumSkill.GetComponent<JobSkillController>().ChangeMonsterMaterial(mate);

			anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + key.ToString("00") + "_Control";
			GameResData.player[mId].premiumData.Set(GetPremiumSkillData(selNum + 1, masterId));
			mPremDeathRate = GameResData.player[mId].premiumData.rate;
			branch = selNum;
		}

		//以下のジョブIDでは演出だけ入っている00アニメに変更する
		switch (jobId)
		{
			// These jobs always end on the 00 variant, overriding any branch name set above, for
			// example for job 57.
			case 35: // マーク
			case 37: // レーギャルン
			case 191: // ニナ
			case 47: // 社長-マイ
			case 250: // ラムザ
			case 57: // リオンシュタイン
			case 50: // ビゴー＋フェイス
			case 235: // リンナ
			case 168: // エリア＋ジャック
			case 52: // タミダ
			case 310: // ネイサー
			case 269: // ヌック
			case 70: // アルトマイネ
			case 241: // ハルトヴィン
			case 260: // ブリラントダガー
			case 109: // ユシス
			case 112:
			case 44: // ジト
			case 357:  // ベリアス
			case 68:  // サロメ
			case 389: // トルナード
			case 354: // コスモス
				anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_00_Control";
				break;
		}

		//プレミアムスキルフェイズ発動時の背景演出がアニメーションで分岐する場合
		if (jobId == 291)
		{
			// Job 291 uses the memento type, as a number, as its variant.
			int num = (int)QuestResData.memento.type;
			anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + num.ToString("00") + "_Control";
		}

		//ヒルダ（エンカレッジ）
		if (jobId == 315)
		{
			//前対象のIDを取得する（無い場合は自分に）
			mPraiseBeforeId = QuestResData.resumeBattle.premEnCourageId;
			// Job 315 reads the previous encourage target; -1 means none and falls back to this
			// character. Variant 01 plays when the previous target is another character. The next
			// target is stored for the following activation, and a different previous target has
			// its display cleared.
			if (mPraiseBeforeId == -1)
			{
				mPraiseBeforeId = mId;
			}

			CharacterLoader.CharaData beforeChara;
			beforeChara = CharacterLoader.GetData(mPraiseBeforeId);

			//演出に利用するキャラを前対象に変更
			gobjPremiumSkill.GetComponent<JobSkillController>().SetMaterial(beforeChara.baseMaterial, null, null);

			anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + ((mId != mPraiseBeforeId) ? ("01") : ("00")) + "_Control";

			//今回のターゲットIDを取得
			QuestResData.resumeBattle.premEnCourageId = gobjPlayerController.GetComponent<PlayerCharaController>().GetEnCourageId(mId, mPraiseBeforeId);

			//前対象がIDと違う場合は、前対象の表示解除を実行
			if (mId != mPraiseBeforeId)
			{
				gobjPlayerController.GetComponent<PlayerCharaController>().OutCHaracterLow(mPraiseBeforeId);
			}
		}

		//ノクターン
		if (jobId == 206)
		{
			// Job 206 hands off to PlayNocturne and returns before the controller Set call, the
			// state resets and the skill-id record at the end.
			PlayNocturne();
			return;
		}

		// Job 70 only resets the controller position. The jobs listed below also skip
		// SetPremiumSkillDamage here; job 94 deals its damage after Set instead. All other jobs
		// deal damage now with branch.
		if (jobId == 70)
		{
			//アルトの場合は、構え解除位置補正アニメーションを配置
			gobjPremiumSkill.GetComponent<JobSkillController>().ResetPosition();
		}
		else
		{
			switch (jobId)
			{
				case 65:
				case 45:
				case 57:
				case 235:
				case 94:
				case 168:
				case 52:
				case 269:
				case 274:
				case 63:
				case 249:
				case 92:
				case 109:
				case 242:
				case 254:
				case 68:
				case 314:
				case 291:
				case 388:
					break;
				default:
					SetPremiumSkillDamage(branch, null);//0だとアビ演出ナシになるおそれがあるので注意
					break;
			}
		}

		if (jobId == 354)
		{
			// Job 354 records that its cosmos skill has played this battle.
			QuestResData.resumeBattle.isPlayCosmosSkill = true;
		}

		//プレッシャー
		if (MasterData.UnitPremiumStatus != null && jobId == 254)
		{
			// Job 254 uses current HP minus 1, floored at 0, as both message count and party
			// bonus: 5 HP gives 4, and 1 HP gives 0.
			int hp = HpController.GetNowHp() - 1;
			if (hp < 1)
			{
				hp = 0;
			}
			mPremMsgCnt = hp;
			SetPremiumPartyBonus(true, hp);
		}

		//ロンネフェルト・ネプシス（ターゲットリセット）
		if (jobId == 52 || jobId == 274)
		{
			// Jobs 52 and 274 clear the target after this point.
			SetTarget(null, false);
		}

		//ミウ
		if (jobId == 249)
		{
			// Job 249 sets the quickDraw state with a value of 1.
			SetDebuffState(Define.eStateEffectId.quickDraw, 1, 0, 0, 0);
		}

		//リィーヤ（盗んだギル判定）
		if (jobId == 261)
		{
			// Job 261 defaults to count 0 with variant 01. In exa quests the count is 2.
			// Otherwise, when the target check is false and the steal total is still below param1,
			// it plays variant 00 with count 1 and raises both counters. At the cap the count is
			// 2. A true target check keeps 0 with variant 01.
			mPremMsgCnt = 0;
			anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_01_Control";
			if (GameResData.questData.isExa)
			{
				mPremMsgCnt = 2;
			}
			else if (!gobjTargetObject.GetComponent<Enemy>().IsLiveFastOrNotEndAction())
			{
				//ギル上限値判定
				if (QuestResData.gilStealTotal < GameResData.player[mId].premiumData.param1)
				{
					anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_00_Control";
					mPremMsgCnt = 1;
					QuestResData.resumeBattle.premCount[mId]++;
					QuestResData.gilStealTotal++;
				}
				else
				{
					mPremMsgCnt = 2;
				}
			}
		}

		//ネル（ターゲット状態によって数値変更）
		if (jobId == 124)
		{
			// Job 124 with memento type 0 plays variant 02 and changes no counters. Otherwise a
			// false IsLiveFast gives variant 01 and adds Param1[0], and a true one gives 00 and
			// adds Param0[0], to both the frog total and premCount.
			if ((int)QuestResData.memento.type == 0)
			{
				//メメリをセットしていない場合はカエル判定なし
				anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_02_Control";
			}
			else
			{
				m_unit_premium_skill skillData = GetPremiumParam(1);

				if (!gobjTargetObject.GetComponent<Enemy>().IsLiveFast())
				{
					anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_01_Control";
					QuestResData.frogTotal += skillData.Param1[0];
					QuestResData.resumeBattle.premCount[mId] += skillData.Param1[0];
				}
				else
				{
					anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_00_Control";
					QuestResData.frogTotal += skillData.Param0[0];
					QuestResData.resumeBattle.premCount[mId] += skillData.Param0[0];
				}
			}
		}

		// ソフィア(ブレイクダメージ)
		if (MasterData.UnitPremiumBreak != null)
		{
			if (jobId == 101)
			{
				// Jobs 101 and 100 use the break damage value minus 2 as their variant, so a table
				// value of 3 selects "_01_".
				int damageNum = GetPremiumBreakDamage(GameResData.player[mId].cid, -1) - 2;
				anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + damageNum.ToString("00") + "_Control";
			}
			//環ソフィア(ブレイクダメージ)
			if (jobId == 100)
			{
				int damageNum = GetPremiumBreakDamage(GameResData.player[mId].cid, -1) - 2;
				anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + damageNum.ToString("00") + "_Control";
			}
		}

		//上級発動回数取得（ミアレン）
		if (jobId == 115)
		{
			// Job 115 maps excellentNum through GetPremiumSkillNumData to pick its variant.
			int num = QuestResData.resumeBattle.excellentNum;
			int resultNum = (int)GetPremiumSkillNumData(num);
			anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + resultNum.ToString("00") + "_Control";
		}

		//ランダム分岐の数値
		int rnd = 100;
		// Jobs 250, 109 and 68 pass 101 instead of 100 as the first argument of Set below.
		if (jobId == 250 || jobId == 109 || jobId == 68)
		{
			rnd = 101;
		}

		//メメリデータによるプレミアムスキル切り替え
		if (jobId == 86)
		{
			int num = (int)QuestResData.memento.type;
			anim = "AbiStart_Prem_" + jobId.ToString("000") + "1_" + num.ToString("00") + "_Control";
		}

		// If Set fails, the method returns before job 94's dice damage, the resets below and the
		// skill-id record.
		bool result = gobjPremiumSkill.GetComponent<JobSkillController>().Set(rnd, anim, Vector3.zero, Vector3.zero, false, false, true);

		//プレミアムスキルが正常発動しなければ強制終了
		if (!result)
		{
			return;
		}

		// Job 94's damage comes only after its animation has started.
		if (jobId == 94)
		{
			//ジュリウス
			SetDiceDamage(branch);
		}


		// The counters and targets used by job-specific handlers during the animation start clean
		// for each activation.
		mIsAnimDefault = true;

		//リダス用特殊処理
		mAttackCnt = 0;

		mIsMultiTarget = false;

		//バドフォル用特殊処理
		mTagCnt = 0;
		mTagMotionId = 0;
		mTagDebuffId = 0;

		// Clears the cached enemy list; the skill's master id is then appended to this turn's
		// record.
		gobjEnemyObjects = null;

		//特殊処理フラグ
		mIsNotBack = false;

		//発動スキルをリソースに記録
		QuestResData.exaTurnData.characteristic_skill_id_list.Add(GameResData.player[mId].premiumData.master_id);
	}

	//アビリティ選択数の取得（マトック用）
	private int GetSketchAbiCount()
	{
		// Maps the target's charge count: 6→0, 3→1, 2→2, 1→3, 0→4, and any other value (4, 5, 7,
		// negative) →5. The result serves as both the key part and the entry offset for job 61.
		int num = gobjTargetObject.GetComponent<Enemy>().GetAbilityChargeCount();
		switch (num)
		{
			case 6:
				return 0;
			case 3:
				return 1;
			case 2:
				return 2;
			case 1:
				return 3;
			case 0:
				return 4;
			default:
				return 5;
		}
	}

	//アビリティ発動時のダイス数値計算（ジュリウス用）
	public void InitDiceNumber()
	{
		// Looks up entry 0 for this master id; the object created first is simply replaced.
		int masterId = GameResData.player[mId].masterId;
		m_unit_premium_skill data = new m_unit_premium_skill();
		data = GetPremiumSkillData(0, masterId);
		// Every slot becomes -1, so an unrolled third die (and any later slot) reads as absent.
		for (int i = 0; i < QuestResData.resumeBattle.premSkillRandomAll[mId].Length; i++)
		{
			QuestResData.resumeBattle.premSkillRandomAll[mId][i] = -1;
		}

		//ランダム生成
		QuestResData.resumeBattle.premSkillRandomAll[mId][0] = Random.Range(0, 6);
		// Dice values run from 0 to 5 and stand for faces 1 to 6.
		QuestResData.resumeBattle.premSkillRandomAll[mId][1] = Random.Range(0, 6);

		//排他判定
		if (Random.Range(0, 100) > data.Rate)
		{
			// A third die is rolled only when a 0–99 roll exceeds Rate; with Rate 70 that is rolls
			// 71 to 99, 29 in 100.
			QuestResData.resumeBattle.premSkillRandomAll[mId][2] = Random.Range(0, 6);
		}
	}

	//アビリティ発動時のダイス数値計算（ジュリウス用）
	private void SetDiceDamage(int id)
	{
		// Builds a premium damage record from the master entry of the current premium id: area,
		// damage type, eight attribute slots, flying flag, and a hit rate of 100. Param0[0]
		// becomes the death rate.
		int breakId = GameResData.player[mId].premiumData.master_id;	// 押したブレイクのID
		m_unit_premium_skill breakData = MasterData.UnitPremiumSkill[breakId];

		GameResData.CharaAbilityData pre_abiData = new GameResData.CharaAbilityData();
		SetTarget(null, false);
		pre_abiData.data.attackType = Define.eAbilityAttackType.premium;			// アビリティ攻撃タイプ
		pre_abiData.data.effectType = Define.eAbilityEffectType.damage;				// 効果タイプ
		pre_abiData.data.effectArea = breakData.DamageArea;							// 効果範囲
		pre_abiData.data.effectRate = 100;											// 効果（命中率）
		pre_abiData.data.damageType = breakData.DamageType;									// ダメージ属性
		for (int i = 0; i < 8; i++)
		{
			pre_abiData.data.attr[i] = breakData.Attr[i];							// 攻撃属性（耐性換算）のスロット
		}
		pre_abiData.data.attrFly = breakData.AttrFly;									// 飛行特効
		mNowAttackType = breakData.DamageArea;

		pre_abiData.type = Define.eAbilityType.premium;
		mPremDeathRate = breakData.Param0[0];											//即死率代入

		// ダイスが同じ目ならヒットレートを上げ、目の合計にヒットレートとダメージ率を掛ける
		int dice1 = QuestResData.resumeBattle.premSkillRandomAll[mId][0];
		int dice2 = QuestResData.resumeBattle.premSkillRandomAll[mId][1];
		int dice3 = QuestResData.resumeBattle.premSkillRandomAll[mId][2];

		//ダメージ率
		int dam = GameResData.player[mId].premiumData.damage;

		// Two dice: +2 turns the 0–5 values into faces, and a matching pair doubles the result.
		// Rolls 2 and 2 with damage 10 give (2+2+2)*2*10 = 120.
		if (dice3 == -1)
		{
			// ダイスの数２
			int hitRate = 1;
			if (dice1 == dice2)
			{
				hitRate++;
			}
			pre_abiData.data.effectValue = (dice1 + dice2 + 2) * hitRate * dam;
		}
		else
		{
			// ダイスの数３
			int hitRate = 1;

			// 目が3つ同時の場合はヒットレート+2、2つ同時だと+1
			if (dice1 == dice2)
			{
				// Each die is compared only against the ones still unmatched, so hitRate ends at 3
				// for three matching dice, 2 for one pair and 1 otherwise.
				hitRate++;
				if (dice1 == dice3)
				{
					hitRate++;
				}
			}
			else if (dice1 == dice3)
			{
				hitRate++;
			}
			else
			{
				if (dice2 == dice3)
				{
					hitRate++;
				}
			}

			// Rolls 1, 4, 1 with damage 10 give hitRate 2 and (1+4+1+3)*2*10 = 180.
			pre_abiData.data.effectValue = (dice1 + dice2 + dice3 + 3) * hitRate * dam;
		}

		DamageController.PlayerAttackData attackData = new DamageController.PlayerAttackData();
		// Uses rate 1.0 without mini break and applies the result directly with critical forced
		// off, followed by a premium counter check; attackData stays a fresh default.
		DamageController.DamageData damageData = DamageController.CalcPremiumValue(pre_abiData, gameObject, gobjTargetObject, 1.0f, false);

		mDamageParam[0].damage = damageData.damageNum;
		mDamageParam[0].isCritical = false;
		mDamageParam[0].type = damageData.param;
		gobjTargetObject.GetComponent<Enemy>().SetDamageFast(damageData.damageNum, attackData, damageData.param);
		gobjTargetObject.GetComponent<Enemy>().CounterCheck(gameObject, Enemy.eCounterType.Premium, attackData);

		// The dice animation shows the rolls just used (two for id 0, three otherwise). Then
		// InitDiceNumber rerolls, so the next PlayPremiumSkill branches on new dice.
		mPremDamageCnt = 0;
		//サイコロ目数値扱っているクラスに代入するための命令
		if (id == 0)
		{
			gobjPremiumSkill.GetComponentInChildren<PremDiceController>().PlayTwo(dice1, dice2);
		}
		else
		{
			gobjPremiumSkill.GetComponentInChildren<PremDiceController>().PlayThree(dice1, dice2, dice3);
		}

		//次回用のダイスを振り直す
		InitDiceNumber();
	}


	//アビリティ発動時のダメージ計算
	private void SetPremiumSkillDamage(int id, GameObject tag = null)
	{
		// Starts from the premium id's master entry with premiumData.damage as the effect value;
		// the job blocks below override parts of it. tag null targets through SetTarget(null,
		// false).
		GameResData.CharaAbilityData abiData = new GameResData.CharaAbilityData();
		int jobId = GameResData.player[mId].jobId;
		int premId = GameResData.player[mId].premiumData.master_id;
		m_unit_premium_skill masterData = MasterData.UnitPremiumSkill[premId];

		//ジャック（怒りゲージ分岐時は次のスキルデータを使用）
		if (jobId == 64 && id == 1)
		{
			// Job 64 on branch 1 uses entry premId + 1, which must exist in the dictionary.
			masterData = MasterData.UnitPremiumSkill[premId + 1];
		}
		
		SetTarget(tag, false);		//単体指定
		abiData.data.effectValue = GameResData.player[mId].premiumData.damage;
		abiData.data.attackType = Define.eAbilityAttackType.premium;			// アビリティ攻撃タイプ
		abiData.data.effectType = Define.eAbilityEffectType.damage;				// 効果タイプ
		abiData.data.effectArea = masterData.DamageArea;						// 効果範囲
		abiData.data.effectRate = 100;											// 効果（命中率）
		abiData.data.damageType = masterData.DamageType;						// ダメージ属性
		for (int i = 0; i < 8; i++)
		{
			abiData.data.attr[i] = masterData.Attr[i];							// 攻撃属性（耐性換算）のスロット
		}
		abiData.data.attrFly = masterData.AttrFly;								// 飛行特効
		mNowAttackType = masterData.DamageArea;

		abiData.type = Define.eAbilityType.premium;
		mPremDeathRate = masterData.Param0[0];									//即死率代入

		//アーシェラ（ミニブレイク）
		if (jobId == 90 && id == 1)
		{
			abiData.data.effectValue = GameResData.player[mId].premiumData.param1;
		}

		//ジャック（怒りゲージ分岐）
		if (jobId == 64 && id == 1)
		{
			abiData.data.effectValue = masterData.DamageNum[0];
		}

		//ソフィア
		if (jobId == 52 && id == 1)
		{
			abiData.data.effectValue = GameResData.player[mId].premiumData.param0;
		}

		//カティ専用 最大HPの割合を攻撃力にする
		if (jobId == 70 && id == 1)
		{
			// Job 70 on branch 1 uses param0 percent of the max HP of player mLastMemoriaId; 25
			// with 8000 HP gives 2000.
			float rate = GameResData.player[mId].premiumData.param0 / 100.0f;			//XXパーセント
			abiData.data.effectValue = GameResData.player[mLastMemoriaId].maxHp * rate;
		}

		//マトック
		if (jobId == 59)
		{
			// Job 59 takes value, area and attributes from entry id + 1 for its master id, while
			// the damage type stays from the first entry.
			int masterId = GameResData.player[mId].masterId;
			m_unit_premium_skill animdata = new m_unit_premium_skill();

			// 分岐IDに応じたスキルデータを取得
			animdata = GetPremiumSkillData(id + 1, masterId);

			abiData.data.effectValue = animdata.DamageNum[0];
			abiData.data.effectArea = animdata.DamageArea;
			for (int i = 0; i < 8; i++)
			{
				abiData.data.attr[i] = animdata.Attr[i];							// 攻撃属性（耐性換算）のスロット
			}
			mNowAttackType = animdata.DamageArea;
		}
		else if (jobId == 94)
		{
			//ジュリウス
			int masterId = GameResData.player[mId].masterId;
			m_unit_premium_skill animdata = new m_unit_premium_skill();

			// 基本スキルのデータを探して取得
			animdata = GetPremiumSkillData(0, masterId);

			// Job 94 takes value, area and attributes from entry 0 for its master id.
			abiData.data.effectValue = animdata.DamageNum[0];
			abiData.data.effectArea = animdata.DamageArea;
			for (int i = 0; i < 8; i++)
			{
				abiData.data.attr[i] = animdata.Attr[i];							// 攻撃属性（耐性換算）のスロット
			}
			mNowAttackType = animdata.DamageArea;
		}
		//グンジャ（回数計算）
		if (jobId == 29)
		{
			int num = QuestResData.resumeBattle.premCount[mId];
			// Job 29 adds param0 per counted activation, capped at param1: damage 100, param0 20,
			// count 3 and cap 150 give 160, then 150.
			abiData.data.effectValue += GameResData.player[mId].premiumData.param0 * num;
			//上限値判定
			if (abiData.data.effectValue > GameResData.player[mId].premiumData.param1)
			{
				abiData.data.effectValue = GameResData.player[mId].premiumData.param1;
			}
		}

		//沙羅（ターンダメージ合計の割合）
		if (jobId == 191 && id == 1)
		{
			// Job 191 on branch 1 uses param0 percent of this turn's damage total.
			abiData.data.effectValue = QuestResData.turnDamageTotal * (GameResData.player[mId].premiumData.param0 / 100.0f); //割合ダメージに変更
		}

		//セシル（行動×数値）
		if (jobId == 57 && id == 1)
		{
			int num = QuestResData.resumeBattle.premCount[mId];
			// Job 57 on branch 1 adds param2 per counted activation.
			abiData.data.effectValue += GameResData.player[mId].premiumData.param2 * num;
		}

		//ぎんじ（自身のHP値）
		if (jobId == 181)
		{
			// Job 181 uses its own current HP.
			abiData.data.effectValue = HpController.GetNowHp();
		}

		//ファウ（キャラMaxHP）
		if (jobId == 32)
		{
			// Job 32 uses its max HP multiplied by param2.
			abiData.data.effectValue = GameResData.player[mId].maxHp * GameResData.player[mId].premiumData.param2;
		}

		//逆境参照できているか判定
		if (MasterData.UnitPremiumAdversity != null)
		{
			//スヴィン,ガーネット
			if (jobId == 127)
			{
				// true compares the current HP percentage against the table and false compares max
				// HP; see GetPremiumAdversityDamage.
				abiData.data.effectValue = GetPremiumAdversityDamage(GameResData.player[mId].cid, true);
			}
			//環スヴィン・ガーネット
			else if (jobId == 196)
			{
				abiData.data.effectValue = GetPremiumAdversityDamage(GameResData.player[mId].cid, false);
			}
			//ルビウス
			else if (jobId == 113)
			{
				abiData.data.effectValue = GetPremiumAdversityDamage(GameResData.player[mId].cid, false);
			}
			//シャイス・ネプシス
			else if (jobId == 326)
			{
				abiData.data.effectValue = GetPremiumAdversityDamage(GameResData.player[mId].cid, true);
			}
			//グギルン
			else if (jobId == 116)
			{
				abiData.data.effectValue = GetPremiumAdversityDamage(GameResData.player[mId].cid, true);
			}
			//スカブ
			else if (jobId == 389 && id == 1)
			{
				abiData.data.effectValue = GetPremiumAdversityDamage(GameResData.player[mId].cid, true);
			}

			//スノストハンドオブフェイト
			if (jobId == 264)
			{
				//残りHP判定
				float nowHp = HpController.GetNowHp() - 1;
				// Job 264 passes current HP minus 1, floored at 0, to its table lookup.
				if (nowHp < 1)
				{
					nowHp = 0;
				}
				abiData.data.effectValue = GetPremiumAdversitySnowStormDamage(GameResData.player[mId].cid, nowHp);
			}
		}


		//ブレイク参照できているか判定
		if (MasterData.UnitPremiumBreak != null)
		{
			//ジト
			if (jobId == 272)
			{
				// Job 272 takes the break table value as damage, while job 87 writes that value
				// into param0 instead.
				abiData.data.effectValue = GetPremiumBreakDamage(GameResData.player[mId].cid, -1);
			}
			//グランドマスター
			if (jobId == 87)
			{
				GameResData.player[mId].premiumData.param0 = GetPremiumBreakDamage(GameResData.player[mId].cid, -1);
			}
		}

		//コスモスプレミアム
		if (MasterData.UnitPremiumCosmos != null)
		{
			//全属性同じ参照テーブルはここへ追加する
			switch (jobId)
			{
				// オールトランスファー
				case 343:
					// Job 343 uses the branch id as its damage type.
					abiData.data.damageType = id;
					abiData.data.effectValue = GetPremiumCosmosDamage(GameResData.player[mId].cid);
					QuestResData.resumeBattle.isPlayCosmosSkill = true;
					break;

				//全属性攻撃
				case 341:
				case 342:
				case 345:
					abiData.data.effectValue = GetPremiumCosmosDamage(GameResData.player[mId].cid);
					QuestResData.resumeBattle.isPlayCosmosSkill = true;
					break;
			}
		}

		//マクラウド
		if (jobId == 86)
		{
			// Job 86 replaces masterData itself, so the DamageLimit check near the end reads this
			// entry.
			masterData = GetSynchroDriveDamage();
			abiData.data.effectValue = masterData.DamageNum[0];
			abiData.data.damageType = masterData.DamageType;
		}

		//トピット
		if (jobId == 99)
		{
			// Jobs 99, 308 and 331 map a counter through GetPremiumSkillNumData.
			int num = QuestResData.resumeBattle.leaderSkillCnt[mId];
			abiData.data.effectValue = GetPremiumSkillNumData(num);
		}

		//カペラ
		if (jobId == 308)
		{
			int num = QuestResData.resumeBattle.avoidCnt[mId];
			abiData.data.effectValue = GetPremiumSkillNumData(num);
		}

		//クレット
		if (jobId == 331)
		{
			int num = QuestResData.resumeBattle.premCount[mId];
			abiData.data.effectValue = GetPremiumSkillNumData(num);
		}

		//リィーヤ
		if (jobId == 384)
		{
			int num = (int)QuestResData.memento.type;
			// Job 384 indexes the ability slot by memento type. For a set black-sorcery ability
			// the value is invocSet minus uses, so 5 minus 2 gives 3; otherwise it is 0.
			GameResData.CharaAbilityData data = GameResData.player[mId].abilityData[num];
			int value = 0;
			if (data.isSet && data.data.sorceryType == Define.eSorceryType.black)
			{
				value = data.invocSet - GameResData.player[mId].abilityCnt[num];
			}
			abiData.data.effectValue = GetPremiumSkillNumData(value);
		}

		//サラ
		if (jobId == 245 && id == 1)
		{
			abiData.data.effectValue = GameResData.player[mId].premiumData.param0;
		}

		//パルフェ
		if (jobId == 247)
		{
			GameObject[] allEnemy = BattleCommon.GetEnemyObjects(true);
			// Job 247 splits the effect value across the live enemies: 900 over 3 gives 300.
			abiData.data.effectValue = abiData.data.effectValue / allEnemy.Length;
		}

		// イフリート
		if (jobId == 30)
		{
			// Job 30 stores the current break gauge count as an integer.
			mPremiumGaugeBreakNum = (int)BreakGauge.GetBreakGaugeNum(false);
		}

		//ねね
		bool isMiniBreak = false;//ミニブレイク判定
		if (jobId == 92)
		{
			// Jobs 92 and 115 roll a critical as the mini-break flag, set the party break shelling
			// rate to param2 percent, then call UpdateCritical(false).
			isMiniBreak = DamageController.IsCritical(gameObject, true);
			QuestResData.partyBonus.breakShellingRate = GameResData.player[mId].premiumData.param2 / 100.0f;
			UpdateCritical(false);
		}

		//ラカン
		if (jobId == 115)
		{
			isMiniBreak = DamageController.IsCritical(gameObject, true);
			QuestResData.partyBonus.breakShellingRate = GameResData.player[mId].premiumData.param2 / 100.0f;
			UpdateCritical(false);
		}

		//ティエラ（デバフ付与条件）
		if (jobId == 232)
		{
			// Job 232 stops the target if it has the ice debuff or weakAttribute[1] is positive.
			bool isIn = gobjTargetObject.GetComponent<Enemy>().IsSetDebuff(EnemyDebuffIcon.eType.Ice);
			GameResData.CharaStatus status = gobjTargetObject.GetComponent<BattleCharaCommon>().GetStatus();

			//氷状態中か、氷属性弱点であれば停止を入れる
			if ((isIn) || (status.weakAttribute[1] > 0))
			{
				gobjTargetObject.GetComponent<Enemy>().SetStopFast();
			}
		}

		//アローリング
		if (jobId == 188)
		{
			//目標が浮遊中は停止を入れる。
			bool isFly = gobjTargetObject.GetComponent<Enemy>().IsFly();
			// Job 188 always stops a flying target. Against a grounded one it compares the stored
			// 0–99 roll to param0, where 0 counts as 100 and always succeeds, then rerolls; only
			// the grounded case uses up the roll.
			if (isFly)
			{
				gobjTargetObject.GetComponent<Enemy>().SetStopFast();
			}
			else
			{
				//目標が浮遊していなければ確率判定
				int rnd = QuestResData.resumeBattle.premSkillRandomAll[mId][0];
				int par = GameResData.player[mId].premiumData.param0;
				if (par == 0)
				{
					par = 100;
				}
				if (rnd < par)
				{
					gobjTargetObject.GetComponent<Enemy>().SetStopFast();
				}
				QuestResData.resumeBattle.premSkillRandomAll[mId][0] = Random.Range(0, 100);
			}
		}

		//ヨロコビ(数値判定入れ直し)
		if (jobId == 187)
		{
			// Job 187 uses the same roll test as the grounded case above, without a flying check.
			int rnd = QuestResData.resumeBattle.premSkillRandomAll[mId][0];
			int par = GameResData.player[mId].premiumData.param0;
			if (par == 0)
			{
				par = 100;
			}
			if (rnd < par)
			{
				gobjTargetObject.GetComponent<Enemy>().SetStopFast();
			}
			QuestResData.resumeBattle.premSkillRandomAll[mId][0] = Random.Range(0, 100);
		}

		//パービス
		if (jobId == 268)
		{
			// Job 268 tests enemy i against roll slot i; param0 0 stops every enemy. Each slot is
			// rerolled after use.
			int par = GameResData.player[mId].premiumData.param0;
			GameObject[] allEnemy = BattleCommon.GetEnemyObjects(true);
			if (allEnemy != null)
			{
				for (int i = 0; i < allEnemy.Length; i++)
				{
					int rnd = QuestResData.resumeBattle.premSkillRandomAll[mId][i];
					if (rnd < par || par == 0)
					{
						allEnemy[i].GetComponent<Enemy>().SetStopFast();
					}
					//判定した後で変更しておく
					QuestResData.resumeBattle.premSkillRandomAll[mId][i] = Random.Range(0, 100);
				}
			}
		}

		//アイベック
		if (jobId == 312)
		{
			// Jobs 312 and 311 show the leader-skill count and the live enemy count, respectively.
			mPremMsgCnt = QuestResData.resumeBattle.leaderSkillCnt[mId];
		}

		//アイザック②（敵の数を代入）
		if (jobId == 311)
		{
			GameObject[] allEnemy = BattleCommon.GetEnemyObjects(true);
			mPremMsgCnt = allEnemy.Length;
		}

		//プレミアム発動回数 + 1
		if (jobId == 360)
		{
			// Job 360 increments before showing, so its third counted activation shows 3.
			QuestResData.resumeBattle.premCount[mId]++;
			mPremMsgCnt = QuestResData.resumeBattle.premCount[mId];
		}

		//（スクルド）プレミアム回数を1に入れ直す
		if (jobId == 323)
		{
			// Job 323 sets its counter back to 1.
			QuestResData.resumeBattle.premCount[mId] = 1;
		}

		//レナ
		if (jobId == 260 && id == 1)
		{
			abiData.data.effectValue = GameResData.player[mId].premiumData.param0;
		}

		//ヴァヌ
		if (jobId == 240 && BreakGauge.IsBreakActive(true))
		{
			//効果範囲変化
			abiData.data.effectArea = 1;
			// Job 240 under break switches to area 1 and returns after SetBladeBeamDamageAll,
			// skipping the zero check, the damage-limit changes and the reset below.
			mNowAttackType = 1;
			mPremDamageCnt = 0;
			SetBladeBeamDamageAll(abiData);

			return;
		}

		//ユア
		if (jobId == 322 && gobjTargetObject.GetComponent<Enemy>().IsDefenceParam())
		{
			// Job 322 uses param0 when the target's IsDefenceParam is true.
			abiData.data.effectValue = GameResData.player[mId].premiumData.param0;
		}

		//ネル（メメリ・カエル数取得）
		if (jobId == 124)
		{
			m_unit_premium_skill skillData = GetPremiumParam(1);

			if ((int)QuestResData.memento.type == 0)
			{
				// Job 124 with memento type 0 uses the guest count for mId 4; other slots use the
				// user count plus the party total, capped at Param2 (3 + 4 with cap 5 gives 5).
				// Entry 0 then adds Param0[0] per frog. In both paths the effect type comes from
				// DamageType.
				int frog = QuestResData.guestFrog;
				if (mId != 4)
				{
					//自分なので、ユーザー分とパーティ分を加算
					frog = QuestResData.userFrog;
					frog += QuestResData.frogTotal;
					//上限判定
					if (frog > skillData.Param2)
					{
						frog = skillData.Param2;
					}
				}
				skillData = GetPremiumParam(0);
				abiData.data.effectType = (Define.eAbilityEffectType)skillData.DamageType; // 効果タイプ
				abiData.data.effectValue += skillData.Param0[0] * frog;
			}
			else
			{
				abiData.data.effectType = (Define.eAbilityEffectType)skillData.DamageType; // 効果タイプ
				abiData.data.effectValue = skillData.DamageNum[0];
			}
			abiData.data.damageType = skillData.DamageType;
		}

		//シルル（ターン数判定で数値加算）
		if (jobId == 61 && id == 1)
		{
			// Job 61 on branch 1 uses damage plus param0 per total turn: 100 + 10 * 6 = 160.
			abiData.data.effectValue = GameResData.player[mId].premiumData.damage + GameResData.player[mId].premiumData.param0 * QuestResData.resumeBattle.totalTurn;
		}

		// ダメージ計算
		DamageController.PlayerAttackData attackData = new DamageController.PlayerAttackData();

		// A zero value returns here, so the damage limit stays and mPremDamageCnt is not reset.
		if (abiData.data.effectValue == 0)
		{
			return;
		}

		//ダメージ上限値変更
		if (masterData.DamageLimit > 0)
		{
			// A positive entry limit applies only for this hit; the player's own limit is restored
			// at the end.
			SetDamageLimit(masterData.DamageLimit);
		}

		DamageController.DamageData damageData;
		//ダメージ計算（単体）
		if (abiData.data.effectArea == 0)
		{
			// Area 0 hits the single target, keeping the calculated critical; in multiplayer the
			// damage is also sent as hate.
			damageData = DamageController.CalcPremiumValue(abiData, gameObject, gobjTargetObject, 1.0f, isMiniBreak);
			mDamageParam[0].damage = damageData.damageNum;
			mDamageParam[0].isCritical = damageData.isCritical;
			mDamageParam[0].type = damageData.param;
			gobjTargetObject.GetComponent<Enemy>().SetDamageFast(damageData.damageNum, attackData, damageData.param);
			gobjTargetObject.GetComponent<Enemy>().CounterCheck(gameObject, Enemy.eCounterType.Premium, attackData);
			if (GameResData.questData.isMulti)
			{
				//敵ヘイトの値はアビリティの場合も使用する
				PffMultiPlay.PffmpManager netManager = PffMultiPlay.PffmpManager.GetPffmpManager();
				netManager.AddHateDamage(netManager.myPlayerID, new int[] { (int)mDamageParam[0].damage }, PhotonTargets.All);
			}
		}
		//範囲計算
		else
		{
			// Any other area goes through SetSkillDamageAll.
			SetSkillDamageAll(abiData, false, true);
		}


		//ダメージ値表示の配列用初期化
		mPremDamageCnt = 0;

		//ダメージ上限値の更新
		SetDamageLimit(GameResData.player[mId].damageLimit);
	}


	//ブレイクゲージを参照して参照テーブルから引数のCidが一致したキャラか判定
	private int GetPremiumBreakDamage(int cid, int setNum = -1)
	{
		// Uses the break gauge count unless setNum is positive; the default of -1 means the gauge
		// is used.
		float num = BreakGauge.GetBreakGaugeNum(false);
		if (setNum > 0)
		{
			num = setNum;
		}

		int statusCnt = 0;
		// Keys are probed from 1 upward and only present keys are counted, so gaps are skipped
		// until every entry has been visited.
		for (int i = 0; statusCnt < MasterData.UnitPremiumBreak.Count; i++)
		{
			if (MasterData.UnitPremiumBreak.ContainsKey(i + 1))
			{
				m_unit_premium_break _break = MasterData.UnitPremiumBreak[i + 1];
				if (_break.Cid == cid)
				{
					// The first row in key order with this cid and BreakNum at or below the count
					// wins. Rows with BreakNum 3 then 1 and a count of 2 return the second row.
					// With no match the result is 1.
					if (num >= _break.BreakNum)
					{
						if (_break.Cid == cid)
							return _break.Damage;
					}
				}
				++statusCnt;
			}
		}

		return 1;
	}

	
	//逆境から条件に合えば必殺ダメを返却する
	private int GetPremiumAdversityDamage(int cid, bool isRate)
	{
		// With isRate, the HP fraction is scaled to a percentage; otherwise max HP is compared
		// directly.
		float nowHpPer = 0f;
		if (isRate)
		{
			nowHpPer = HpController.GetHpRate() * 100.0f;
		}
		else
		{
			nowHpPer = HpController.GetMaxHp();//最大HPを参照する
		}

		// Only keys from 1 to Count are probed, and the first matching row in key order wins.
		for (int i = 0; i < MasterData.UnitPremiumAdversity.Count; i++)
		{
			if (MasterData.UnitPremiumAdversity.ContainsKey(i + 1))
			{
				m_unit_premium_adversity curData = MasterData.UnitPremiumAdversity[i + 1];
				if (curData.Cid == cid)
				{
					if (isRate)
					{
						// The percentage path returns the first row whose HpRate is at least the
						// HP percent: 30% against rows 50 then 20 returns the 50 row.
						if (nowHpPer <= curData.HpRate)
						{
							return curData.Damage;
						}
					}
					else
					{
						if (nowHpPer >= curData.HpRate)
						{
							return curData.Damage;
						}
					}
				}
			}
		}
		// When no row for the cid matches, the damage is 1.
		return 1;
	}
}
