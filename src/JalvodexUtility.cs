/*
 * Sends a finished battle's damage, retry flag and an encrypted battle log to the server, then
 * turns the reply into shared game state and a status code. Either setBattleResult overload resets
 * resultStat to -2 and battleResult to null, builds the request with setBattleData, shows the
 * loading indicator and starts the call. successResult or failureResult later closes the
 * indicator, writes into Menu_ExaBattlia, MenuCommon and the static fields here, and sets
 * resultStat. Callers poll getResultStat, where -2 means no final code has been written yet.
 * setBattleData packs master data, the current party, its equipment and skills, and the per-turn
 * BattleTurnData records into comma-joined strings, serializes them as JSON and encrypts the text.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class JalvodexUtility
{
    /// <summary>
    /// Status codes written in this class: -2 reset or pending, 1 new match data stored, 102
    /// monster broken, -1 error, 3 timeout or reply without data, and 5, 6, 7, 8 mapped from server
    /// error codes in failureResult. Readers go through getResultStat.
    /// </summary>
    private static int	resultStat =	-2;
	/// <summary>
	/// Null from the moment a request starts; set by the "break" branch of successResult or by
	/// failureResult, and left null by the "monster" branch, so readers must check for null.
	/// </summary>
	public	static	BattleResultDat	battleResult;

	
	public	static	BreakMonsterData	breakMonster;
	/// <summary>
	/// Incremented once per break in successResult and never reset in this class; when a later
	/// result is not a break, a value above zero sends the game to Exa_Success instead of MainMenu.
	/// </summary>
	public static int breakNum;
	private static bool retry_buf;
	
    /// <summary>
    /// Overload for a single damage total, sent as a number. Menu_ExaBattlia.matMonster must be
    /// non-null because its times value is read. Clearing resultStat and battleResult before the
    /// call keeps a poller from reading the previous battle's outcome.
    /// </summary>
    public	static	void setBattleResult(API_Access api, int damage, bool retry, List<JalvodexUtility.BattleTurnData> battleTurnDatList = null)
    {
		resultStat = -2;
		battleResult = null;
		
		Dictionary<string, object>	logDatas = new Dictionary<string, object>();
		
		logDatas.Clear();
		logDatas.Add("damage", damage);
		logDatas.Add("retry", retry ? 1 : 0 );
		logDatas.Add("times", Menu_ExaBattlia.matMonster.times);
		// setBattleData runs synchronously here, so master data, the current party and GameResData
		// must already be filled; what goes into the payload is the encrypted string, not the raw
		// JSON.
		logDatas.Add("battle_log", setBattleData(battleTurnDatList));
		logDatas.Add("frog", QuestResData.frogTotal);
		
		// Closed again by endIndicator in successResult and in failureResult.
		Menu_DownloadingScript.startIndicator();
		
		// Both overloads use the same endpoint and callbacks; API_Access calls successResult or
		// failureResult with the reply dictionary when the request finishes.
		api.StartAccess(DefineURL.EXABATTLIA_SET_RESULT,  logDatas, new DelegateSuccess(successResult), new DelegateFailure(failureResult), false, false);
    }

	/// <summary>
	/// Overload for several damage values, sent as one comma-joined string; for example [120, 45,
	/// 300] becomes "120,45,300" and an empty list becomes an empty string. All other payload
	/// fields match the single-value overload.
	/// </summary>
	public static void setBattleResult(API_Access api, List<int> damage, bool retry, List<JalvodexUtility.BattleTurnData> battleTurnDatList = null)
	{
		resultStat = -2;
		battleResult = null;

		string[] str = new string[damage.Count];
		int count = 0;
		foreach(int key in damage){
			str[count] = key.ToString();
			count++;
		}
		string comList = string.Join(",", str);

		Dictionary<string, object>	logDatas = new Dictionary<string, object>();

		logDatas.Clear();
		logDatas.Add("damage", comList);
		logDatas.Add("retry", retry ? 1 : 0 );
		logDatas.Add("times", Menu_ExaBattlia.matMonster.times);
		logDatas.Add("battle_log", setBattleData(battleTurnDatList));
		logDatas.Add("frog", QuestResData.frogTotal);
		
		Menu_DownloadingScript.startIndicator();
		
		api.StartAccess(DefineURL.EXABATTLIA_SET_RESULT,  logDatas, new DelegateSuccess(successResult), new DelegateFailure(failureResult), false, false);
	}
	
    /// <summary>
    /// Decides what the reply means by which key returnData holds: "monster" carries the next match
    /// setup, "break" carries the battle outcome, and anything else sets the fatal code -1.
    /// </summary>
    private	static	void successResult( Dictionary<string, object> retDat )
    {
		Menu_DownloadingScript.endIndicator();
		
        // The reply must contain a "returnData" dictionary; the cast throws otherwise.
        Dictionary<string, object>	returnData = (Dictionary<string, object>)retDat["returnData"];
		if(returnData.ContainsKey("monster") )
		{
            Dictionary<string, object>	monster = (Dictionary<string, object>)returnData["monster"];
            Dictionary<string, object>	match = (Dictionary<string, object>)returnData["match"];
            Dictionary<string, object>[]	monsterDat = (Dictionary<string, object>[])returnData["monsterDats"];

			// The whole match object is replaced so no field of the previous match survives into
			// the new one.
			Menu_ExaBattlia.matMonster = null;
			Menu_ExaBattlia.matMonster = new Menu_ExaBattlia.MatchingMonster();
			Menu_ExaBattlia.matMonster.id			= int.Parse(monster["id"].ToString());
			Menu_ExaBattlia.matMonster.plate		= int.Parse(monster["plate"].ToString());
			Menu_ExaBattlia.matMonster.stat			= int.Parse(monster["stat"].ToString());
			Menu_ExaBattlia.matMonster.times		= int.Parse(monster["times"].ToString());
			Menu_ExaBattlia.matMonster.isFever		= (int.Parse(monster["fever"].ToString())==1);
			Menu_ExaBattlia.matMonster.limitTime	= new Menu_ExaBattlia.RemainingTime(uint.Parse( monster["limit_times"].ToString()));
			// The display number joins id and sid with no separator, so id 12 with sid 3 gives
			// "No.123".
			Menu_ExaBattlia.matMonster.No				= "No." + monster["id"].ToString()+ monster["sid"].ToString();
			Menu_ExaBattlia.matMonster.lv				= int.Parse(monster["lv"].ToString());
			Menu_ExaBattlia.matMonster.assist_monster	= int.Parse(monster["assist_monster"].ToString());
			
			// The five comma lists are parallel: entry i of each describes the same monster. Each
			// must have at least as many entries as monster_id_list or indexing throws; for
			// example ids "101,102" with hp "500,800" give monster 101 at 500 HP.
			string	[]monsterIdList		= monster["monster_id_list"].ToString().Split(',');
			string	[]hpRemainList		= monster["hp_remain_list"].ToString().Split(',');
			string	[]hpMaxList			= monster["hp_max_list"].ToString().Split(',');
			string	[]positionList		= monster["position_list"].ToString().Split(',');
			string	[]sizeList			= monster["size_list"].ToString().Split(',');


			Menu_ExaBattlia.matMonster.monList = new List<Menu_ExaBattlia.MonsterDat>();
			
			for(int i = 0; i < monsterIdList.Length; i++)
			{
				Menu_ExaBattlia.MonsterDat	monstersData = new Menu_ExaBattlia.MonsterDat();

				monstersData.id			= int.Parse(monsterIdList[i]);
				monstersData.hp			= int.Parse(hpRemainList[i]);
				monstersData.hp_max		= int.Parse(hpMaxList[i]);
				monstersData.position	= int.Parse(positionList[i]);
				monstersData.size		= float.Parse(sizeList[i]);

				// Finds the first monsterDats entry with the same id and stops there; if none
				// matches, the name, stats and display fields keep their defaults while the
				// list-based fields are still set.
				foreach(Dictionary<string, object> dat1 in monsterDat)
				{
					if(int.Parse(dat1["id"].ToString()) == monstersData.id)
					{
						monstersData.name		= dat1["name"].ToString();
						monstersData.gid		= int.Parse(dat1["gid"].ToString());
						monstersData.regist		= int.Parse(dat1["regist"].ToString());
						monstersData.week		= int.Parse(dat1["week"].ToString());
						monstersData.atk		= int.Parse(dat1["atk"].ToString());
						monstersData.def		= int.Parse(dat1["def"].ToString());
						monstersData.def_rate	= int.Parse(dat1["def_rate"].ToString());
						monstersData.mdef		= int.Parse(dat1["mdef"].ToString());
						monstersData.mdef_rate	= int.Parse(dat1["mdef_rate"].ToString());
						
						monstersData.disp_ofs_y = int.Parse(dat1["disp_ofs_y"].ToString());
						monstersData.menu_size  = float.Parse(dat1["menu_size"].ToString());
						// These three keys are optional and fall back to an empty string when
						// absent.
						monstersData.week_data  = !dat1.ContainsKey("weak_data")   ? string.Empty : dat1["weak_data"].ToString();
						monstersData.add_param = !dat1.ContainsKey("add_param") ? string.Empty : dat1["add_param"].ToString();
						monstersData.reg_data     = !dat1.ContainsKey("resist_data") ? string.Empty : dat1["resist_data"].ToString();
						
						monstersData.difficulty		= int.Parse( dat1["difficulty"].ToString());
						break;

					}
				}
				Menu_ExaBattlia.matMonster.monList.Add(monstersData);
			}

			// A positive assist id must exist in assistMonsterDic or the indexer throws; zero or a
			// negative id clears the selection.
			if(Menu_ExaBattlia.matMonster.assist_monster > 0)
			{
				Menu_ExaBattlia.selectAssistMonster = Menu_ExaBattlia.assistMonsterDic[Menu_ExaBattlia.matMonster.assist_monster];
			}
			else
			{
				Menu_ExaBattlia.selectAssistMonster = null;
			}

			Utility.Log("Select Assist Monster ID = " + Menu_ExaBattlia.matMonster.assist_monster);

			MenuCommon.UserPoint.Gem = int.Parse(returnData["gem"].ToString());
			
			// The fever object is rebuilt, and its feverArray is filled below from
			// returnData["fever"], which must be an object array of integer strings.
			Menu_ExaBattlia.feverDat = null;
			Menu_ExaBattlia.feverDat = new Menu_ExaBattlia.Fever();
			Menu_ExaBattlia.feverDat.index = int.Parse(match["fever_col"].ToString()); 
			Menu_ExaBattlia.feverDat.remTime = int.Parse(match["fever_time"].ToString());

			MenuCommon.UserPoint.FriendPoint = int.Parse(returnData["fp"].ToString());

			// Stores the server's times count in GameResData.exaRetryNum as well.
			GameResData.exaRetryNum = Menu_ExaBattlia.matMonster.times;
			
			foreach(object dat in (object[])returnData["fever"])
			{
				int	setFeverIndex = int.Parse(dat.ToString());
				Menu_ExaBattlia.feverDat.feverArray.Add(setFeverIndex);
			}
			// The status is only set after every field has parsed, so a parse exception above
			// leaves resultStat at -2.
			resultStat =	1;

			// Flag for the main menu to refresh the gem and point counts written above.
			MainMenuScript.MenuUINumUpdate = true;
		}
		else if(returnData.ContainsKey("break"))
		{
			// A fresh result object is created for each break reply; only isBreak, getBP and
			// add_ep come from the server here.
			battleResult = new JalvodexUtility.BattleResultDat();
			battleResult.isBreak	= int.Parse(returnData["break"].ToString()) == 1;
			battleResult.getBP		= int.Parse(returnData["bp"].ToString());
			battleResult.add_ep		= int.Parse(returnData["add_ep"].ToString());

			MenuCommon.UserPoint.FriendPoint = int.Parse(returnData["fp"].ToString());
			
			MainMenuScript.MenuUINumUpdate = true;


			// Achievements are appended to Menu_ExaBattlia.achieveList without clearing it, so
			// rows collect across replies.
			if(returnData.ContainsKey("achieve"))
			{
			    Dictionary<string, object>[]	achieves = (Dictionary<string, object>[])returnData["achieve"];
				foreach (Dictionary<string, object> achieve in achieves) {
					// A null reward_script gives one row from the reward_* fields. Otherwise the
					// script is a JSON array and each element gives one row whose t, c, i and q
					// replace text, category, item and quantity, while id, title, conditions and
					// description come from the achievement; two script entries give two rows with
					// the same id.
					if(achieve["reward_script"] == null)
					{
						Menu_ExaBattlia.RewardData	rewardData = new Menu_ExaBattlia.RewardData();
						
						rewardData.id					= int.Parse(achieve["id"].ToString());
						rewardData.title				= achieve["title"].ToString();
						rewardData.conditions_text		= achieve["conditions_text"].ToString();
						rewardData.reward_text			= achieve["reward_text"].ToString();
						
						rewardData.description			= achieve["description"].ToString();
						rewardData.category				= int.Parse(achieve["reward_category"].ToString());
						rewardData.item_id				= int.Parse(achieve["reward_item_id"].ToString());
						rewardData.quantity				= int.Parse(achieve["reward_quantity"].ToString());
						
						rewardData.isClear				= false;
						
						Menu_ExaBattlia.achieveList.Add(rewardData);
					}
					else
					{
						Dictionary<string, object>[]	script = JsonReader.Deserialize<Dictionary<string, object>[]>(achieve["reward_script"].ToString());
						foreach(Dictionary<string, object> reward in script)
						{
							Menu_ExaBattlia.RewardData	rewardData = new Menu_ExaBattlia.RewardData();
							
							rewardData.id					= int.Parse(achieve["id"].ToString());
							rewardData.title				= achieve["title"].ToString();
							rewardData.conditions_text		= achieve["conditions_text"].ToString();
							rewardData.reward_text			= reward["t"].ToString();
							
							rewardData.description			= achieve["description"].ToString();
							rewardData.category				= int.Parse(reward["c"].ToString());
							rewardData.item_id				= int.Parse(reward["i"].ToString());
							rewardData.quantity				= int.Parse(reward["q"].ToString());
							
							rewardData.isClear				= false;
							
							Menu_ExaBattlia.achieveList.Add(rewardData);
						}
					}
				}
			}

			// On a break, the plate value of the current match is added to getPlateNum, so
			// matMonster must still hold the match set up by the earlier "monster" reply.
			if( battleResult.isBreak )
			{
				Menu_ExaBattlia.getPlateNum += Menu_ExaBattlia.matMonster.plate;
				JalvodexUtility.breakNum++;
				resultStat =	102;
			}
			else
			{
				// Without a break the scene changes immediately and the method returns before the
				// EP window below; resultStat stays at -2 on this path.
				if( JalvodexUtility.breakNum > 0 )
				{
					SeqList.Exa_Success.EntryLoading();
				}
				else
				{
					SeqList.MainMenu.EntryLoading();
				}
				
				return;
			}
			
			// Only reached after a break. A positive add_ep opens the item window with the
			// constant 16 and the EP amount; otherwise Menu_ExaEntry.GetInstance(false) is called.
			if(battleResult.add_ep > 0)
			{
				GameObject itemWindowInstance = Menu_ExaEntry.GetItemWindowInstance();
				QuestClearQuestItemWindow setItemWindow = itemWindowInstance.GetComponent<QuestClearQuestItemWindow>();
				setItemWindow.Initialize(Menu_ExaEntry.GetMyselfInstance(),null,false);
				setItemWindow.Set(	16,
				                  battleResult.add_ep,
				                  0,false);
				
			}
			else
			{
				Menu_ExaEntry.GetInstance(false);
			}
		}
		else
		{
			// Neither "monster" nor "break" was present.
			resultStat =	-1;
			
			Utility.Log("set result fatal error");
		}
    }
    
    /// <summary>
    /// Checks transport flags first, then the server error code, and always ends by closing the
    /// indicator and leaving a non-null battleResult.
    /// </summary>
    private	static	void failureResult(Dictionary<string, object> retDat)
    {
		// Either flag maps to status 3 regardless of any other content in the reply.
		if(retDat.ContainsKey("isTimeout") || retDat.ContainsKey("isError"))
		{
			resultStat = 3;
		}
		else if ( retDat.ContainsKey("returnData")){
            Dictionary<string, object>	returnData = (Dictionary<string, object>)retDat["returnData"];
			
            // A returnData without errorCode changes nothing, so resultStat stays at the -2 set by
            // setBattleResult.
            if(returnData.ContainsKey("errorCode"))
			{
                int error = int.Parse(returnData["errorCode"].ToString());
				
				switch(error)
				{
				case 1:// API_RESULT_FORCE_UPDATE
				case 2:// API_RESULT_MAINTENANCE	
				case 3:// API_RESULT_SKIP_FORCE_UPDATE	
				case 5:// API_RESULT_BANNED
				case 99:// 処理エラー発生
				case 100:// inorrect value
					resultStat = -1;
					break;
					
				case 111:// EP 不足
					resultStat = 7;
					// Besides status 7, the EP window is opened with 0.
					MEnu_ExaEpWindow.InitEpWindow(0);
					break;
					
				case 180:// FP 不足
					resultStat = 8;
					// This reply also carries the current fp value, which is copied into the
					// user's points so the menu shows it.
					MenuCommon.UserPoint.FriendPoint = int.Parse(returnData["fp"].ToString());
					MainMenuScript.MenuUINumUpdate = true;
					break;
					
				case 200:// 時間切れダス
					resultStat = 5;
					break;
					
				case 210:// モンスターが違う
					resultStat = 6;
					break;
					
				// Unlisted codes are treated like the grouped codes above and map to -1.
				default:
					resultStat = -1;
					break;
				}
			}
		}
		else
		{
			resultStat = 3;
		}
		
		// The indicator is closed only after the status is written, on every failure path.
		Menu_DownloadingScript.endIndicator();
		
		// After a failure battleResult is non-null with breakRewardID -1 and every other field at
		// its default, so isBreak reads false.
		battleResult = new JalvodexUtility.BattleResultDat();
		battleResult.breakRewardID = -1;
    }
	
	/// <summary>
	/// Polled after setBattleResult; -2 means the reply has not been handled, or was handled on a
	/// path that sets no code.
	/// </summary>
	public	static	int		getResultStat()
	{
		return resultStat;
	}
	
	/// <summary>
	/// Lets callers overwrite the status, for example to reset it once a code has been acted on.
	/// </summary>
	public	static	void	setResultStat(int stat)
	{
		resultStat =	stat;
	}

	
	/// <summary>
	/// Builds one JSON object whose values are comma-terminated strings or arrays of them, adding a
	/// key only when it has content, then encrypts the JSON text. Field order inside each string is
	/// positional, so adding or moving a field shifts every later value for whoever reads it.
	/// </summary>
	public	static	string		setBattleData(List<BattleTurnData> turnDatList)
	{
		Dictionary<string, object>		setData		= new Dictionary<string, object>();
		
		///==============================================================
		/// 破壊ゲージ
		///--------------------------------------------------------------
		string		breakData	= string.Empty;
		
		// Eight break gauge fields, each followed by a comma, so this string ends with a comma and
		// is never empty.
		m_battle_break_gauge	breakGauge	= MasterData.BattleBreakGaugeData;
		
		breakData	+=	breakGauge.Id.ToString()		+ ",";
		breakData	+=	breakGauge.BreakTime.ToString()	+ ",";
		breakData	+=	breakGauge.DownSpeed.ToString() + ",";
		breakData	+=	breakGauge.HealBonus.ToString() + ",";
		breakData	+=	breakGauge.MagicBonus.ToString()+ ",";
		breakData	+=	breakGauge.StartRate.ToString() + ",";
		breakData	+=	breakGauge.SummonBonus.ToString()+ ",";
		breakData	+=	breakGauge.SummonInt.ToString()+ ",";


		///==============================================================
		/// 欠片データ
		///--------------------------------------------------------------
		ArrayList			mementArray		= new ArrayList();

		// Reads BattleMementoData keys 1 to 4, giving exactly four strings of seven fields each; a
		// missing key throws.
		for( int index = 0 ; index < 4; index++ )
		{
			string		mementData	= string.Empty;
			m_battle_memento	mementInfo	= MasterData.BattleMementoData[ index + 1 ];

			
			mementData	+=	mementInfo.Id.ToString()				+ ",";
			mementData	+=	mementInfo.AtkBonus.ToString()			+ ",";
			mementData	+=	mementInfo.BreakNumUp.ToString()		+ ",";
			mementData	+=	mementInfo.GaugeDownRate.ToString()		+ ",";
			mementData	+=	mementInfo.GaugeDownWaitFrame.ToString()+ ",";
			mementData	+=	mementInfo.GaugeUp.ToString()			+ ",";
			mementData	+=	mementInfo.MgcBonus.ToString()			+ ",";

			mementArray.Add( mementData );
		}

		
		///==============================================================
		/// 現在のメンバーデータ取得
		///--------------------------------------------------------------
		u_user_party		setParty	= MenuCommon.UserUnit.getCurrentParty();

		///==============================================================
		/// データを配列に入れる
		///--------------------------------------------------------------
		ArrayList			u_charaDatArray		= new ArrayList();
		ArrayList			m_charaDatArray		= new ArrayList();
		ArrayList			u_itemDatArray		= new ArrayList();
		ArrayList			m_weaponDatArray	= new ArrayList();
		ArrayList			m_abilityDatArray	= new ArrayList();
		ArrayList			m_skillDatArray		= new ArrayList();

		ArrayList			game_res_DatArray	= new ArrayList();

		// Slots 0 to 4 are visited but slot 4 is always skipped, and a slot whose id is not in
		// PossData is skipped too. GameResData.player is indexed by the same pos, so u_charaDat,
		// m_charaDat and game_res_data rows line up for each included member.
		for( int pos = 0; pos < 5; pos++ )
		{
			if( pos != 4 && MenuCommon.UserUnit.PossData.ContainsKey( setParty.chara[ pos ] ) )
			{
				u_character		u_cha	= MenuCommon.UserUnit.PossData[ setParty.chara[ pos ] ];
				
				
				///==============================================================
				/// ユーザーデータ
				///--------------------------------------------------------------
				{
					string			u_char_data	= string.Empty;
					
					u_char_data	+=	u_cha.Id					+ ",";
					u_char_data	+=	u_cha.Agi.ToString()		+ ",";
					u_char_data	+=	u_cha.Cid.ToString()		+ ",";
					u_char_data	+=	u_cha.Exp.ToString()		+ ",";
					u_char_data	+=	u_cha.Hp.ToString()			+ ",";
					u_char_data	+=	u_cha.Int.ToString()		+ ",";
					u_char_data	+=	u_cha.Luk.ToString()		+ ",";
					u_char_data	+=	u_cha.Lv.ToString()			+ ",";
					u_char_data	+=	u_cha.Rare.ToString()		+ ",";
					u_char_data	+=	u_cha.SkillID.ToString()	+ ",";
					u_char_data	+=	u_cha.Str.ToString()		+ ",";
					u_char_data	+=	u_cha.PlusHp.ToString()		+ ",";
					u_char_data	+=	u_cha.PlusStr.ToString()		+ ",";
					u_char_data	+=	u_cha.PlusInt.ToString()		+ ",";
					u_char_data	+=	u_cha.PlusLuk.ToString()		+ ",";
					u_char_data	+=	u_cha.PlusAgi.ToString()		+ ",";
					u_char_data	+=	u_cha.OverFusionNum.ToString()		+ ",";
					u_char_data	+=	u_cha.WeaponType.ToString()		+ ",";
					
					u_charaDatArray.Add( u_char_data );
				} // ユーザーデータ
				
				
				///==============================================================
				/// マスターデータ
				///--------------------------------------------------------------
				m_unit_character	m_cha	= u_cha.getUnitData();
				{
					string				m_char_data	= string.Empty;
					
					m_char_data	+=	m_cha.Id.ToString()				+ ",";
					m_char_data	+=	m_cha.IntAttackMul.ToString()	+ ",";
					m_char_data	+=	m_cha.IntMul.ToString()			+ ",";
					m_char_data	+=	m_cha.IntRecoveryMul.ToString()	+ ",";
					m_char_data	+=	m_cha.IntSummonMul.ToString()	+ ",";
					m_char_data	+=	m_cha.MergeLv.ToString()		+ ",";
					
					// StrEquip and StrWeapon are joined with underscores and the last one is
					// trimmed, so [3, 7] gives "3_7_" and then "3_7". Each list needs at least one
					// element, since Remove on an empty string throws.
					string tempData = string.Empty;
					foreach(int data in m_cha.StrEquip)
					{
						tempData += data.ToString() + "_";
					}
					tempData = tempData.Remove(tempData.Length-1);
					m_char_data += tempData + ",";
					
					tempData = string.Empty;
					foreach(int data in m_cha.StrWeapon)
					{
						tempData += data.ToString() + "_";
					}
					tempData = tempData.Remove(tempData.Length-1);
					m_char_data += tempData + ",";
					
					// StrMul ends the master row without a trailing comma, unlike the other rows
					// built here.
					m_char_data	+=	m_cha.StrMul.ToString();
					
					m_charaDatArray.Add( m_char_data );
				} // マスターデータ
				
				
				///==============================================================
				/// ゲーム内データ
				///--------------------------------------------------------------
				{
					
					string		game_res_data	= string.Empty;
					
					
					// GameResData.player[pos] must exist for every included slot; its values come
					// from the game itself, not from the user or master records above.
					game_res_data	+=	GameResData.player[ pos ].id			+ ",";
					game_res_data	+=	GameResData.player[ pos ].jobId.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].lv.ToString()			+ ",";
					game_res_data	+=	GameResData.player[ pos ].hp.ToString()			+ ",";
					game_res_data	+=	GameResData.player[ pos ].strength.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].intelligence.ToString()	+ ",";
					game_res_data	+=	GameResData.player[ pos ].agility.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].luck.ToString()			+ ",";
					game_res_data	+=	GameResData.player[ pos ].strMul.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].intMul.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].intAttackMul.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].intRecoveryMul.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].intSummonMul.ToString()		+ ",";
					// atkAttribute indices 0 to 5 go here and 6 and 7 go at the end after the
					// skill parameters, so the array needs at least eight entries.
					game_res_data	+=	GameResData.player[ pos ].atkAttribute[ 0 ].ToString()	+ ",";
					game_res_data	+=	GameResData.player[ pos ].atkAttribute[ 1 ].ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].atkAttribute[ 2 ].ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].atkAttribute[ 3 ].ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].atkAttribute[ 4 ].ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].atkAttribute[ 5 ].ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].flyBonus.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].skillData.id.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].skillData.listId.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].skillData.param0.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].skillData.param1.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].skillData.param2.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].skillData.param3.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].skillData.param4.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].skillData.param5.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].skillData.param6.ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].atkAttribute[ 6 ].ToString()		+ ",";
					game_res_data	+=	GameResData.player[ pos ].atkAttribute[ 7 ].ToString()		+ ",";

					game_res_DatArray.Add( game_res_data );
				}
				
				///==============================================================
				/// 装備アイテムデータ
				///--------------------------------------------------------------
				for( int index = 0; index < 5; index++ )
				{
					u_item			chara_item	= MenuCommon.UserItem.getItemData( u_cha.Id, index );
					
					if( chara_item != null )
					{
						///==============================================================
						/// ユーザーデータ
						///--------------------------------------------------------------
						{
							string			item_data	= string.Empty;
							
							item_data	+=	chara_item.Id				+ ",";
							item_data	+=	chara_item.Agi.ToString()				+ ",";
							item_data	+=	chara_item.Attr1.ToString()				+ ",";
							item_data	+=	chara_item.Attr2.ToString()				+ ",";
							item_data	+=	chara_item.Attr3.ToString()				+ ",";
							item_data	+=	chara_item.Attr4.ToString()				+ ",";
							item_data	+=	chara_item.Attr5.ToString()				+ ",";
							item_data	+=	chara_item.Attr6.ToString()				+ ",";
							item_data	+=	chara_item.AttrFly.ToString()			+ ",";
							item_data	+=	chara_item.EquipSlot.ToString()			+ ",";
							item_data	+=	chara_item.Hp.ToString()				+ ",";
							item_data	+=	chara_item.Iid.ToString()				+ ",";
							item_data	+=	chara_item.Int.ToString()				+ ",";
							item_data	+=	chara_item.Kind.ToString()				+ ",";
							item_data	+=	chara_item.Luk.ToString()				+ ",";
							item_data	+=	chara_item.Lv.ToString()				+ ",";
							item_data	+=	chara_item.OwnerId				+ ",";
							item_data	+=	chara_item.Str.ToString()				+ ",";
							item_data	+=	chara_item.ElementAttachLv1.ToString()				+ ",";
							item_data	+=	chara_item.ElementAttachLv2.ToString()				+ ",";
							item_data	+=	chara_item.ElementAttachLv3.ToString()				+ ",";
							
							u_itemDatArray.Add( item_data );
						} // ユーザーデータ
						
						
						///==============================================================
						/// マスターデータ
						///--------------------------------------------------------------
						{
							
							// Only Weapon and Ability kinds add a master row; any other kind adds
							// only the user item row. The master lookup by Iid throws if the id is
							// missing.
							switch( (MasterData.SlotItemKind)chara_item.Kind )
							{
							case MasterData.SlotItemKind.Weapon:
							{
								m_unit_weapon	weaponData	= MasterData.UnitWeaponData[ chara_item.Iid ];
								
								string		weaponDataStr	= string.Empty;
								
								weaponDataStr	+=	weaponData.Id.ToString()		+ ",";
								weaponDataStr	+=	weaponData.Attr1.ToString()	+ ",";
								weaponDataStr	+=	weaponData.Attr2.ToString()	+ ",";
								weaponDataStr	+=	weaponData.Attr3.ToString()	+ ",";
								weaponDataStr	+=	weaponData.Attr4.ToString()	+ ",";
								weaponDataStr	+=	weaponData.Attr5.ToString()	+ ",";
								weaponDataStr	+=	weaponData.Attr6.ToString()	+ ",";
								weaponDataStr	+=	weaponData.AttrFly.ToString()	+ ",";
								weaponDataStr	+=	weaponData.Kind.ToString()	+ ",";
								weaponDataStr	+=	weaponData.Limits.ToString()	+ ",";
								weaponDataStr	+=	weaponData.Attr7.ToString()	+ ",";
								weaponDataStr	+=	weaponData.Attr8.ToString()	+ ",";
								
								m_weaponDatArray.Add( weaponDataStr );
							}
								break;
								
							case MasterData.SlotItemKind.Ability:
							{
								m_unit_ability	abilityData	= MasterData.UnitAbilityData[ chara_item.Iid ];
								
								string		abilityDataStr	= string.Empty;
								
								abilityDataStr	+=	abilityData.Id.ToString()						+ ",";
								abilityDataStr	+=	abilityData.AttackType.ToString()				+ ",";
								abilityDataStr	+=	abilityData.Attr1.ToString()					+ ",";
								abilityDataStr	+=	abilityData.Attr2.ToString()					+ ",";
								abilityDataStr	+=	abilityData.Attr3.ToString()					+ ",";
								abilityDataStr	+=	abilityData.Attr4.ToString()					+ ",";
								abilityDataStr	+=	abilityData.Attr5.ToString()					+ ",";
								abilityDataStr	+=	abilityData.Attr6.ToString()					+ ",";
								abilityDataStr	+=	abilityData.AttrFly.ToString()					+ ",";
								abilityDataStr	+=	abilityData.EffectKind.ToString()				+ ",";
								abilityDataStr	+=	abilityData.EffectParam0.ToString()				+ ",";
								abilityDataStr	+=	abilityData.EffectParam1.ToString()				+ ",";
								abilityDataStr	+=	abilityData.EffectParam2.ToString()				+ ",";
								abilityDataStr	+=	abilityData.EffectParam3.ToString()				+ ",";
								abilityDataStr	+=	abilityData.EffectRate.ToString()				+ ",";
								abilityDataStr	+=	abilityData.InvocCount.ToString()				+ ",";
								abilityDataStr	+=	abilityData.Kind.ToString()						+ ",";
								abilityDataStr	+=	abilityData.ShortPerLevel.ToString()			+ ",";
								abilityDataStr	+=	abilityData.SorceryType.ToString()				+ ",";
								abilityDataStr	+=	abilityData.Hp.ToString()						+ ",";
								abilityDataStr	+=	abilityData.HpRate.ToString()					+ ",";
								abilityDataStr	+=	abilityData.Str.ToString()						+ ",";
								abilityDataStr	+=	abilityData.StrRate.ToString()					+ ",";
								abilityDataStr	+=	abilityData.Agi.ToString()						+ ",";
								abilityDataStr	+=	abilityData.AgiRate.ToString()					+ ",";
								abilityDataStr	+=	abilityData.Int.ToString()						+ ",";
								abilityDataStr	+=	abilityData.IntRate.ToString()					+ ",";
								abilityDataStr	+=	abilityData.Luk.ToString()						+ ",";
								abilityDataStr	+=	abilityData.LukRate.ToString()					+ ",";
								
								abilityDataStr	+=	abilityData.Attr7.ToString()					+ ",";
								abilityDataStr	+=	abilityData.Attr8.ToString()					+ ",";
								
								m_abilityDatArray.Add( abilityDataStr );
							}
								break;
							}
						} // マスターデータ
					}
				}
				
				
				///==============================================================
				/// キャラスキル
				///--------------------------------------------------------------
				m_unit_job_skill		skill	= null;
				
				// The user record's SkillID takes priority and the master SkillID is the fallback;
				// if neither exists there is no skill row, so m_skillDat can have fewer rows than
				// m_charaDat.
				if( MasterData.UnitJobSkillData.ContainsKey( u_cha.SkillID ) ){
					skill	= MasterData.UnitJobSkillData[ u_cha.SkillID ];
				}else if( MasterData.UnitJobSkillData.ContainsKey( m_cha.SkillID ) ){
					skill	= MasterData.UnitJobSkillData[ m_cha.SkillID ];
				}
				
				if( skill != null )
				{
					string		skillData	= string.Empty;
					
					skillData		+=	skill.Id.ToString()			+ ",";
					skillData		+=	skill.Param0.ToString()		+ ",";
					skillData		+=	skill.Param1.ToString()		+ ",";
					skillData		+=	skill.Param2.ToString()		+ ",";
					skillData		+=	skill.Param3.ToString()		+ ",";
					skillData		+=	skill.Param4.ToString()		+ ",";
					skillData		+=	skill.Param5.ToString()		+ ",";
					skillData		+=	skill.Param6.ToString()		+ ",";
					
					skillData		+=	skill.SkillKind.ToString()	+ ",";
					
					m_skillDatArray.Add( skillData );
				}
			}
		}

		///==============================================================
		/// 戦闘ログ
		///--------------------------------------------------------------
		ArrayList	turnDataArr	= new ArrayList();

		// A null list adds no turn_data key; each turn adds one string.
		if( turnDatList != null )
		{
			foreach( BattleTurnData turnData in turnDatList )
			{
				string	dataStr	= string.Empty;

				dataStr	+=	turnData.physical_damage	+ ",";
				dataStr	+=	turnData.magical_damage		+ ",";
				dataStr	+=	turnData.skill_damage		+ ",";
				dataStr	+=	turnData.break_point		+ ",";
				dataStr	+=	turnData.critical_num		+ ",";
				
				string	idListStr	= string.Empty;
				// Each list field becomes an underscore-joined value with the trailing underscore
				// trimmed. The constructor seeds each list with -1, so an untouched list gives
				// "-1"; an emptied list would make Remove throw.
				foreach( int magicID in turnData.magic_id_list )
				{
					idListStr	+= magicID.ToString() +"_";
				}
				idListStr	= idListStr.Remove( idListStr.Length - 1 );
				dataStr	+=	idListStr				+ ",";
				
				idListStr	= string.Empty;
				foreach( int skillID in turnData.skill_id_list )
				{
					idListStr	+= skillID.ToString() + "_";
				}
				idListStr	= idListStr.Remove( idListStr.Length - 1 );
				
				dataStr	+=	idListStr				+ ",";
				
				dataStr	+=	turnData.rem_break_time		+ ",";
				dataStr	+=	turnData.mement				+ ",";
				dataStr	+=	turnData.block_num			+ ",";
				dataStr	+=	turnData.retry_num			+ ",";
				dataStr	+=	turnData.elapsed_time		+ ",";
				dataStr	+=	turnData.difficulty			+ ",";
				dataStr	+=	turnData.leader_skill		+ ",";
				
				string		debuffStr	= string.Empty;
				foreach( int dID in turnData.debuff_id_list)
				{
					debuffStr	+=	dID.ToString() + "_";
				}
				debuffStr	=	debuffStr.Remove( debuffStr.Length - 1 );
				dataStr	+=	debuffStr		+ ",";

				dataStr	+=	turnData.debuff_damage		+ ",";


				string	charSkillIDStr	= string.Empty;
				foreach( int charSkillID in turnData.characteristic_skill_id_list )
				{
					charSkillIDStr	+= charSkillID.ToString() + "_";
				}
				charSkillIDStr	= charSkillIDStr.Remove( charSkillIDStr.Length - 1 );
				
				dataStr	+= charSkillIDStr		+ ",";
				


				charSkillIDStr	= string.Empty;
				foreach( int charSkillGauge in turnData.characteristic_skill_gauge )
				{
					charSkillIDStr	+= charSkillGauge.ToString() + "_";
				}
				charSkillIDStr	= charSkillIDStr.Remove( charSkillIDStr.Length - 1 );
				
				dataStr	+=	charSkillIDStr		+ ",";

				
				
				dataStr	+=	turnData.characteristic_skill_damage	+ ",";
				dataStr	+=	turnData.party_hp						+ ",";


				string	monsterHpStr	= string.Empty;
				foreach( int mHp in turnData.monster_hp_list )
				{
					monsterHpStr	+=	mHp.ToString() + "_";
				}
				monsterHpStr	=	monsterHpStr.Remove( monsterHpStr.Length - 1 );
				dataStr	+=	monsterHpStr		+ ",";
				                     
				turnDataArr.Add( dataStr );
			}
		}
		
		// The break string and the four memento entries are always present, so setData is never
		// empty and Serialize always runs; the other arrays are left out when empty.
		if( breakData.Length > 0 ){
			setData.Add("break"			, breakData);
		}

		if( mementArray.Count > 0 ){
			setData.Add("mement"		, mementArray);
		}

		if( u_charaDatArray.Count > 0 ){
			setData.Add("u_charaDat"	, u_charaDatArray);
		}
		if( m_charaDatArray.Count > 0 ){
			setData.Add("m_charaDat"	, m_charaDatArray);
		}
		if( u_itemDatArray.Count > 0 ){
			setData.Add("u_itemDat"		, u_itemDatArray);
		}
		
		if( m_weaponDatArray.Count > 0 ){
			setData.Add("m_weaponDat"	, m_weaponDatArray);
		}
		
		if( m_abilityDatArray.Count > 0 ){
			setData.Add("m_abilityDat"	, m_abilityDatArray);
		}

		if( m_skillDatArray.Count > 0 ){
			setData.Add("m_skillDat"	, m_skillDatArray);
		}
		
		if( turnDataArr.Count > 0 ){
			setData.Add("turn_data"		, turnDataArr);
		}
		
		if( game_res_DatArray.Count > 0 ){
			setData.Add("game_res_data"	, game_res_DatArray);
		}

		
		string	logString		= string.Empty;

		if( setData.Count > 0)
		{
			logString	= JsonWriter.Serialize( setData );
			
		}
		
		Utility.Log( "battle_data" + logString  );
		
		// The key is read from Utility.getByte(1) and decoded as UTF-8; only the plain JSON is
		// logged before encryption, and the ciphertext is what becomes battle_log.
		UTF8Encoding	encoding	= new UTF8Encoding();
		
		string	cryptLogString	= AESCrypt.EncryptString( logString , encoding.GetString( Utility.getByte(1) ) );
		
		Utility.Log( "crypt_battle_data" + cryptLogString  );
		
		return cryptLogString;
	}

    /// <summary>
    /// cursole_select.se
    /// </summary>
    public static void PlaySE_OK()
    {
        // PlaySE_OK and PlaySE_Enter play the same clip; PlaySE_Cancel uses a different one.
        SoundDrv.PlaySe("se1001");
    }
    public static void PlaySE_Cancel()
    {
        SoundDrv.PlaySe("se1002");
    }
    public static void PlaySE_Enter()
    {
        SoundDrv.PlaySe("se1001");
    }

	/// <summary>
	/// Outcome of a result call. successResult's break branch fills isBreak, getBP and add_ep;
	/// failureResult sets breakRewardID to -1.
	/// </summary>
	public class BattleResultDat
	{
		public	bool			isBreak;
		public	int				plate_id;
		
		public	int				breakRewardID;
		
		public	int				getBP;
		
		public	int				add_ep;

	    public BattleResultDat() { }
	}

	public class BreakRewardData
	{
		public	string		rewardTitle;
		public	int			rewardPoint;
		
		
		public	string		rewardTable;
		public	string		rewardColumn;

        public BreakRewardData() { }
	}

	public class BreakMonsterData
	{
		public	int			gid;
		public	int			lv;
		public	string		name;
		public	bool		isFever;

        public BreakMonsterData() { }
	}

	// ターン中の各ダメージを保存
	public class BattleTurnData
	{
		/// <summary>
		/// Holds one turn; setBattleData writes these fields in a fixed order that differs from the
		/// declaration order, so both places must change together.
		/// </summary>
		public	int			physical_damage;
		public	int			magical_damage;
		public	int			skill_damage;
		public	float		break_point;
		public	int			critical_num;
		public	List<int>	magic_id_list;
		public	List<int>	skill_id_list;
		public	int			rem_break_time;
		public	int			mement;
		public	int			block_num;
		public	int			retry_num;
		public	int			elapsed_time;
		public	int			difficulty;
		
		public	int			leader_skill;
		public	List<int>	debuff_id_list;
		public	int			debuff_damage;

		public	List<int>	characteristic_skill_id_list;
		public	List<int>	characteristic_skill_gauge;
		public	int			characteristic_skill_damage;

		public	int			party_hp;
		public	List<int>	monster_hp_list;

        /// <summary>
        /// Scalars start at zero and each list starts with a single -1, so an unused list
        /// serializes as "-1" and the trimming in setBattleData always has a character to remove.
        /// </summary>
        public BattleTurnData()
        {
            physical_damage = 0;
            magical_damage = 0;
            skill_damage = 0;
            break_point = 0;
            critical_num = 0;

            rem_break_time = 0;
            mement = 0;
            block_num = 0;
            retry_num = 0;
            elapsed_time = 0;
            leader_skill = 0;

            debuff_damage = 0;
            characteristic_skill_damage = 0;
            party_hp = 0;

            magic_id_list = new List<int>();
            magic_id_list.Add(-1);
            skill_id_list = new List<int>();
            skill_id_list.Add(-1);
            debuff_id_list = new List<int>();
            debuff_id_list.Add(-1);
            characteristic_skill_id_list = new List<int>();
            characteristic_skill_id_list.Add(-1);
            characteristic_skill_gauge = new List<int>();
            characteristic_skill_gauge.Add(-1);
            monster_hp_list = new List<int>();
            monster_hp_list.Add(-1);
        }
	}

}
