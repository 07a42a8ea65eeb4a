/*
 * Tracks the user's progress for one quest group and difficulty, including its missions. The
 * static helpers read the progress list held by MenuCommon.UserCore and the R and S quest master
 * tables. findQuestProgress finds the row for one group and level. cleardGroup and
 * cleardGroupMission apply it to every quest of a group, checking clear counts or mission flags.
 * Daily missions count only when their ClearDate falls on today's date.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class u_quest_progress
{
	public u_quest_progress()
	{
	}

	// Property.
	public UInt32 Uid{ get; set;}				// ユーザーユニークキー.
	public int GroupID{ get; set;}				// グループID.
	public int Lv{ get; set;}					// 現在の難易度.
	public int ClearNum{ get; set;}				// グループ最終クリア回数.
	public DateTime UpdDate{ get; set;}			// データ更新日時.
	public List<u_quest_mission> Mission{get; set;}


	/**
	 * Process.
	 */
	// クエスト進捗を取得
	public static u_quest_progress findQuestProgress(int gid, int lv)
	{
		// Returns the first entry matching both group and level. It returns null when none matches
		// or no user data is loaded.
		u_quest_progress ret = null;
		if(MenuCommon.UserCore != null)
		{
			foreach(var item in MenuCommon.UserCore.QuestProgress)
			{
				if(item.GroupID == gid && item.Lv == lv)
				{
					ret = item;
					break;
				}
			}
		}

		return ret;
   	}

	// クエストグループのクリア済みをチェック
	public static bool cleardGroup(int gid)
	{
		bool ret = false;

		// Gathers every quest of the group from both the R and S master tables, so a group split
		// across them is checked as a whole.
		List<m_quest> general = new List<m_quest>();
		if(MasterData.QuestRData != null)
		{
			foreach(var item in MasterData.QuestRData)
			{
				if(item.Value.Gid == gid)
				{
					general.Add(item.Value);
				}
			}
		}

		if(MasterData.QuestSData != null)
		{
			foreach(var item in MasterData.QuestSData)
			{
				if(item.Value.Gid == gid)
				{
					general.Add(item.Value);
				}
			}
		}

		// プレイヤー情報がありました
		if(MenuCommon.UserCore != null)
		{
			// 全てクリア
			bool allClear = true;
			foreach(var item in general)
			{
				u_quest_progress progress = findQuestProgress(item.Gid, item.Lv);
				// 存在しません
				if(progress == null)
				{
					allClear = false;
					break;
				}

				// 未クリアです
				if(progress.ClearNum <= 0)
				{
					allClear = false;
					break;
				}
			}

			// With user data present, an empty group yields true. Without user data the result
			// stays false.
			ret = allClear;
		}

		return ret;
	}


	/**
	 * mission
	 */


	// ミッション情報
	public class u_quest_mission
	{
		public u_quest_mission()
		{
		}

		public string MissionId { get;set;}
		public bool IsDaily { get; set; }				// デイリー？
		public DateTime? ClearDate {get;set;}			// クリア日時
		public bool IsClear {get;set;}					// クリア判別
	}


	// ミッション数を取得
	public int getMissionNum()
	{
		// Mission is not created by the constructor, so it must be assigned before this is called.
		return this.Mission.Count;
	}

	// ミッションのクリア済みをチェック
	public bool checkClearMission(int index)
	{
		// An index at or past the end reports the mission as not cleared instead of throwing.
		if( this.Mission.Count <= index)
		{
			return false;
		}

		u_quest_mission data = this.Mission[index];

		if( data.IsClear == false )
		{
			return false;
		}

		// デイリー？
		if( data.IsDaily == true )
		{
			// 日付更新されていたらリセットする
			if( data.ClearDate != null &&
				data.ClearDate.Value.Year == DateTime.Today.Year &&
				data.ClearDate.Value.Month == DateTime.Today.Month &&
				data.ClearDate.Value.Day == DateTime.Today.Day )
			{
				return true;
			}
		}
		else
		{
			return true;
		}

		return false;
	}

	// クエストグループのミッションクリア済みをチェック
	public static bool cleardGroupMission(int gid)
	{
		List<m_quest> general = new List<m_quest>();
		if(MasterData.QuestRData != null)
		{
			foreach(var item in MasterData.QuestRData)
			{
				if(item.Value.Gid == gid)
				{
					general.Add(item.Value);
				}
			}
		}

		if(MasterData.QuestSData != null)
		{
			foreach(var item in MasterData.QuestSData)
			{
				if(item.Value.Gid == gid)
				{
					general.Add(item.Value);
				}
			}
		}

		// プレイヤー情報がありました
		if(MenuCommon.UserCore != null)
		{
			// 全てクリア
			foreach(var item in general)
			{
				// Missing progress for any level of the group fails the whole group.
				u_quest_progress progress = findQuestProgress(item.Gid, item.Lv);
				// 存在しません
				if(progress == null)
				{
					return false;
				}

				// ユーザーミッションの管理
				foreach(var data in progress.Mission)
				{
					// 未クリア
					if(!data.IsClear)
					{
						return false;
					}

					// ミッションがデイリー？
					if( data.IsDaily == true )
					{
						// 日付更新されていたらリセットする
						if( data.ClearDate != null &&
							( data.ClearDate.Value.Year != DateTime.Today.Year ||
							data.ClearDate.Value.Month != DateTime.Today.Month ||
							data.ClearDate.Value.Day != DateTime.Today.Day ) )
						{
							// A daily mission cleared on an earlier day fails the group. One with
							// a null ClearDate is not rejected here, unlike checkClearMission.
							return false;
						}
					}
				}
			}
		}

		// Also returns true when no user data is loaded or the group has no quests.
		return true;
	}
}
