/*
 * Shows an enemy's turn countdown beside a gauge sprite. InitTurn, NextTurn and ResetTurn set the
 * number and replay the pop animation through UpdateTurn, while SetTurn changes only the text.
 * SetActiveEnd defers hiding until that animation stops, which Update checks only after Initialize
 * has run.
 */
using UnityEngine;

public class EnemyTurnGauge : MonoBehaviour {

	// general
	public GameObject gobjTurnNum = null;
	public UISprite sprTurnGauge = null;

	// member
	private int mTurnMax = 0;
	private float mTurnNum = 0;
	private bool mInitialize = false;

	private bool mIsActiveEnd = false;

	/// <summary>
	/// 初期処理
	/// </summary>
	public void Initialize() {
		// Stays -1 until InitTurn sets the real maximum, so calling ResetTurn earlier shows -1.
		mTurnMax = -1;
		mInitialize = true;
		gobjTurnNum.transform.localScale = new Vector3(28f, 28f, 1f);
	}
	
	
	void Update() {
		if (!mInitialize) {
			return;
		}

		// アニメーション終了後に非表示
		if (mIsActiveEnd && !gobjTurnNum.GetComponent<Animation>().isPlaying) {
			gameObject.SetActive(false);
			mIsActiveEnd = false;
		}
	}

	/// <summary>
	/// アニメーション終了後の非表示を予約
	/// </summary>
	public void SetActiveEnd() {
		mIsActiveEnd = true;
	}

	/// <summary>
	/// 表示する
	/// </summary>
	public void SetActive() {

		mIsActiveEnd = false;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// ターン数の初期化
	/// </summary>
	public void InitTurn(int nowTurn, int turnMax, int iconType, Define.eAbilityEffectType effectKind = Define.eAbilityEffectType.none) {
		mTurnMax = turnMax;
		mTurnNum = nowTurn;
		UpdateTurn();

		mIsActiveEnd = false;

		// With -1 the sprite follows the effect kind: the listed damage kinds get
		// Bat_EnemyTurnObj, other kinds get the _1 variant, and none keeps the current sprite.
		if (iconType == -1) {
			if (effectKind == Define.eAbilityEffectType.none) {
				return;
			}
			// エフェクトで差分をつける
			switch (effectKind) {
				case Define.eAbilityEffectType.rateDamage:
				case Define.eAbilityEffectType.fixationDamage:
				case Define.eAbilityEffectType.poison:
				case Define.eAbilityEffectType.destruct:
				case Define.eAbilityEffectType.darkness:
				case Define.eAbilityEffectType.damage:
				case Define.eAbilityEffectType.abilityDamage:
					sprTurnGauge.spriteName = "Bat_EnemyTurnObj";
					break;
				default:
					sprTurnGauge.spriteName = "Bat_EnemyTurnObj_1";
					break;
			}
			return;
		}

		// アイコン種別で描画を変更
		if (iconType == 1) {
			sprTurnGauge.spriteName = "Bat_EnemyTurnObj_1";
		}
		else {
			sprTurnGauge.spriteName = "Bat_EnemyTurnObj";
		}
	}

	/// <summary>
	/// ターンを進める
	/// </summary>
	public void NextTurn(int turn) {
		mTurnNum = turn;
		UpdateTurn();

		mIsActiveEnd = false;
	}

	/// <summary>
	/// ターン数のリセット
	/// </summary>
	public void ResetTurn() {
		mTurnNum = mTurnMax;
		UpdateTurn();

		mIsActiveEnd = false;
	}

	/// <summary>
	/// ターン数をセットします
	/// </summary>
	public void SetTurn(int turn) {
		// Changes the text without playing the animation the other setters play, and leaves any
		// pending hide in place.
		mTurnNum = turn;
		UpdateTurnText();
	}

	/// <summary>
	/// ターン数を取得
	/// </summary>
	public int GetTurn() {
		return (int)mTurnNum;
	}

	/// <summary>
	/// ターン数文字列の更新
	/// </summary>
	public void UpdateTurnText() {
		UILabel uLabel = gobjTurnNum.GetComponent<UILabel>();
		uLabel.text = mTurnNum.ToString();
	}

	/// <summary>
	/// ターンの表示を更新する
	/// </summary>
	private void UpdateTurn() {
		UpdateTurnText();
		// ターン数更新時アニメーション
		Animation anim = gobjTurnNum.GetComponent<Animation>();
		anim.Play("EnemyTurnNum");
	}

}
