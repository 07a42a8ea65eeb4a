/*
 * Runs the quest clear result screen as a state machine in Update. StartClear resets part of the
 * static results, remembers rank and max stamina, starts the Quest_clear request and waits until
 * questClearAPIFinished is true; the screen then counts experience and weapon proficiency and
 * steps through rank-up, mission, group mission, serial event and friend request windows, each
 * shown only when it has data and held until mIsConfirm is set. OnNextBtn works only after all of
 * these and returns to the main menu, after which IsEnd reports true.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
// クエストクリアの結果画面（経験値、ドロップ、ランクアップ、ミッション）
//=============================================================================
public class QuestClearMain : MonoBehaviour
{
	public GameObject			gobjResultRoot;		// 結果画面
	public GameObject			gobjCharaController;	// キャラの経験値
	public GameObject			gobjDropItemWindow;	// ドロップアイテム
	public GameObject			gobjRankUpWindow;	// ランクアップ
	public GameObject			gobjMissionWindow;	// クリアしたミッション
	public GameObject			gobjGroupMissionWindow;	// グループミッション
	public GameObject			gobjSerialMailWindow;	// 連動イベント
	public GameObject			gobjFriendRequest;	// フレンド申請
	public GameObject			gobjNextBtn;		// 次へ
	public UILabel				textExp;			// 獲得経験値
	public UILabel				textDetail;			// 詳細表示

	// クエストクリアAPIから受け取る結果
	public static bool			questClearAPIFinished;
	/// <summary>
	/// These static results are read by Update; StartClear resets questClearAPIFinished,
	/// clearQuestMission, groupMissionId and dispEpilogue, but not the other fields.
	/// </summary>
	public static string		serialEventName = string.Empty;
	public static string		deerQuestClearText = string.Empty;
	public static Define.eItemType	groupMissionKind;
	public static int			groupMissionId;
	public static int			groupMissionAmount;
	public static bool			dispEpilogue;
	public static List<Menu_QuestScript.QuestMissionData> clearQuestMission = new List<Menu_QuestScript.QuestMissionData>();

	private enum eState
	{
		none,
		apiWait,
		exp,
		weaponExp,
		rankUp,
		mission,
		groupMission,
		serialMail,
		friendRequest,
		next,
		end,
	}
	private eState				mState = eState.none;
	private int					mRestExp;
	private int					mRankBefore;
	private int					mStaminaBefore;
	private bool				mIsConfirm;

	void Awake()
	{
		// The result screen and the next button stay hidden until the clear request has finished.
		gobjResultRoot.SetActive( false );
		gobjNextBtn.SetActive( false );
	}

	//------------------------------------------------------------------------
	// 結果画面の開始：クリアAPIを送る
	public void StartClear()
	{
		questClearAPIFinished = false;
		clearQuestMission.Clear();
		groupMissionId = 0;
		dispEpilogue = false;
		// Rank and max stamina from before the request are kept so the rank-up window can show
		// before and after values.
		mRankBefore = MenuCommon.UserCore.Rank;
		mStaminaBefore = MenuCommon.UserCore.StaminaMax;
		GameObject api = new GameObject( "Quest_clear" );
		api.AddComponent<Quest_clear>().startSet();
		mState = eState.apiWait;
	}

	public bool IsEnd()
	{
		return mState == eState.end;
	}

	void Update()
	{
		switch( mState ){
		case eState.apiWait:
			if( !questClearAPIFinished ) return;
			gobjResultRoot.SetActive( true );
			gobjDropItemWindow.GetComponent<DropItemWindow>().DataUpdate();
			gobjDropItemWindow.GetComponent<DropItemWindow>().SetGil( Quest_clear.gil_get_rate );
			gobjDropItemWindow.GetComponent<DropItemWindow>().SetEp( Quest_clear.eP_get_rate );
			gobjDropItemWindow.GetComponent<DropItemWindow>().SetElement( Quest_clear.material_get_rate );
			mRestExp = QuestResData.dropData.exp;
			textExp.text = mRestExp.ToString();
			gobjCharaController.GetComponent<QuestClearCharaController>().Initialize( mRestExp );
			mState = eState.exp;
			break;

		case eState.exp:
			{
				// 1フレームに残りの1割ずつ加算、タップで一度に加算
				QuestClearCharaController chara = gobjCharaController.GetComponent<QuestClearCharaController>();
				// A tap adds everything left at once through the ExpUpdateAll calls.
				if( Input.GetMouseButtonDown( 0 ) ){
					chara.ExpUpdateAll( mRestExp );
					chara.ExpUpdateAll( 0, true );
					mRestExp = 0;
				}
				else{
					// Each frame adds a tenth of what is left, at least 1 and never more than
					// remains: 95 adds 9 leaving 86, and 5 adds 1. Starting from 0 the step is
					// capped to 0, so the state moves on in a single frame.
					int step = Mathf.Max( 1, mRestExp / 10 );
					if( step > mRestExp ) step = mRestExp;
					chara.ExpUpdate( step );
					mRestExp -= step;
				}
				textExp.text = mRestExp.ToString();
				if( mRestExp > 0 ) return;
				chara.ExpUpdate( 0, true );
				chara.SetEffect();
				mState = eState.weaponExp;
			}
			break;

		case eState.weaponExp:
			// Stays in this state each frame until the controller's WeaponExpUpdate returns true.
			if( !gobjCharaController.GetComponent<QuestClearCharaController>().WeaponExpUpdate() ) return;
			mState = eState.rankUp;
			// The state is already rankUp, so returning with mIsConfirm false keeps the rank-up
			// window up until the next tap; without a rank gain mIsConfirm is true and rankUp
			// passes straight on.
			if( MenuCommon.UserCore.Rank > mRankBefore ){
				gobjRankUpWindow.SetActive( true );
				gobjRankUpWindow.GetComponent<QuestClearRankUpWindow>().Initialize( mRankBefore, MenuCommon.UserCore.Rank, mStaminaBefore, MenuCommon.UserCore.StaminaMax );
				SoundDrv.PlaySe( "se1009" );
				mIsConfirm = false;
				return;
			}
			mIsConfirm = true;
			break;

		case eState.rankUp:
			if( !mIsConfirm ){
				// The rank-up window is closed by any tap, not by pushConfirmButton.
				if( !Input.GetMouseButtonDown( 0 ) ) return;
				gobjRankUpWindow.SetActive( false );
			}
			mIsConfirm = true;
			mState = eState.mission;
			// Each optional window clears mIsConfirm and is handed this GameObject; the next state
			// waits until pushConfirmButton sets it again, while a skipped window leaves it true
			// so the next state passes at once.
			if( clearQuestMission.Count > 0 ){
				mIsConfirm = false;
				gobjMissionWindow.GetComponent<QuestClearMissionWindow>().Initialize( gameObject );
				gobjMissionWindow.GetComponent<QuestClearMissionWindow>().Set( clearQuestMission );
			}
			break;

		case eState.mission:
			if( !mIsConfirm ) return;
			mState = eState.groupMission;
			if( groupMissionId > 0 ){
				mIsConfirm = false;
				gobjGroupMissionWindow.GetComponent<QuestClearGroupMissionWindow>().Initialize( gameObject );
				gobjGroupMissionWindow.GetComponent<QuestClearGroupMissionWindow>().Set( GameResData.questData.groupTitle, groupMissionKind, groupMissionId, groupMissionAmount );
			}
			break;

		case eState.groupMission:
			if( !mIsConfirm ) return;
			mState = eState.serialMail;
			if( !string.IsNullOrEmpty( serialEventName ) ){
				mIsConfirm = false;
				gobjSerialMailWindow.GetComponent<QuestClearSerialMailWindow>().Initialize( gameObject );
				gobjSerialMailWindow.GetComponent<QuestClearSerialMailWindow>().Set( serialEventName );
			}
			break;

		case eState.serialMail:
			if( !mIsConfirm ) return;
			mState = eState.friendRequest;
			// The friend request appears only for an enabled guest slot with a positive cid.
			if( GameResData.player[Define.GuestPartyId].enable && GameResData.player[Define.GuestPartyId].cid > 0 ){
				mIsConfirm = false;
				gobjFriendRequest.GetComponent<QuestClearFriendRequest>().Set();
			}
			break;

		case eState.friendRequest:
			if( !mIsConfirm ) return;
			gobjNextBtn.SetActive( true );
			mState = eState.next;
			break;
		}
	}

	// 各ウィンドウの「確認」
	private void pushConfirmButton()
	{
		// Sets the flag that the mission, group mission, serial event and friend request states
		// wait on.
		mIsConfirm = true;
	}

	// 「次へ」：メニューに戻る
	private void OnNextBtn()
	{
		// Ignored until every window has been passed, so earlier presses do nothing.
		if( mState != eState.next ) return;
		SoundDrv.PlaySe( "se1001" );
		mState = eState.end;
		QuestSave.Reset();
		SeqList.MainMenu.EntryLoading();
	}

	//------------------------------------------------------------------------
	// ドロップしたキャラの詳細
	public void openDetail( u_character chara )
	{
		if( chara == null ) return;
		// Characters are looked up as plate entries by their master ID.
		openDetail( Define.eItemType.plate, chara.getMasterID() );
	}

	// ドロップしたアイテムの詳細（名前を表示）
	public void openDetail( Define.eItemType type, int id )
	{
		// An unknown type or an id missing from its master table leaves the name empty, but the
		// label is still shown.
		string name = string.Empty;
		switch( type ){
		case Define.eItemType.plate:
			if( MasterData.UnitCharacterData.ContainsKey( id ) ) name = MasterData.UnitCharacterData[id].Name;
			break;
		case Define.eItemType.weapon:
			if( MasterData.UnitWeaponData.ContainsKey( id ) ) name = MasterData.UnitWeaponData[id].Name;
			break;
		case Define.eItemType.ability:
			if( MasterData.UnitAbilityData.ContainsKey( id ) ) name = MasterData.UnitAbilityData[id].Name;
			break;
		case Define.eItemType.material:
			if( MasterData.UnitMaterialData.ContainsKey( id ) ) name = MasterData.UnitMaterialData[id].Name;
			break;
		case Define.eItemType.stock:
			if( MasterData.UnitStockData.ContainsKey( id ) ) name = MasterData.UnitStockData[id].Name;
			break;
		}
		textDetail.gameObject.SetActive( true );
		textDetail.text = name;
	}
}
