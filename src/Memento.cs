/*
 * Drives the optima (memento) switch button and the premium skill button, keeping their state in
 * sync with the static QuestResData and GameResData. A press on the switch button advances
 * QuestResData.memento.type to the next kind, wrapping around, and stores it in the resume data.
 * It then notifies AttrCharaController and BattleMain, re-checks whether any party member's
 * premium gauge is ready for the new kind, and refreshes the label. Other battle code sets which
 * buttons are usable through SetBtnActive and SetEnablePremiumBtn. A tutorial can lock switching
 * or count presses made after TutorialSet.
 */
using UnityEngine;

//=============================================================================
// オプティマ（メメント）の切り替えボタンとプレミアムスキルボタン
//=============================================================================
public class Memento : MonoBehaviour
{
	public GameObject			gobjAttrChara;
	public GameObject			gobjBattleMain;
	public GameObject			gobjChangeBtn;		// 切り替えボタン
	public GameObject			gobjPremiumBtn;		// プレミアムスキルボタン
	public UILabel				textMemento;		// 現在のオプティマ名

	/// <summary>
	/// ボタンの状態（Out は切り替えボタンを引っ込めてエナジーシェアを選ぶ状態）
	/// </summary>
	public enum eBtnStat
	{
		In,
		Out,
	}
	/// <summary>
	/// Only a record of the In/Out state: SetBtnActive and SetEnablePremiumBtn write it, GetBtnStat
	/// reads it, and nothing here moves the button.
	/// </summary>
	private eBtnStat			mBtnStat = eBtnStat.In;
	private bool				mIsActive = true;
	private bool				mIsPremiumEnable;
	private bool				mIsRollLock;		// 切り替え固定（チュートリアル）
	/// <summary>
	/// -1 means presses are not counted; TutorialSet sets it to 0, after which each accepted press
	/// adds one.
	/// </summary>
	private int					mTutoRollCnt = -1;	// チュートリアル中の切り替え回数

	void Start()
	{
		UpdateLabel();
	}

	public eBtnStat GetBtnStat()
	{
		return mBtnStat;
	}

	// ボタンの有効設定
	//	isActive		切り替えボタンを押せるか
	//	isIn			ボタンを戻す（Out を解除）
	//	isPremium		プレミアムスキルボタンの表示を更新
	//	isUpdate		表示を更新
	public void SetBtnActive( bool isActive, bool isIn, bool isPremium, bool isUpdate )
	{
		mIsActive = isActive;
		if( isIn ) mBtnStat = eBtnStat.In;
		else mBtnStat = eBtnStat.Out;
		if( gobjChangeBtn.GetComponent<BoxCollider>() != null ){
			gobjChangeBtn.GetComponent<BoxCollider>().enabled = isActive;
		}
		// Uses the flag stored by SetEnablePremiumBtn, not isActive, so this call can only re-show
		// a button that was already enabled.
		if( isPremium ) gobjPremiumBtn.SetActive( mIsPremiumEnable );
		if( isUpdate ) UpdateLabel();
	}

	// プレミアムスキルボタンの有効/無効
	public void SetEnablePremiumBtn( bool isEnable )
	{
		mIsPremiumEnable = isEnable;
		gobjPremiumBtn.SetActive( isEnable );
		// Disabling the premium button also forces the state back to In, since Out has no meaning
		// without it.
		if( !isEnable ) mBtnStat = eBtnStat.In;
	}

	// コンティニュー後：ゲージの溜まっているキャラがいればボタンを出す
	public void UpdatePremiumBtnContinue()
	{
		bool isEnable = false;
		int type = (int)QuestResData.memento.type;
		for( int i = 0; i < Define.PartyMax; i++ ){
			if( !GameResData.player[i].enable ) continue;
			GameResData.PremiumSkillData prem = GameResData.player[i].premiumData;
			// One enabled player is enough: the slot must be playing, not hidden, and have 1 at
			// the current memento's index in its gauge array.
			if( prem.isPlay && prem.memento[type] == 1 && !prem.isHide ) isEnable = true;
		}
		SetEnablePremiumBtn( isEnable );
	}

	// メメントの種類と、その効果（マスターの行）を選ぶ
	public static void SetMemento( int type )
	{
		// If the table is missing, too short or has a null row, the current memento data is kept,
		// but its type is still overwritten below.
		if( QuestResData.mementoData != null && type < QuestResData.mementoData.Length && QuestResData.mementoData[type] != null ){
			QuestResData.memento = QuestResData.mementoData[type];
		}
		QuestResData.memento.type = (Define.eMemento)type;
	}

	// オプティマの切り替え（力→知恵→祈り→守り）
	private void OnOptimaChangeBtn()
	{
		if( !mIsActive || mIsRollLock ) return;
		// Wraps to 0 after the last kind; with four kinds, type 3 becomes 0.
		int type = ( (int)QuestResData.memento.type + 1 ) % (int)Define.eMemento.max;
		SetMemento( type );
		QuestResData.resumeBattle.Memento = type;
		SoundDrv.PlaySe( "se1001" );
		gobjAttrChara.GetComponent<AttrCharaController>().ChangeMemento();
		gobjBattleMain.GetComponent<BattleMain>().SetMemento();
		UpdatePremiumBtnContinue();
		UpdateLabel();
		if( mTutoRollCnt >= 0 ) mTutoRollCnt++;
	}

	// チュートリアル：ここからの切り替えを数える
	public void TutorialSet()
	{
		mTutoRollCnt = 0;
		mIsRollLock = false;
		mIsActive = true;
	}

	// チュートリアル：切り替えを固定する
	public void RollLock( bool isLock )
	{
		mIsRollLock = isLock;
	}

	// チュートリアル：1回切り替えたか
	public bool IsTutoRollOnce()
	{
		return mTutoRollCnt >= 1;
	}

	// チュートリアル：一周（4つ）切り替えたか
	public bool IsTutoRollEnd()
	{
		// True once as many presses as there are memento kinds have been counted since
		// TutorialSet.
		return mTutoRollCnt >= (int)Define.eMemento.max;
	}

	private void UpdateLabel()
	{
		textMemento.text = Define.MementoStr[ (int)QuestResData.memento.type ];
	}
}
