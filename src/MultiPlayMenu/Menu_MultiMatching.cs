/*
 * Runs the multiplayer matching screen as a state machine that advances once per frame: Update
 * calls SeqController, which acts on seqStat, while web API answers and Photon callbacks set
 * seqStat for the next frame. The flow fetches a list of master servers, connects to the first
 * alive one not yet tried, and moves to the next one if the master is full or drops. It then asks
 * the server for a room ID and joins that Photon room. The master client hands out slots 0–3
 * through the static PffmpDefine.PlayerIDs table, and each client then broadcasts its party. The
 * party list is rebuilt from those RPCs, and the quest starts once every slot has pressed OK. api
 * and mDatSet must be assigned before anything starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using PffMultiPlay;

namespace MultiPlayMenu
{
	/// <summary>
	/// Photon callbacks such as OnConnectedToMaster and OnJoinedRoom are found by name on this
	/// component, and the PunRPC methods travel through photonView, which OnStart gives a fixed
	/// view ID.
	/// </summary>
	public class Menu_MultiMatching : Photon.MonoBehaviour
	{
		/// <summary>
		/// Sequence states. SeqController does work only in the Start states, SendParty and
		/// Failure. The other states wait for an asynchronous callback to move the sequence on.
		/// </summary>
		private enum MMSeqStat
		{
			Non,					//開始待ち,０初期値
			StartGetMasterUrl,		//マスターURL取得開始 ,1
			GettingMasterUrl,		//マスターURL取得中 ,2
			StartConnectMaster,		//マスター接続開始 ,3
			ConnectingMaster,		//マスター接続中 ,4
			StartMatchRoom,			//部屋割り開始 ,5
			MatchingRoom,			//部屋割り中 ,6
			StartJoinRoom,			//入室開始 ,7
			ConnectingRoom,			//入室中 ,8
			SendParty,				//パーティ送信中 ,9
			WaitingForStart,		//開始待ち ,10
			Failure,				//失敗 ,11
			Disconnected,			//切断 ,12
			End						//終了  ,13
		}

		/// <summary>
		/// SeqController reads this every frame. Callbacks write it, so a change made by a callback
		/// takes effect on the next Update.
		/// </summary>
		private MMSeqStat				seqStat;				///< 状態
		private API_Access				api;					///< 通信モジュール
		private string					masterUrl;				///< マスターURL
		/// <summary>
		/// Number of the chosen master. It is sent with the matching, removal, correction and
		/// member requests so the server knows which master the room belongs to.
		/// </summary>
		private int						masterID;				///< マスターID
		/// <summary>
		/// Empty until matching succeeds. RemoveRoom treats empty as not in a room and sends
		/// nothing.
		/// </summary>
		private string					roomID;					///< 部屋ID
		/// <summary>
		/// Must be assigned, together with api, before the sequence leaves Non. quest_id drives
		/// matching, and player_max drives the list size and the ready count.
		/// </summary>
		public MatchingDataSet			mDatSet;				///<マッチング情報
		public GameObject				PTListScrollObj;		///<Editor用
		public GameObject				PTListGridObj;			///<Editor用
		public GameObject				PTListOrgObj;			///<Editor用
		/// <summary>
		/// Keyed by slot number (the party's playerID), not by Photon actor ID. There is at most
		/// one party per slot.
		/// </summary>
		private Dictionary<int, PartyData>		dicPartyData;	///<パーティ情報
		/// <summary>
		/// Members the server reports for the room. CheckMember marks the ones whose party has
		/// arrived.
		/// </summary>
		private List<RoomMember>		lisMember;				///<部屋の参加者リスト
		/// <summary>
		/// Candidate masters in server order. Each entry's check flag records that a connection was
		/// already tried, so ConnectToMaster moves on to the next one.
		/// </summary>
		private List<PhotonMasterData>	lisMasterData;			///<マスターデータリスト
		private PhotonMasterData		connectMaster;			///<接続中マスターデータ
		private string					erroMessage;			///<エラーメッセージ
		/// <summary>
		/// Set by OnJoinedRoom. It decides whether a disconnect retries another master or removes
		/// the user from the room.
		/// </summary>
		private bool					inRoom;					///<入室中フラグ
		/// <summary>
		/// Set just before a deliberate Disconnect so that OnDisconnectedFromPhoton returns
		/// straight to the previous menu.
		/// </summary>
		private bool					isBackForced;			///<強制戻りフラグ
		private int						frameCnt;				///<Editor用

		/// <summary>
		/// Assigning a non-null value here is one of the two conditions that let the sequence leave
		/// Non.
		/// </summary>
		public API_Access apiAccess{ get { return api; } set { api = value; } }

		private void Start()
		{
		}

		//---------------------------------------------------------------------------
		/*! @brief   初期化
		 *  @param   void
		 *  @retval  void
		 */
		//---------------------------------------------------------------------------
		private void OnStart()
		{
			// A fixed view ID gives every client's copy of this screen the same PhotonView, so the
			// RPCs sent below reach this component on each client.
			photonView.viewID = 1;
			
			inRoom			= false;
			isBackForced	= false;

			erroMessage		= string.Empty;

			//強制的に切断
			if (PhotonNetwork.connected || PhotonNetwork.connecting)
			{
				// A session is still up, so it is closed first and this call stops here. Because
				// isBackForced is set, OnDisconnectedFromPhoton will leave the screen instead of
				// starting matching.
				isBackForced = true;
				PhotonNetwork.Disconnect();
				return;
			}

			//↓強制切断が間に合わない場合の対処
			PhotonNetwork.autoJoinLobby = false;

			//処理
			seqStat = MMSeqStat.Non;

			// PlayerIDs is static and shared. It maps a Photon actor ID, as a string, to a slot
			// number, and it is emptied so no slots carry over from an earlier match.
			if (PffmpDefine.PlayerIDs == null)
			{
				PffmpDefine.PlayerIDs = new Dictionary<string, int>();
			}
			PffmpDefine.PlayerIDs.Clear();

			// Fresh collections, so parties, members and masters from a previous match are
			// dropped.
			dicPartyData				= new Dictionary<int, PartyData>();
			lisMember					= new List<RoomMember>();
			lisMasterData				= new List<PhotonMasterData>();

			//Editor用
			PTListOrgObj.SetActive(false);
			// Every row under the grid is a clone made by makeContents, and all of them are
			// destroyed so the list starts empty. The template row stays hidden.
			int childCnt				= PTListGridObj.transform.childCount;
			frameCnt					= 0;

			//Editor用
			if (0 < childCnt)
			{
				for (int ii = childCnt - 1; ii >= 0; ii--)
				{
					Destroy(PTListGridObj.transform.GetChild(ii).gameObject);
				}
			}
		}

		//---------------------------------------------------------------------------
		/*! @brief   更新開始
		 *  @param   void
		 *  @retval  void
		 */
		//---------------------------------------------------------------------------
		private void Update()
		{
			// The whole matching sequence is driven from here, one step per frame.
			SeqController();
		}

		//---------------------------------------------------------------------------
		/*! @brief   シーケンス制御
		 *  @param   void
		 *  @retval  void
		 */
		//---------------------------------------------------------------------------
		private void SeqController()
		{
			// Each working state sets a waiting state before it returns, so its request goes out
			// only once. The callback that answers then moves the sequence on.
			switch (seqStat)
			{
				case MMSeqStat.Non:
					// Stays in Non until both api and mDatSet have been assigned from outside.
					if (api != null && mDatSet != null)
					{
						seqStat = MMSeqStat.StartGetMasterUrl;
					}
					break;
				case MMSeqStat.StartGetMasterUrl:				//マスターURL取得開始
					GetMasterStart();
					break;
				case MMSeqStat.ConnectingMaster:				//マスター接続中
					break;
				case MMSeqStat.StartMatchRoom:					//部屋割り開始
					MatchingStart();
					break;
				case MMSeqStat.ConnectingRoom:					//入室中
					break;
				case MMSeqStat.SendParty:						//パーティ送信
					SendPartyData();
					break;
				case MMSeqStat.WaitingForStart:					//開始待ち
					break;
				case MMSeqStat.Failure:							//中断
					// The message is shown once and the state moves to End, where nothing happens,
					// so the dialog is not reopened every frame.
					FailureMessage(erroMessage);
					seqStat = MMSeqStat.End;
					break;
				case MMSeqStat.Disconnected:					//切断（現在不使用）
					break;
				default:										//なにもしない
					break;
			}
		}

		//---------------------------------------------------------------------------
		/*! @brief   マスター取得開始
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void GetMasterStart()
		{
			// The indicator and input mask stay up until OnJoinedRoom or a failure path closes
			// them.
			Menu_DownloadingScript.startIndicator();
			MainMenuScript.dispMenuInputMask();

			Dictionary<string, object> sendData = new Dictionary<string, object>();

			sendData.Clear();

			// Requests the master list with an empty body. The answer arrives in successGetMaster
			// or failureGetMaster.
			api.StartAccess(DefineURL.MULTIPLAY_GET_MASTER_URL, sendData, successGetMaster, failureGetMaster, false, false);

			// Set right after sending so the next frame does not send the request again.
			seqStat = MMSeqStat.ConnectingMaster;
		}

		//---------------------------------------------------------------------------
		/*! @brief   マスター取得成功
		 *  @param   retData		戻りデータ
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void successGetMaster(Dictionary<string, object> retDat)
		{
			// The list is rebuilt on each answer, so every check flag starts false again.
			lisMasterData.Clear();

			// Each entry must carry no, url, roomLimit, playerLimit and alive. A missing key or a
			// non-numeric value throws here.
			Dictionary<string, object>[] dicMDataArray = (Dictionary<string, object>[])retDat["master"];

			foreach (Dictionary<string, object> dicMData in dicMDataArray)
			{
				PhotonMasterData pmData = new PhotonMasterData();

				pmData.no				= int.Parse(dicMData["no"].ToString());
				pmData.url				= dicMData["url"].ToString();
				pmData.roomLimit		= int.Parse(dicMData["roomLimit"].ToString());
				pmData.playerLimit		= int.Parse(dicMData["playerLimit"].ToString());
				// Only an alive value of exactly 1 marks the master usable. For example, 0 and 2
				// are both treated as down.
				pmData.isAlive			= (int.Parse(dicMData["alive"].ToString()) == 1) ? true : false;
				pmData.check			= false;

				lisMasterData.Add(pmData);
			}

			// The connection starts straight from this callback, not through SeqController.
			ConnectToMaster();
		}

		//---------------------------------------------------------------------------
		/*! @brief   マスター接続
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void ConnectToMaster()
		{
			// Picks the first master in list order that is alive and not yet tried, and marks it
			// tried, so repeated calls walk down the list. For example, with A alive, B down and C
			// alive, successive calls pick A, then C, then none.
			connectMaster = null;

			foreach (PhotonMasterData pmData in lisMasterData)
			{
				if (!pmData.check && pmData.isAlive)
				{
					pmData.check		= true;
					connectMaster		= pmData;
					break;
				}
			}

			if (connectMaster != null)
			{
				masterUrl				= connectMaster.url;
				masterID				= connectMaster.no;

				// Custom authentication sends the native user ID, the PhotonPass value and the
				// master number. A rejection arrives in OnCustomAuthenticationFailed.
				PhotonNetwork.AuthValues								= new AuthenticationValues();
				PhotonNetwork.AuthValues.AuthType						= CustomAuthenticationType.Custom;
				PhotonNetwork.AuthValues.AddAuthParameter("uid",			MenuCommon.UserCore.NativeUserID.ToString());
				PhotonNetwork.AuthValues.AddAuthParameter("pass",			API_Access.PhotonPass);
				PhotonNetwork.AuthValues.AddAuthParameter("master",			masterID.ToString());

				// Connects straight to the chosen master on port 5055, using the app version as
				// the game version. Success arrives in OnConnectedToMaster.
				PhotonNetwork.ConnectToMaster(masterUrl, 5055, "YOUR_PHOTON_APP_ID", Define.APP_VERSION);
			}
			else
			{
				// No usable master is left, so the indicator and mask close and the sequence fails
				// with the fixed message set here instead of FailureMessage's default.
				Menu_DownloadingScript.endIndicator();
				MainMenuScript.closeMenuInputMask();
				seqStat				= MMSeqStat.Failure;
				erroMessage			= "現在アクセスが集中しているため\n接続制限を行っています\nしばらくお待ちください";
			}
		}

		//---------------------------------------------------------------------------
		/*! @brief   マスター取得失敗
		 *  @param   retData		戻りデータ
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void failureGetMaster(Dictionary<string, object> retDat)
		{
			// erroMessage stays empty, so FailureMessage falls back to its default text.
			Menu_DownloadingScript.endIndicator();
			MainMenuScript.closeMenuInputMask();
			seqStat = MMSeqStat.Failure;
		}

		//---------------------------------------------------------------------------
		/*! @brief   マスター接続完了
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		public virtual void OnConnectedToMaster()
		{
			Utility.Log("OnConnectedToMaster");

			Utility.Log("countOfRooms = "				+ PhotonNetwork.countOfRooms);
			Utility.Log("countOfPlayers = "				+ PhotonNetwork.countOfPlayers);
			Utility.Log("countOfPlayersInRooms = "		+ PhotonNetwork.countOfPlayersInRooms);
			Utility.Log("countOfPlayersOnMaster = "		+ PhotonNetwork.countOfPlayersOnMaster);

			// If the players already in rooms on this master reach its playerLimit, the client
			// disconnects. Because inRoom is still false, OnDisconnectedFromPhoton then calls
			// ConnectToMaster to try the next master. For example, a playerLimit of 100 with 100
			// players in rooms causes a retry.
			if (PhotonNetwork.countOfPlayersInRooms >= connectMaster.playerLimit)
			{
				PhotonNetwork.Disconnect();
				return;
			}

			seqStat = MMSeqStat.StartMatchRoom;					//部屋割り開始へ
		}

		//---------------------------------------------------------------------------
		/*! @brief   マスター認証失敗
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		public virtual void OnCustomAuthenticationFailed(string debugMessage)
		{
			Utility.Log("OnCustomAuthenticationFailed : " + debugMessage);
			// An authentication rejection ends the sequence with the default message, and no other
			// master is tried.
			seqStat = MMSeqStat.Failure;
		}

		//---------------------------------------------------------------------------
		/*! @brief   マッチング開始
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void MatchingStart()
		{
			// Cleared first so that a disconnect before matching answers does not send a room
			// removal.
			roomID						= string.Empty;

			Menu_DownloadingScript.startIndicator();
			MainMenuScript.dispMenuInputMask();

			Dictionary<string, object> sendData = new Dictionary<string, object>();

			sendData.Clear();

			// The server picks the room from the quest ID and the master number.
			sendData.Add("qid", mDatSet.quest_id);
			sendData.Add("master", masterID);

			api.StartAccess(DefineURL.MULTIPLAY_MATCHING, sendData, successMatching, failureMatching, false, false);

			// Waiting state that holds until OnJoinedRoom or a failure callback changes it.
			seqStat = MMSeqStat.ConnectingRoom;
		}

		//---------------------------------------------------------------------------
		/*! @brief   マッチング成功
		 *  @param   retData		戻りデータ
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void successMatching(Dictionary<string, object> retDat)
		{
			// The server's room_id becomes the Photon room name, so every client given the same ID
			// meets in the same room.
			roomID						= retDat["room_id"].ToString();

			// The hate table is replaced on each match. A repeated action_name in the answer makes
			// Add throw.
			Menu_Multi.dicHate = new Dictionary<string, int>();

			Dictionary<string, object>[] dicHateArray = (Dictionary<string, object>[])retDat["hate"];

			foreach (Dictionary<string, object> dicHate in dicHateArray)
			{
				Menu_Multi.dicHate.Add(dicHate["action_name"].ToString(), int.Parse(dicHate["value"].ToString()));
				Utility.Log("Hate Rate : " + dicHate["action_name"] + " = " + dicHate["value"]);
			}

			lisMember.Clear();

			// member is optional. Without it lisMember stays empty and CheckMember has nothing to
			// correct.
			if (retDat.ContainsKey("member"))
			{
				Dictionary<string, object>[] dicMemberArray = (Dictionary<string, object>[])retDat["member"];

				foreach (Dictionary<string, object> dicMember in dicMemberArray)
				{
					RoomMember roomMemberDat	= new RoomMember();

					roomMemberDat.userID		= dicMember["uid"].ToString();
					roomMemberDat.isExistence	= false;

					lisMember.Add(roomMemberDat);
				}
			}

			// Slots are cleared again so that only the master client's broadcast fills them.
			PffmpDefine.PlayerIDs.Clear();

			RoomOptions roomOptions						= new RoomOptions();
			// MaxPlayers is a byte, so player_max is narrowed to fit. The quest ID is stored as a
			// custom room property.
			roomOptions.MaxPlayers						= (byte)mDatSet.player_max;
			roomOptions.CustomRoomProperties			= new ExitGames.Client.Photon.Hashtable() { { "qid", mDatSet.quest_id } };

			// Joins the room if it exists and creates it if not. OnJoinedRoom follows in both
			// cases, and OnCreatedRoom follows only for the creator.
			PhotonNetwork.JoinOrCreateRoom(roomID, roomOptions, TypedLobby.Default);
		}

		//---------------------------------------------------------------------------
		/*! @brief   マッチング失敗
		 *  @param   retData		戻りデータ
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void failureMatching(Dictionary<string, object> retDat)
		{
			Menu_DownloadingScript.endIndicator();
			MainMenuScript.closeMenuInputMask();
			// erroMessage stays empty here, so the default failure text is shown.
			seqStat = MMSeqStat.Failure;
		}

		//---------------------------------------------------------------------------
		/*! @brief   ルーム生成完了
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		public virtual void OnCreatedRoom()
		{
			Utility.Log("OnCreatedRoom");
		}

		//---------------------------------------------------------------------------
		/*! @brief   ルーム入室完了
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		public virtual void OnJoinedRoom()
		{
			// From now on a disconnect removes the user from the room instead of retrying a
			// master.
			inRoom = true;
			Menu_DownloadingScript.endIndicator();
			MainMenuScript.closeMenuInputMask();

			Utility.Log("OnJoinedRoom");
			Utility.Log("countOfRooms = "				+ PhotonNetwork.countOfRooms);
			Utility.Log("countOfPlayers = "				+ PhotonNetwork.countOfPlayers);
			Utility.Log("countOfPlayersInRooms = "		+ PhotonNetwork.countOfPlayersInRooms);
			Utility.Log("countOfPlayersOnMaster = "		+ PhotonNetwork.countOfPlayersOnMaster);
			seqStat				= MMSeqStat.WaitingForStart;

			// After 5 seconds, CheckMember compares the server's member list with the parties
			// received by then.
			Invoke("CheckMember", 5.0f);

			//マスターならIDを設定しRPCで送信
			if (PffmpManager.IsMasterClient)
			{
				// The master client passes its own player here, so it takes a slot and broadcasts
				// the table the same way it does for a newcomer.
				OnPhotonPlayerConnected(PhotonNetwork.player);
			}
		}

		//---------------------------------------------------------------------------
		/*! @brief   photon接続失敗
		 *  @param   cause			原因
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
		{
			Utility.Log("OnFailedToConnectToPhoton");
			// A failure to reach Photon ends in Failure with the default message.
			seqStat = MMSeqStat.Failure;
		}

		//---------------------------------------------------------------------------
		/*! @brief   接続失敗
		 *  @param   cause			原因
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		public virtual void OnConnectionFail(DisconnectCause cause)
		{
			Utility.Log("OnConnectionFail");
			// A dropped connection also ends in Failure with the default message, whether or not a
			// room was joined.
			seqStat = MMSeqStat.Failure;
		}

		//---------------------------------------------------------------------------
		/*! @brief   PhotonServerとの接続が切れた
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		public virtual void OnDisconnectedFromPhoton()
		{
			// A deliberate leave, from OnStart or BackMenu, returns to the previous menu without
			// contacting the server.
			if (isBackForced)
			{
				MainMenuScript.closeFooterInputMask();
				MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
				return;
			}

			// A disconnect before the room is joined means the master was full or dropped, so the
			// next master in the list is tried.
			if (!inRoom)
			{
				ConnectToMaster();
				return;
			}

			Utility.Log("OnDisconnectedFromPhoton");
			seqStat = MMSeqStat.Disconnected;

			// After being in a room, the server is told this user left. Success returns to the
			// previous menu.
			RemoveRoom(MenuCommon.UserCore.NativeUserID.ToString());
		}

		//---------------------------------------------------------------------------
		/*! @brief   部屋削除
		 *  @param   userID			ユーザーID
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void RemoveRoom(string userID)
		{
			//退室中
			if (string.IsNullOrEmpty(roomID))
			{
				return;
			}

			Menu_DownloadingScript.startIndicator();
			MainMenuScript.dispMenuInputMask();

			Dictionary<string, object> sendData = new Dictionary<string, object>();

			sendData.Clear();

			sendData.Add("player_id", userID);
			sendData.Add("master_id", masterID);
			sendData.Add("room_id", roomID);
			// Sends the player, master and room, with a fixed scene value of 0.
			sendData.Add("scene", 0);

			api.StartAccess(DefineURL.MULTIPLAY_DISCONNECT, sendData, successRemoveRoom, failureRemoveRoom, false, false);
		}

		//---------------------------------------------------------------------------
		/*! @brief   部屋削除成功
		 *  @param   retData		戻りデータ
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void successRemoveRoom(Dictionary<string, object> retDat)
		{
			Menu_DownloadingScript.endIndicator();
			MainMenuScript.closeMenuInputMask();
			MainMenuScript.closeFooterInputMask();

			// pushBackButton leaves the matching screen.
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
		}

		//---------------------------------------------------------------------------
		/*! @brief   部屋削除失敗
		 *  @param   retData		戻りデータ
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void failureRemoveRoom(Dictionary<string, object> retDat)
		{
			Menu_DownloadingScript.endIndicator();
			MainMenuScript.closeMenuInputMask();
			// The failure dialog's handler, BackMenu, is what leaves the screen in this case.
			seqStat = MMSeqStat.Failure;
		}

		//---------------------------------------------------------------------------
		/*! @brief   他プレイヤーが切断した
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
			Utility.Log("OnPhotonPlayerDisconnected");
			Utility.Log("Player ID = " + otherPlayer.ID);

			//マスターならIDを削除しRPCで送信
			if (PffmpManager.IsMasterClient)
			{
				// Only the master client keeps the slot table. If the leaver had a slot, every
				// client, this one included through the server, drops that slot and its party.
				if (PffmpDefine.PlayerIDs.ContainsKey(otherPlayer.ID.ToString()))
				{
					object[] param =
					{
						otherPlayer.ID
					};

					photonView.RPC("RPC_RemovePlayerIDs", PhotonTargets.AllViaServer, param);
				}

				// Reloads the member list from the server, and the answer schedules the next
				// CheckMember.
				GetMember();
			}
		}

		//---------------------------------------------------------------------------
		/*! @brief   他プレイヤーが接続した
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
		{
			Utility.Log("OnPhotonPlayerConnected");
			Utility.Log("Player ID = " + newPlayer.ID);

			//マスターならIDを設定しRPCで送信
			if (PffmpManager.IsMasterClient)
			{
				// Gives the newcomer the lowest slot from 0 to 3 that no one uses. For example,
				// with slots 0 and 2 taken, the new player gets 1. If all four are used, the
				// player gets no slot.
				for (int ii = 0; ii < 4; ii++)
				{
					if (!PffmpDefine.PlayerIDs.ContainsValue(ii))
					{
						// A player already in the table is moved to the free slot, because adding
						// the same key twice would throw.
						if (PffmpDefine.PlayerIDs.ContainsKey(newPlayer.ID.ToString()))
						{
							PffmpDefine.PlayerIDs[newPlayer.ID.ToString()] = ii;
						}
						else
						{
							PffmpDefine.PlayerIDs.Add(newPlayer.ID.ToString(), ii);
						}
						break;
					}
				}

				// The whole table is sent as JSON keyed by actor ID string, and every client
				// replaces its copy with it.
				if (0 < PffmpDefine.PlayerIDs.Count)
				{
					string serialized = JsonWriter.Serialize(PffmpDefine.PlayerIDs);
					Utility.Log("Serialize : " + serialized);
					object[] param =
					{
						serialized
					};

					photonView.RPC("RPC_AddPlayerIDs", PhotonTargets.AllViaServer, param);
				}
			}
		}

		//---------------------------------------------------------------------------
		/*! @brief   PlayerID追加
		 *  @param   IDs		PlayerIDリスト(Json)
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		[PunRPC]
		private void RPC_AddPlayerIDs(string IDs)
		{
			Utility.Log("Deserialize : " + IDs);
			// Replaces the local table wholesale, so each client holds exactly the master client's
			// slots.
			PffmpDefine.PlayerIDs = JsonReader.Deserialize<Dictionary<string, int>>(IDs);

			// Every table update makes this client resend its party on the next frame, so a
			// newcomer also receives the parties of players already in the room.
			seqStat = MMSeqStat.SendParty;

			Utility.Log("RPC_AddPlayerIDs");
		}

		//---------------------------------------------------------------------------
		/*! @brief   パーティデータ送信
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void SendPartyData()
		{
			// Reset first so the party is sent only once per table update.
			seqStat					= MMSeqStat.WaitingForStart;

			object[] param			= new object[1];
			PartyData partData		= new PartyData();

			// MyPlayerID is this client's slot number and becomes the key in every client's
			// dicPartyData.
			partData.playerID		= PffmpManager.MyPlayerID;
			partData.userID			= MenuCommon.UserCore.NativeUserID.ToString();
			partData.userName		= MenuCommon.UserCore.UserName;
			partData.isStartOK		= false;

			u_user_party user_party = MenuCommon.UserUnit.getCurrentParty();

			partData.leaderIndex	= user_party.LeaderIndex;

			partData.memoriaSet								= new List<MenuCommon.MemoriaSet>();

			// Always four entries, one per party position, with an empty position sent as null.
			// Receivers drop any party whose list does not hold exactly four entries.
			for (int ii = 0; ii < 4; ii++)
			{
				MenuCommon.MemoriaSet memoriaSet			= new MenuCommon.MemoriaSet();

				if (!string.IsNullOrEmpty(user_party.chara[ii]))
				{
					// The party's character and item keys are looked up in the owned data, and a
					// key missing there throws.
					memoriaSet.Memoria					= MenuCommon.UserUnit.PossData[user_party.chara[ii]];

					memoriaSet.Item							= new List<u_item>();

					// Five equipment slots per character, kept in position order with null for an
					// empty slot.
					for (int jj = 0; jj < 5; jj++)
					{
						List<string> itemList					= user_party.equip[ii];

						if (string.IsNullOrEmpty(itemList[jj]))
						{
							memoriaSet.Item.Add(null);
						}
						else
						{
							memoriaSet.Item.Add(MenuCommon.UserItem.PossData[itemList[jj]]);
						}
					}

					// Mastery is read for the character's own weapon type.
					memoriaSet.Mastery					= memoriaSet.Memoria.getWeaponMastery(memoriaSet.Memoria.WeaponType);
				}
				else
				{
					memoriaSet							= null;
				}

				partData.memoriaSet.Add(memoriaSet);
			}

			param[0]				= JsonWriter.Serialize(partData);

			Utility.Log("SendPartyData Json: " + param[0]);

			// Sent to all clients including this one, so the local list is built through the same
			// RPC path.
			photonView.RPC("RPC_AddPartyData", PhotonTargets.AllViaServer, param);
		}

		//---------------------------------------------------------------------------
		/*! @brief   パーティデータ追加
		 *  @param   partyDat		パーティデータ(Json)
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		[PunRPC]
		private void RPC_AddPartyData(string partyDat)
		{
			Utility.Log("RPC_AddPartyData Json: " + partyDat);

			PartyData partData		= JsonReader.Deserialize<PartyData>(partyDat);

			// Malformed or incomplete parties are ignored, and any earlier party for that slot is
			// kept.
			if (partData == null || partData.memoriaSet == null || partData.memoriaSet.Count != 4)
			{
				return;
			}

			// Replaces an earlier party from the same slot, for example when it is resent after a
			// new player joins.
			if (dicPartyData.ContainsKey(partData.playerID))
			{
				dicPartyData.Remove(partData.playerID);
			}

			dicPartyData.Add(partData.playerID, partData);

			DispPartyList();
		}

		//---------------------------------------------------------------------------
		/*! @brief   プレイヤーデータ削除
		 *  @param   photonID		PhotonプレイヤーID
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		[PunRPC]
		private void RPC_RemovePlayerIDs(int photonID)
		{
			int playerNo;
			// Looks up the slot by actor ID. If the table or the entry is missing, nothing
			// changes.
			if (PffmpDefine.PlayerIDs == null || !PffmpDefine.PlayerIDs.TryGetValue(photonID.ToString(), out playerNo))
			{
				return;
			}

			// Parties are keyed by slot, so the slot must be read before the table entry is
			// deleted.
			dicPartyData.Remove(playerNo);
			PffmpDefine.PlayerIDs.Remove(photonID.ToString());

			DispPartyList();
		}

		//---------------------------------------------------------------------------
		/*! @brief   リスト表示
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void DispPartyList()
		{
			// The template is active while it is cloned so the copies start active, and it is
			// hidden again afterwards.
			PTListOrgObj.SetActive(true);

			int childCnt	= PTListGridObj.transform.childCount;

			if (0 < childCnt)
			{
				for (int ii = childCnt - 1; ii >= 0; ii--)
				{
					Destroy(PTListGridObj.transform.GetChild(ii).gameObject);
				}
			}

			int iCnt = 0;
			// Rows are packed: slots that have a party come first, in the table's enumeration
			// order, and empty placeholder rows then fill up to player_max.
			foreach (int Playerid in PffmpDefine.PlayerIDs.Values)
			{
				if (dicPartyData.ContainsKey(Playerid))
				{
					// Every rebuild clears all ready flags, so after a join or leave every player
					// must press OK again.
					dicPartyData[Playerid].isStartOK = false;
					makeContents(iCnt, dicPartyData[Playerid]);
					iCnt++;
				}
			}

			for (int ii = iCnt; ii < mDatSet.player_max; ii++)
			{
				makeContents(ii, null);
			}

			PTListOrgObj.SetActive(false);

			dispBackButton(true);

			// OK appears only when exactly player_max parties are present. For example, 3 parties
			// with a player_max of 4 keeps it hidden.
			if (dicPartyData.Count == mDatSet.player_max)
			{
				dispOKButton(true);
			}
			else
			{
				dispOKButton(false);
			}

			// Waits a frame before the grid is laid out so that the new rows are in place.
			StartCoroutine("ListPosReset");
		}

		//---------------------------------------------------------------------------
		/*! @brief   Contents作成
		 *  @param   index			パネルインデックス
		 *  @param   pDat			パーティデータ
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void makeContents(int index, PartyData pdat)
		{
			// Each row starts at x 1000, stacked 200 apart by index (index 2 gives y 400).
			// UIGrid.Reposition in ListPosReset lays the rows out afterwards.
			GameObject copyObj		= Instantiate(PTListOrgObj) as GameObject;
			copyObj.transform.parent			= PTListGridObj.transform;
			copyObj.transform.localPosition		= new Vector3(1000.0f, 200 * index, 0.0f);
			copyObj.transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
			copyObj.name			= "Contents" + index.ToString();

			// A null party makes the row show an empty slot.
			copyObj.GetComponent<Menu_MultiPartyData>().setData(index, pdat);
		}

		//---------------------------------------------------------------------------
		/*! @brief   リスト位置リセット
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private IEnumerator ListPosReset()
		{
			//UI描画待ち処理
			int cnt		= 0;
			// Yields once so that one frame passes before the scroll view and grid are reset.
			while (cnt < 1)
			{
				cnt++;
				yield return cnt;
			}

			PTListScrollObj.transform.localPosition			= Vector3.zero;
			PTListGridObj.GetComponent<UIGrid>().Reposition();
			PTListScrollObj.GetComponent<BodyCommonDraggableSetting>().clippingReset();
		}

		//---------------------------------------------------------------------------
		/*! @brief   戻るボタンの表示、非表示
		 *  @param   isOn			表示、非表示
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void dispBackButton(bool isOn)
		{
			if (isOn)
			{
				MainMenuScript.addUI(MenuCommon.UI.None, MenuCommon.UI2.MultiQuestBackButton);
				// The shared back button calls ClickBack on this object by name.
				MainMenuScript.MultiBackButton.target			= this.gameObject;
				MainMenuScript.MultiBackButton.functionName		= "ClickBack";
			}
			else
			{
				MainMenuScript.removeUI(MenuCommon.UI.None, MenuCommon.UI2.MultiQuestBackButton);
			}
		}

		//---------------------------------------------------------------------------
		/*! @brief   OKボタンの表示、非表示
		 *  @param   isOn			表示、非表示
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void dispOKButton(bool isOn)
		{
			if (isOn)
			{
				MainMenuScript.addUI(MenuCommon.UI.None, MenuCommon.UI2.MultiQuestReadyButton);
				// The shared ready button calls ClickOK on this object by name.
				MainMenuScript.MultiReadyButton.target			= this.gameObject;
				MainMenuScript.MultiReadyButton.functionName	= "ClickOK";
			}
			else
			{
				MainMenuScript.removeUI(MenuCommon.UI.None, MenuCommon.UI2.MultiQuestReadyButton);
			}
		}

		//---------------------------------------------------------------------------
		/*! @brief   OKボタンクリック
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void ClickOK()
		{
			// Both buttons are hidden so the player cannot cancel or confirm again after pressing
			// ready.
			dispOKButton(false);
			dispBackButton(false);

			object[] param			= new object[1];

			// The slot number identifies who is ready on every client.
			param[0]				= PffmpManager.MyPlayerID;

			photonView.RPC("RPC_ClickOK", PhotonTargets.AllViaServer, param);
		}

		//---------------------------------------------------------------------------
		/*! @brief   OKボタンクリック
		 *  @param   playerID		
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		[PunRPC]
		private void RPC_ClickOK(int playerID)
		{
			// A ready signal from a slot with no party is ignored.
			if (!dicPartyData.ContainsKey(playerID))
			{
				return;
			}

			int childCnt = PTListGridObj.transform.childCount;

			if (0 < childCnt)
			{
				for (int ii = childCnt - 1; ii >= 0; ii--)
				{
					// Each row checks whether it shows this slot, and only the matching row
					// switches to the ready badge.
					PTListGridObj.transform.GetChild(ii).gameObject.GetComponent<Menu_MultiPartyData>().setMessage(playerID, 1);
				}
			}

			dicPartyData[playerID].isStartOK = true;

			int startNum = 0;

			foreach (PartyData part in dicPartyData.Values)
			{
				if (part.isStartOK)
				{
					startNum++;
				}
			}

			// Each client counts the same RPCs, and the quest starts when the ready count equals
			// player_max, for example 4 of 4.
			if (startNum == mDatSet.player_max)
			{
				GoToQuest();
			}
		}

		//---------------------------------------------------------------------------
		/*! @brief   戻るボタンクリック
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void ClickBack()
		{
			// The disconnect leads to OnDisconnectedFromPhoton. Inside a room, that tells the
			// server the user left before the screen is left.
			PhotonNetwork.Disconnect();
		}

		//---------------------------------------------------------------------------
		/*! @brief   部屋メンバーチェック
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void CheckMember()
		{
			Utility.Log("CheckMember");

			//ある部屋で障害などあった場合ルーム参加者とパーティデータの整合性がとれないので確認を行う
			foreach (RoomMember mem in lisMember)
			{
				foreach (PartyData part in dicPartyData.Values)
				{
					// Marks each server member whose user ID matches a received party by ordinal
					// comparison. Flags are not reset here, so a matched member stays matched
					// until the list is reloaded.
					if (mem.userID.CompareTo(part.userID) == 0)
					{
						mem.isExistence = true;
						break;
					}
				}
			}

			//存在しないメンバーを順番に調べ
			List<string> lisNotMatchUserID	= new List<string>();;
			// Collects the server members that have sent no party yet.
			lisNotMatchUserID.Clear();

			foreach (RoomMember mem in lisMember)
			{
				if (!mem.isExistence)
				{
					lisNotMatchUserID.Add(mem.userID);
				}
			}

			//あったら再構築を行う
			if (0 < lisNotMatchUserID.Count)
			{
				// Members listed by the server that have no party here are reported, together with
				// the Photon room's player count, the room and the master.
				Utility.Log("CorrectMember");

				Menu_DownloadingScript.startIndicator();
				MainMenuScript.dispMenuInputMask();

				Dictionary<string, object> sendData = new Dictionary<string, object>();

				sendData.Clear();

				sendData.Add("players", JsonWriter.Serialize(lisNotMatchUserID));
				sendData.Add("count", PhotonNetwork.room.playerCount);
				sendData.Add("room_id", roomID);
				sendData.Add("master_id", masterID);

				api.StartAccess(DefineURL.MULTIPLAY_CORRECT, sendData, successCorrectRoom, failureCorrectRoom, false, false);
			}
		}

		//---------------------------------------------------------------------------
		/*! @brief   マルチプレイコレクト成功
		 *  @param   retData		戻りデータ
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void successCorrectRoom(Dictionary<string, object> retDat)
		{
			// Only closes the indicator and mask, and no further check is scheduled from here.
			Menu_DownloadingScript.endIndicator();
			MainMenuScript.closeMenuInputMask();
		}


		//---------------------------------------------------------------------------
		/*! @brief   マルチプレイコレクト失敗
		 *  @param   retData		戻りデータ
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void failureCorrectRoom(Dictionary<string, object> retDat)
		{
			Menu_DownloadingScript.endIndicator();
			MainMenuScript.closeMenuInputMask();
			// A failed correction ends the sequence with the default message.
			seqStat = MMSeqStat.Failure;
		}

		//---------------------------------------------------------------------------
		/*! @brief   部屋メンバー取得
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void GetMember()
		{
			// Called by the master client after a player leaves. It reloads the member list, which
			// then schedules CheckMember.
			Menu_DownloadingScript.startIndicator();
			MainMenuScript.dispMenuInputMask();

			Dictionary<string, object> sendData = new Dictionary<string, object>();

			sendData.Clear();

			sendData.Add("room_id", roomID);
			sendData.Add("master_id", masterID);

			api.StartAccess(DefineURL.MULTIPLAY_CHECK, sendData, successGetMember, failureGetMember, false, false);
		}

		//---------------------------------------------------------------------------
		/*! @brief   部屋メンバー取得成功
		 *  @param   retData		戻りデータ
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void successGetMember(Dictionary<string, object> retDat)
		{
			Menu_DownloadingScript.endIndicator();
			MainMenuScript.closeMenuInputMask();

			// Fresh entries with isExistence false, so the next check starts from scratch.
			lisMember.Clear();

			if (retDat.ContainsKey("member"))
			{
				Dictionary<string, object>[] dicMemberArray = (Dictionary<string, object>[])retDat["member"];

				foreach (Dictionary<string, object> dicMember in dicMemberArray)
				{
					RoomMember roomMemberDat = new RoomMember();

					roomMemberDat.userID = dicMember["uid"].ToString();
					roomMemberDat.isExistence = false;

					lisMember.Add(roomMemberDat);
				}
			}

			// Schedules the next comparison 5 seconds after the reload.
			Invoke("CheckMember", 5.0f);
		}

		//---------------------------------------------------------------------------
		/*! @brief   部屋メンバー取得失敗
		 *  @param   retData		戻りデータ
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void failureGetMember(Dictionary<string, object> retDat)
		{
			Menu_DownloadingScript.endIndicator();
			MainMenuScript.closeMenuInputMask();
			seqStat = MMSeqStat.Failure;
		}

		//---------------------------------------------------------------------------
		/*! @brief   失敗メッセージ表示
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void FailureMessage(string mess)
		{
			// An empty message means the failure path set none, so the fixed default text is used.
			if (string.IsNullOrEmpty(mess))
			{
				mess			= "通信に失敗しました";
			}
			// The dialog's OK button calls BackMenu on this object by name.
			Utility.dispUtilityWindow(MenuCommon.WindowType.OK, mess, Vector2.zero, gameObject, "BackMenu",
				"はい",null,null,"いいえ",false, "プレミアムメモリアを返喚する", true);
		}

		//---------------------------------------------------------------------------
		/*! @brief   メニュー遷移
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void BackMenu()
		{
			//部屋が存在する場合は切断が必要
			if (PhotonNetwork.connected || PhotonNetwork.connecting)
			{
				// Still connected, so the leave is marked as deliberate and
				// OnDisconnectedFromPhoton returns to the previous menu once the disconnect
				// completes. Otherwise the screen is left at once.
				isBackForced = true;
				PhotonNetwork.Disconnect();
			}
			else
			{
				MainMenuScript.closeFooterInputMask();
				MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
			}

			// The failure dialog is closed on either path.
			Utility.HideUtilityWindow();
		}

		//---------------------------------------------------------------------------
		/*! @brief   クエスト遷移
		 *  @param   void
		 *  @return  void
		 */
		//---------------------------------------------------------------------------
		private void GoToQuest()
		{
			// The hate level comes from the quest's master data.
			PffmpHateManager.level		= MasterData.QuestSData[mDatSet.quest_id].MultiHateLv;
			// Incoming Photon messages are held from here until something sets
			// isMessageQueueRunning back to true.
			PhotonNetwork.isMessageQueueRunning		= false;
			MainMenuScript.QuestStageInitialize();

			GameResData.questData.isMulti		= true;

			// A new GameObject hosts Quest_start, whose startSet begins the quest with the current
			// group and level and the fixed arguments given here.
			GameObject goQuetStart				= new GameObject("quest_start_apiobj");
			Quest_start goDat					= goQuetStart.AddComponent<Quest_start>();

			goDat.startSet
			(
				false,
				GameResData.questData.groupId,
				GameResData.questData.lv,
				false,
				0,
				false,
				string.Empty,
				new List<string>(),
				new List<int>()
			);

			// Menu input stays blocked after the quest start has been requested.
			MainMenuScript.dispMenuInputMask();
		}
	}
}
