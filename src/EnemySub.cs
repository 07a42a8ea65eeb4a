/*
 * Runs an enemy's transformation and escape sequences. SetFormChange looks up the new monster's
 * data with HP worked out by an eFCHP rule, loads the enemy's current material into the
 * form-change panel, and requests the new material. Every frame, Update calls IsFormChangeEnd
 * until that material has loaded. Update then advances a step counter that swaps visibility
 * between the panel and the base object, and when the steps run out it ends the action and calls
 * Enemy.EndFormChange. SetEscape starts the exit, and Update removes the enemy once its animation
 * stops. IsActive reports whether either sequence is running.
 */
using UnityEngine;

public class EnemySub : MonoBehaviour {

	private const int c_ChangeNum = 9;		// 変身コマ数
	private const int c_ChangeFrame = 6;	// 変身アニメフレーム

	public GameObject gobjEnemyBase = null;
	public GameObject gobjFormChange = null;	// 変身の時のパネル

	// Member
	
	private bool	mIsFormChange	= false;	// 変身フラグ
	/// <summary>
	/// Counts in 60ths of a second, since Update adds deltaTime * 60; each time it passes
	/// c_ChangeFrame, one step ends.
	/// </summary>
	private	float	mFormChangeCnt	= 0;		// 変身用計算値
	/// <summary>
	/// Current flicker step; once it goes past c_ChangeNum, the transformation ends.
	/// </summary>
	private int		mActionStat		= 0;		// 変身アクション内容
	private bool	mIsEscape		= false;	// 逃げフラグ
	private bool	mIsFormChangeFast	= false;	// 変身アニメ高速化フラグ
	private bool	mIsFormChangeReq	= false;	// 変身アニメのマテリアル読み込みフラグ
	private int		mFormChangeId		= 0;		// 変身アニメのID
	private GameResData.OpOutMorph.Type mMorphType;

	void Start() {
		gobjFormChange.SetActive(false);
	}

	public bool IsFormChange(){
		return mIsFormChange;
	}

	public void Initialize() {
		// 変身アニメ用オブジェクトの作成
		CharaMgr charaMgr = gobjEnemyBase.GetComponent<CharaMgr>();
		Material mat = charaMgr.GetBaseMaterial();
		InitChangeAnimObj(mat);
	}

	/// <summary>
	/// 変身アニメ用パネルの初期化
	/// </summary>
	private void InitChangeAnimObj(Material baseMat) {
		gobjFormChange.SetActive(true);
		CharaMgr charaMgrChange = gobjFormChange.GetComponent<CharaMgr>();
		charaMgrChange.SetMaterial(baseMat);
		int changeAnimOfs = 0;
		// The texture height picks the offset: 200 gives 2, 128 gives 1, and 100 or less gives 0.
		if (baseMat.mainTexture.height > 160) {
			changeAnimOfs = 2;
		} else if (baseMat.mainTexture.height > 100) {
			changeAnimOfs = 1;
		}
		charaMgrChange.SetActive(false);
		charaMgrChange.SetAnimOfs(changeAnimOfs);
		charaMgrChange.ChangeSsAnim(CharaMgr.eCharaStat.Stand, true);
		gobjFormChange.transform.localPosition = Vector3.zero;
		gobjFormChange.SetActive(false);
	}

