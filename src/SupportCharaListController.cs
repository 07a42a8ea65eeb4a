/*
 * Fills the support list from enabled, non-dummy slots and, on a tap, opens the leader skill
 * window with the battle scene disabled until every touch is lifted.
 */
using UnityEngine;

public class SupportCharaListController : MonoBehaviour
{
	public GameObject[] supportList;
	public GameObject gobjSkillWindow;		
	public GameObject gobjBattleMain;
	
	int mSetNum;									// セットした数
	
	bool mIsSkillWindowActive;
	
	void Start()
	{
		mIsSkillWindowActive = false;
	}
	
	void Update()
	{
		if( mIsSkillWindowActive ){
			// The window closes as soon as no finger is on the screen, so it stays open only while
			// the tap is held.
			if( Input.touchCount == 0 ){
				gobjSkillWindow.GetComponent<LeaderSkillWindow>().End();
				gobjBattleMain.GetComponent<BattleMain>().SceneEnable( true, false );
				
				mIsSkillWindowActive = false;
			}
		}
	}
	
	//-------------------------------------------------
	// @brief 初期化
	//-------------------------------------------------
	public void Initialize()
	{
		mSetNum = 0;
		
		// 非表示
		for( int i=0; i<supportList.Length; ++i ){
			supportList[i].SetActive( false );	
		}
		
		// 登録
		for( int i=0; i<supportList.Length; ++i ){
			if( !GameResData.support[i].enable ){
				continue;	
			}
		
			// dummyは登録しない
			if( GameResData.support[i].cid == -1 ){
				continue;	
			}
			
			// Entries are packed: skipped slots leave no gap, so a button's index can differ from
			// the slot number passed to Initialize.
			supportList[mSetNum].SetActive(true);
			supportList[mSetNum].GetComponent<SupportCharaList>().Initialize( i );
			
			mSetNum ++;
		}
	}
	
	public void OnSupport( int id )
	{
		// A second tap while the window is open is ignored.
		if( mIsSkillWindowActive ){
			return;	
		}
		
		// leader skill
		gobjSkillWindow.GetComponent<LeaderSkillWindow>().SetSupport( id );
		gobjBattleMain.GetComponent<BattleMain>().SceneEnable( false, false );
		
		mIsSkillWindowActive = true;
	}
	
	public void SetIn()
	{
		// Only the mSetNum filled entries are toggled; the rest stay hidden.
		for( int i=0; i<mSetNum; ++i ){
			supportList[i].GetComponent<SupportCharaList>().SetIn();	
		}
	}
	
	public void SetOut()
	{
		for( int i=0; i<mSetNum; ++i ){
			supportList[i].GetComponent<SupportCharaList>().SetOut();	
		}
	}
}
