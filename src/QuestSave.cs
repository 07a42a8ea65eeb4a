/*
 * Saves and restores the resume data of an interrupted quest or endless run, using one pair of
 * files for quests and another for endless mode, chosen by is_endless. SaveAll copies the menu
 * selections, the guest choice and each battle's gil, elements and drops into
 * QuestResData.resumeQuest, then writes both resume objects. On restart, Load reads them back and
 * LoadGuestData restores the menu and the route. After the battle data has been rebuilt,
 * LoadDropData lays the saved drops over it. Reset and EndSet empty both objects and write that
 * empty state to the quest or the endless files.
 */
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
		// A missing or unreadable file gives a fresh empty object, so the fields are never set to
		// null here.
		QuestResData.resumeQuest = loadOrNew<ResumeData.QuestResume>( questFile( is_endless ) );
		QuestResData.resumeBattle = loadOrNew<ResumeData.BattleResume>( battleFile( is_endless ) );
	}

	/// <summary>
	/// 今のクエストの選択・ゲスト・中断中のバトルを書き出す
	/// </summary>
	public static void SaveAll( bool is_endless )
	{
		// Fills the current resumeQuest in place, so the object that gets saved is the same one
		// QuestResData holds.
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
		// クエストのルートとバトルごとのドロップ・ギル・属性（再開時にクエスト開始の結果の代わりになる）
		if( GameResData.questData != null && GameResData.questData.rootId != null ) {
			// Replaced only when a route exists; otherwise the value already in resumeQuest is
			// kept.
			quest.rootId = GameResData.questData.rootId;
		}
		if( GameResData.questBattleData != null ) {
			// Bounded by both arrays: with 6 battles and 5 save slots, only the first 5 battles
			// are stored.
			for( int i = 0; i < GameResData.questBattleData.Length && i < quest.dropSet.Length; i++ ) {
				GameResData.QuestBattleData battle = GameResData.questBattleData[i];
				quest.battleGil[i] = battle.gil;
				quest.battleElement[i] = battle.element;
				for( int m = 0; m < battle.dropData.Length && m < quest.dropSet[i].type.Length; m++ ) {
					GameResData.DropData drop = battle.dropData[m];
					// An empty slot is stored as -1 in type, id and count; LoadDropData reads a
					// type of -1 back as no drop.
					bool isDrop = drop.drop != Define.eDrop.none;
					quest.dropSet[i].type[m] = isDrop ? drop.itemType : -1;
					quest.dropSet[i].id[m] = isDrop ? drop.itemId : -1;
					quest.dropSet[i].num[m] = isDrop ? drop.itemNum : -1;
				}
			}
		}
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
		// Always the quest files, never the endless ones; EndSet clears those.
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
		// Unlike Reset, this also zeroes the endless point total.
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
		// A save without guest items gives an empty list, so later code can iterate it.
		Menu_GuestSelectScript.GuestItem = ( quest.GuestItem != null ) ? quest.GuestItem : new List<u_item>();
		// 中断したクエストのルート（起動し直した後はクエストのデータがまだない）
		if( GameResData.questData == null ) {
			// A new QuestData(0) is made only so that the saved route has somewhere to go.
			GameResData.questData = new GameResData.QuestData( 0 );
		}
		GameResData.questData.rootId = quest.rootId;
	}

	/// <summary>
	/// 中断データからバトルごとのドロップ・ギル・属性を戻す（QuestPartyUpdate でバトルのデータを作った後）
	/// </summary>
	public static void LoadDropData()
	{
		ResumeData.QuestResume quest = QuestResData.resumeQuest;
		// GameResData.questBattleData must already be set; the loop runs to the smaller of the
		// battle count and the saved slot count.
		for( int i = 0; i < GameResData.questBattleData.Length && i < quest.dropSet.Length; i++ ) {
			GameResData.QuestBattleData battle = GameResData.questBattleData[i];
			battle.gil = quest.battleGil[i];
			// When no element was saved, the one already in the rebuilt battle data is kept.
			if( quest.battleElement[i] != null ) battle.element = quest.battleElement[i];
			for( int m = 0; m < battle.dropData.Length && m < quest.dropSet[i].type.Length; m++ ) {
				GameResData.DropData drop = battle.dropData[m];
				if( quest.dropSet[i].type[m] == -1 ) {
					drop.drop = Define.eDrop.none;
					continue;
				}
				drop.itemType = quest.dropSet[i].type[m];
				drop.itemId = quest.dropSet[i].id[m];
				drop.itemNum = quest.dropSet[i].num[m];
				// The name is not saved, so it is looked up again from the type and id.
				drop.itemName = MenuCommon.GetItemName( drop.itemType, drop.itemId );
			}
		}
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
			// Picks uniformly among all summon abilities, and repeats are allowed. The integer
			// Random.Range excludes its upper bound, so the index stays inside the list. With no
			// summon abilities, every slot is 0.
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