	/// <summary>
	/// 変身アニメ配置
	/// </summary>
	public GameResData.QuestMonsterParam SetFormChange(int monster_id, GameResData.OpOutMorph.Type animType, eFCHP hp_state = eFCHP.change_max, int dir = 0) {
		GameResData.QuestMonsterParam mon_param = GetMonsterParam(monster_id, hp_state);
		// An unknown id returns null before any state is changed.
		if (mon_param == null) {
			return null;
		}

		mIsFormChange = true;
		// 変身用テクスチャ生成
		CharaMgr charaMgr = gobjEnemyBase.GetComponent<CharaMgr>();
		Material mat = charaMgr.GetBaseMaterial();
		// The panel gets the enemy's current material before the new material is requested, so it
		// keeps the old look.
		InitChangeAnimObj(mat);

		// 変身後テクスチャ生成
		mIsFormChangeReq = true;
		mFormChangeId = mon_param.grapId;
		// Applies the new material at once if it has already loaded; otherwise Update retries
		// every frame and holds both sequences until it arrives.
		IsFormChangeEnd();

		// 抜け
		if (animType == GameResData.OpOutMorph.Type.outLeft) {
			mActionStat = 0;
			mFormChangeCnt = 0;
			SoundDrv.PlaySe("se2228");
		}
		// 入り
		else {
			// Starting at the last step with the counter full makes the next Update finish: 6 plus
			// about 1 at 60 fps passes 6, step 10 exceeds 9, and no flicker plays.
			mActionStat = c_ChangeNum;
			mFormChangeCnt = c_ChangeFrame;
		}
		// 向き
		if( dir == 0){
			// dir 0 sets both x scales to 1, while any other dir copies the base object's x scale
			// to the panel.
			Vector3 scl = gobjFormChange.transform.localScale;
			scl.x = 1;
			gobjFormChange.transform.localScale = scl;
			scl = gobjEnemyBase.transform.localScale;
			scl.x = 1;
			gobjEnemyBase.transform.localScale = scl;
		}else{
			Vector3 scl = gobjFormChange.transform.localScale;
			Vector3 charaScl = gobjEnemyBase.transform.localScale;
			gobjFormChange.transform.localScale = new Vector3(charaScl.x, scl.y, scl.z);
		}
		mMorphType = animType;

		return mon_param;
	}

	/// <summary>
	/// 変身アニメ用テクスチャ生成
	/// </summary>
	private bool IsFormChangeEnd() {
		if (!mIsFormChangeReq) {
			return true;
		}

		CharaMgr charaMgr = gobjEnemyBase.GetComponent<CharaMgr>();

		// 変身用テクスチャ読み込み
		Material tm = AssetLoader.GetMonsterMaterialAsync(mFormChangeId);
		// Null means the material has not loaded yet; the request flag stays set, so Update keeps
		// polling.
		if (tm == null) {
			return false;
		}
		Material mat = (Material)Material.Instantiate(tm);
		charaMgr.SetMaterial(mat);
		base.gameObject.GetComponent<Enemy>().ChangeAnim(Enemy.eEnemyAnim.Stand, false, false);		// スタンドに変更

		mIsFormChangeReq = false;

		return true;
	}

	void Update() {
		if (!IsFormChangeEnd()) {
			return;
		}
		if (mIsFormChange) {
			mFormChangeCnt += Time.deltaTime * 60f;
			if (mFormChangeCnt > c_ChangeFrame) {
				mFormChangeCnt = 0;
				mActionStat++;

				// Steps 1 to 9 each swap once, and step 10 ends the change; step 9 is odd, so the
				// base object is left visible with the new material.
				if (mActionStat > c_ChangeNum) {
					mIsFormChange = false;
					mActionStat = 0;
					// 変身が終わったら行動終了
					base.gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();

					// 復活演出だったら
					if (mMorphType == GameResData.OpOutMorph.Type.revivalIn) {
						base.gameObject.GetComponent<Enemy>().SetRevivalInState(0);
					} else if (mMorphType == GameResData.OpOutMorph.Type.revival) {
						base.gameObject.GetComponent<Enemy>().SetRevivalInState(1);
					}
					base.gameObject.GetComponent<Enemy>().EndFormChange();

					// 変身終了処理
					return;
				}

				// 変身を速くする用
				if (mIsFormChangeFast) {
					gobjEnemyBase.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationStop();
					mIsFormChangeFast = false;
				}

				// 変身アニメ＆キャラ画像の切り替え
				if (mActionStat % 2 == 0) {
					gobjFormChange.SetActive(true);
					gobjEnemyBase.SetActive(false);
				}
				else {
					gobjFormChange.SetActive(false);
					gobjEnemyBase.SetActive(true);
				}
			}
		} else if (mIsEscape) {
			// Waits until the base object's animation has stopped before removing the enemy and
			// ending its action.
			if(!gobjEnemyBase.GetComponentInChildren<Script_SpriteStudio_Root>().StatusIsPlaying){
				gobjEnemyBase.transform.localPosition = new Vector3(-400f, 0f, 0f);
				base.gameObject.GetComponent<Enemy>().SetInstantDead();
				mIsEscape = false;

				// 行動終了
				base.gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();
			}
		}
		
	}

	/// <summary>
	/// 変身アニメ中か
	/// </summary>
	public bool IsActive() {
		return mIsFormChange || mIsEscape;
	}

