using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// クエスト・エンドレスの中断データ(QuestResData.resumeQuest / resumeBattle)のセーブとロード
/// </summary>
public class QuestSave
{
	private static string questFile( bool is_endless )
	{
		return is_endless ? ResumeData.EndlessResumeDataFileName : ResumeData.QuestResumeDataFileName;
	}

	private static string battleFile( bool is_endless )
	{
		return is_endless ? ResumeData.EndlessBattleResumeDataFileName : ResumeData.QuestBattleResumeDataFileName;
	}

	/// <summary>
	/// 中断データを読む(ないか壊れていれば空)
	/// </summary>
	public static void Load( bool is_endless )
	{
		QuestResData.resumeQuest = loadOrNew<ResumeData.QuestResume>( questFile( is_endless ) );
		QuestResData.resumeBattle = loadOrNew<ResumeData.BattleResume>( battleFile( is_endless ) );
	}

	/// <summary>
	/// 今のクエストの選択・ゲスト・中断中のバトルを書き出す
	/// </summary>
	public static void SaveAll( bool is_endless )
	{
		ResumeData.QuestResume quest = QuestResData.resumeQuest;
		quest.SelectMapID = Menu_QuestScript.SelectMapID;
		quest.SelectQuestID = Menu_QuestScript.SelectQuestID;
		quest.nowQuestCategorie = (int)MenuCommon.nowQuestCategorie;
		quest.eP = QuestResData.eP;
		quest.leaderId = QuestResData.leaderId;
		quest.userFrog = QuestResData.userFrog;
		quest.guestFrog = QuestResData.guestFrog;
		quest.GuestCharacterData = Menu_GuestSelectScript.GuestCharacterData;
		quest.GuestItem = Menu_GuestSelectScript.GuestItem;
		SaveLoadUtility.SaveFile<ResumeData.QuestResume>( questFile( is_endless ), quest );
		SaveLoadUtility.SaveFile<ResumeData.BattleResume>( battleFile( is_endless ), QuestResData.resumeBattle );
	}

	/// <summary>
	/// 中断データを消す(空にして書き出す)
	/// </summary>
	public static void Reset()
	{
		QuestResData.resumeQuest = new ResumeData.QuestResume();
		QuestResData.resumeBattle = new ResumeData.BattleResume();
		SaveLoadUtility.SaveFile<ResumeData.QuestResume>( questFile( false ), QuestResData.resumeQuest );
		SaveLoadUtility.SaveFile<ResumeData.BattleResume>( battleFile( false ), QuestResData.resumeBattle );
	}

	/// <summary>
	/// エンドレスの終了:進行をリセットして書き出す
	/// </summary>
	public static void EndSet()
	{
		QuestResData.resumeQuest = new ResumeData.QuestResume();
		QuestResData.resumeBattle = new ResumeData.BattleResume();
		QuestResData.eP = 0;
		SaveLoadUtility.SaveFile<ResumeData.QuestResume>( questFile( true ), QuestResData.resumeQuest );
		SaveLoadUtility.SaveFile<ResumeData.BattleResume>( battleFile( true ), QuestResData.resumeBattle );
	}

	/// <summary>
	/// 中断データからクエストの選択とゲストを戻す
	/// </summary>
	public static void LoadGuestData()
	{
		ResumeData.QuestResume quest = QuestResData.resumeQuest;
		Menu_QuestScript.SelectMapID = quest.SelectMapID;
		Menu_QuestScript.SelectQuestID = quest.SelectQuestID;
		MenuCommon.nowQuestCategorie = (MenuCommon.QuestType)quest.nowQuestCategorie;
		QuestResData.eP = quest.eP;
		QuestResData.leaderId = quest.leaderId;
		QuestResData.userFrog = quest.userFrog;
		QuestResData.guestFrog = quest.guestFrog;
		Menu_GuestSelectScript.GuestCharacterData = quest.GuestCharacterData;
		Menu_GuestSelectScript.GuestItem = ( quest.GuestItem != null ) ? quest.GuestItem : new List<u_item>();
	}

	/// <summary>
	/// スロットのランダム召喚で出る召喚アビリティを10枠選ぶ
	/// </summary>
	public static void CreateSlotSummonList()
	{
		List<int> summons = new List<int>();
		foreach( m_unit_ability ability in MasterData.UnitAbilityData.Values )
		{
			if( ability.AttackType == (int)Define.eAbilityAttackType.summon ) {
				summons.Add( ability.Id );
			}
		}
		int[] list = QuestResData.resumeQuest.slotSummonList;
		for( int i = 0; i < list.Length; i++ )
		{
			list[i] = ( summons.Count > 0 ) ? summons[UnityEngine.Random.Range( 0, summons.Count )] : 0;
		}
	}

	private static T loadOrNew<T>( string path ) where T : new()
	{
		if( File.Exists( path ) ) {
			try {
				return SaveLoadUtility.LoadFile<T>( path );
			} catch( Exception e ) {
				Utility.Log( "load error " + path + " : " + e.Message );
			}
		}
		return new T();
	}
}