	/// <summary>
	/// 逃げ中か
	/// </summary>
	public bool IsEscape() {
		return mIsEscape;
	}

	/// <summary>
	/// モンスターが逃げるように仕向ける
	/// </summary>
	public void SetEscape(int msgId) {
		// 逃げるメッセージを流す
		if (msgId == 0) {
			MsgWindow.SetMessage("逃走した", MsgWindow.ePriority.jobSkill, true, 0, 60);
		}
		else if (msgId > 0) {
			BattleMsg.SetMsg(msgId, false, true);
		}

		// モンスターが逃げる演出
		base.gameObject.GetComponent<Enemy>().SetOut();
		mActionStat = 0;
		mIsEscape = true;
	}

	/// <summary>
	/// IDから敵のパラメータを取得する
	/// </summary>
	private GameResData.QuestMonsterParam GetMonsterParam(int monster_id, eFCHP hp_state) {
		GameResData.QuestMonsterParam mon_param;
		m_unit_monster mon_data;
		
		// エンドレスか？
		if (Menu_PartyScript.IsEndless) {
			if (!MasterData.UnitEndlessMonsterData.ContainsKey(monster_id)) {
				return null;
			}
			mon_data = MasterData.UnitEndlessMonsterData[monster_id];
			mon_param = new GameResData.QuestMonsterParam(mon_data);
		}
		else {
			if (!MasterData.UnitMonsterData.ContainsKey(monster_id)) {
				return null;
			}
			mon_data = MasterData.UnitMonsterData[monster_id];
			mon_param = new GameResData.QuestMonsterParam(mon_data);
		}
		
		// HP
		Enemy eComp = base.gameObject.GetComponent<Enemy>();
		int curHp = eComp.GetHpCur();
		int maxHp = eComp.GetHpMax();
		// Example with new max 1000, old max 500 and old HP 300: change gives 800/1000, inheriting
		// gives 300/500, and inheriting_max gives 500/500.
		switch (hp_state) {
		case eFCHP.change_max:			// 変身後のMAX値
			mon_param.hp = mon_data.HP;
			mon_param.maxHp = mon_data.HP;
			break;
		case eFCHP.change:				// 変身前のHPを反映させる（変身前のダメージ分も反映）
			mon_param.hp = mon_data.HP - (maxHp - curHp);
			mon_param.maxHp = mon_data.HP;
			break;
		case eFCHP.change_rate:			// 変身前のHPも反映させる（割合）
			mon_param.hp = (int)((float)mon_data.HP * eComp.GetHpRate());
			mon_param.maxHp = mon_data.HP;
			break;
		case eFCHP.inheriting:			// 変身前のHP・MaxHPを引き継ぐ
			mon_param.hp = curHp;
			mon_param.maxHp = maxHp;
			break;
		case eFCHP.inheriting_max:		// 変身前の最大HPを引き継ぐ
			mon_param.hp = maxHp;
			mon_param.maxHp = maxHp;
			break;
		default:						// パーセント指定
			// Values above 100 mean a percentage plus 100, so 150 gives 50% of 1000, which is 500;
			// values from 5 to 100 keep the constructor's values.
			if ((int)hp_state > 100) {
				mon_param.hp = (int)((float)mon_data.HP * ((float)((int)hp_state - 100f) / 100f));
				mon_param.maxHp = mon_data.HP;
			}
			break;
		}
		// A negative result is raised to 1; for example, change with new max 400, old max 500 and
		// old HP 50 gives -50.
		if (mon_param.hp < 0) {
			mon_param.hp = 1;
		}

		return mon_param;
	}

	//移動データ
	private struct MoveData {
		public bool isActive;			//有効かどうか
		public Vector3 moveTarget;		//移動先の座標
		public Vector3 moveVec;			//移動ベクトル
	}

	// 変身時のHP計算式
	public enum eFCHP  {
		change_max = 0,		// 変身後のMAX値
		change = 1,			// 変身前のHPを反映させる（変身前のダメージ分も反映）
		change_rate = 2,	// 変身前のHPも反映させる（割合）
		inheriting = 3,		// 変身前のHP・MaxHPを引き継ぐ
		inheriting_max = 4,	// 変身前の最大HPを引き継ぐ

		max
	}
}
