/*
 * Keeps the shared state of a networked multiplayer battle in step across every client of a Photon
 * room. That state covers per-player action queues, an execution queue, an enemy queue, per-slot
 * phase and flags, hate values and alliance HP. Nearly every change goes through a pair of
 * methods: a public method sends an RPC by name through this object's PhotonView, and the matching
 * [PunRPC] method applies the change on each receiving client, logs it to a 30-entry debug ring
 * and may raise a C# event for game code. Player slots 0 to 3 come from PffmpDefine.PlayerIDs,
 * which maps a Photon player ID string to a slot and is filled by the master client. The helper
 * managers are created lazily on first access and reached only through the properties here, so
 * every RPC handler works on the same instances. Photon connection, room and player callbacks are
 * forwarded to events, and when a player leaves, the master purges that player from the queues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MultiPlayMenu;

namespace PffMultiPlay {	

	/// <summary>
	/// Derives from Photon.MonoBehaviour, which supplies the photonView used by every RPC call
	/// below; PUN calls the callback methods further down by name on this component.
	/// </summary>
	public class PffmpManager : Photon.MonoBehaviour {
		#region Singleton Method
		/// <summary>
		/// 本クラスインスタンス
		/// </summary>
		private static GameObject goPffmpManager = null;
		/// <summary>
		/// インスタンス取得
		/// </summary>
		/// <returns>本クラスオブジェクト</returns>
		public static GameObject GetInstance() {
			// 新規作成・取得
			if (goPffmpManager == null) {
				// Clones the prefab from Resources only when there is no live instance; Unity's
				// null check is also true for a destroyed object, so a destroyed manager is
				// recreated on the next call.
				goPffmpManager = Instantiate(Resources.Load("Prefab/PffmpManager")) as GameObject;
				// Renaming drops the "(Clone)" suffix Unity adds to instantiated objects, so the
				// object can be found by the plain name.
				goPffmpManager.name = "PffmpManager";
			}
			
			// Later calls return the same GameObject, so every caller shares one manager and one
			// PhotonView.
			return goPffmpManager;
		}
		
		#region Serializable

		#endregion

		#region Public Field
		
		#endregion
		
		#region Attribute

		#endregion
		
		#endregion
		#region Event
		/// <summary>
		/// These events are raised from Photon callbacks or RPC handlers on each client that
		/// receives the message; a subscriber only sees messages that arrive after it subscribes.
		/// </summary>
		public event System.Action disconnectedFromPhotonEvent;
		public event System.Action<PhotonPlayer> photonPlayerDisconnectedEvent;

		/// <summary>
		/// Arguments are player slot, memoria, action type as an int, and action id, in that order,
		/// as sent by SetActionStart.
		/// </summary>
		public event System.Action<int, int, int, int> SetActionStartEvent;
		/// <summary>
		/// Arguments are the sender's slot, its player HP and the enemy HP array rebuilt from JSON.
		/// </summary>
		public event System.Action<int, int, int[]> SetActionResultEvent;
		public event System.Action SetMementoDecideEvent;
		public event System.Action SetPuzzleEndEvent;
		public event System.Action ClearPhaseStatAllEvent;
		public event System.Action SetPuzzleEndAllEvent;
		public event System.Action SetPhaseNextAllEvent;
		public event System.Action<bool> SetContinueEvent;

		public event System.Action SetExecAllEvent;

		/// <summary>
		/// Forwarded from OnPhotonPlayerConnected; DebugConnectRoom also hooks it to assign slots.
		/// </summary>
		public event System.Action<PhotonPlayer> OnPhotonPlayerConnectedEvent;
		public event System.Action OnConnectedToMasterEvent;
		public event System.Action OnCreatedRoomEvent;
		public event System.Action OnJoinedRoomEvent;
		#endregion
		#region Getter
		/// <summary>
		/// PffmpManager情報の取得
		/// </summary>
		/// <returns>PffmpManager情報格納オブジェクト</returns>
		public static PffmpManager GetPffmpManager(){
			// Returns null until GetInstance has created the object; code that may run first
			// should call GetInstance instead.
			if (goPffmpManager != null) {
				return goPffmpManager.GetComponent<PffmpManager>();
			}
			return null;
		}
		
		public static bool IsMasterClient
		{
			get
			{
				// True only while inside a room and this client is that room's master client;
				// several broadcast methods use it as a guard.
				return PhotonNetwork.inRoom && (PhotonNetwork.isMasterClient);
			}
		}

		public bool isMasterClient{
			get{
				return IsMasterClient;
			}
		}

		public static int PlayerCount
		{
			get
			{
				// Counts everyone in the room and is 0 outside one; the all-players checks below
				// compare their counts against this number.
				return PhotonNetwork.inRoom ? PhotonNetwork.room.playerCount : 0;
			}
		}

		public int playerCount{
			get{
				return PlayerCount;
			}
		}

		public static PhotonPlayer[] PlayerList
		{
			get
			{
				// Null outside a room, so callers must check before iterating.
				return PhotonNetwork.inRoom ? PhotonNetwork.playerList : null;
			}
		}

		public PhotonPlayer[] playerList{
			get{
				return PlayerList;
			}
		}

		public static int MyPlayerID {
			get
			{
				// This client's slot (0 to 3) through the PlayerIDs map; -1 outside a room or when
				// the master has not mapped this Photon ID yet.
				return PhotonNetwork.inRoom ? CnvtPlayerID(PhotonNetwork.player.ID) : -1;
			}
		}

		public int myPlayerID{
			get
			{
				return MyPlayerID;
			}
		}
		
		public static int MyPhotonPlayerID
		{
			get
			{
				// The raw Photon actor ID, without the slot mapping.
				return PhotonNetwork.inRoom ? PhotonNetwork.player.ID : -1;
			}
		}

		public static int CnvtPlayerID(int photonPlayerID){
			// Keys are the Photon ID as a string. Example: with the map {"3":1}, Photon ID 3 gives
			// slot 1, while ID 5, an empty map or a null map give -1.
			if (PffmpDefine.PlayerIDs == null || PffmpDefine.PlayerIDs.Count <= 0 || !PffmpDefine.PlayerIDs.ContainsKey(photonPlayerID.ToString())) {
				return -1;
			}
			return PffmpDefine.PlayerIDs[photonPlayerID.ToString()];
		}

		/// <summary>
		/// Backing field for queueManager; stays null until the property is first read.
		/// </summary>
		private PffmpQueueManager qmCache = null;
		// The queue entries this client has sent: each one's ID takes the next number, so no two of them share an ID.
		private int queueIdCount = 0;
		/// <summary>
		/// Created on first read; every queue RPC handler and every Fetch, Search and Count member
		/// works on this one instance.
		/// </summary>
		public PffmpQueueManager queueManager {
			get {
				if (qmCache == null) {
					qmCache = new PffmpQueueManager();
				}
				return qmCache;
			}
		}

		private PffmpPhaseManager pmCache = null;
		public PffmpPhaseManager phaseManager {
			get {
				if (pmCache == null) {
					pmCache = new PffmpPhaseManager();
				}
				return pmCache;
			}
		}

		private PffmpTimeoutManager tmCache = null;
		public PffmpTimeoutManager timeoutManager {
			get {
				if (tmCache == null) {
					tmCache = new PffmpTimeoutManager();
				}
				return tmCache;
			}
		}

		private PffmpHateManager hmCache = null;
		public PffmpHateManager hateManager {
			get {
				if (hmCache == null) {
					// Passing this.phaseManager also creates the phase manager if nothing has read
					// it yet, so the hate manager and this class share one phase manager.
					hmCache = new PffmpHateManager(this.phaseManager);
					
				}
				return hmCache;
			}
		}

		private PffmpAllianceManager amCache = null;
		public PffmpAllianceManager allianceManager {
			get {
				if (amCache == null) {
					// The alliance manager gets the same phase manager instance, for the same
					// reason as the hate manager.
					amCache = new PffmpAllianceManager (this.phaseManager);
					
				}
				return amCache;
			}
		}

		private PffmpLog logCache = null;
		public PffmpLog logManager {
			get {
				if (logCache == null) {
					// Reuses a PffmpLog already attached to this GameObject and adds one only when
					// none exists, so there is never more than one from this path.
					logCache = this.gameObject.GetComponent<PffmpLog>();
					if (logCache == null) {
						logCache = this.gameObject.AddComponent<PffmpLog>();
					}
				}
				return logCache;
			}
		}
		#endregion
		#region MonoBehaviour methodss
		private void Awake () {
			// Adds a PhotonView when the prefab has none, then fixes its viewID at 1. PUN delivers
			// an RPC to the view with the same ID on the receiving client, so each client's
			// manager must carry this same ID.
			if (this.photonView == null) {
				this.gameObject.AddComponent<PhotonView>();
			}
			this.photonView.viewID = 1;
			Utility.Log("PffmpManager Awake");
		}
		#endregion
		#region Getter Wrapper
		/// <summary>
		/// 実行中か
		/// </summary>
		/// <returns>実行中か</returns>
		public bool IsExec{
			get{
				return this.phaseManager.isExec;
			}
		}

		/// <summary>
		/// 行動ターンか
		/// </summary>
		/// <returns>行動ターンか</returns>
		public bool IsActive {
			get {
				// True when the slot last set by SetActiveClient equals this client's slot.
				return this.phaseManager.activeClient == MyPlayerID;
			}
		}
		
		/// <summary>
		/// 実行中エラーか
		/// </summary>
		/// <returns>実行中エラーか</returns>
		public bool IsError{
			get{
				return this.phaseManager.isError;
			}
		}
		
		/// <summary>
		/// 自分の現在フェーズ
		/// </summary>
		/// <returns>自分の現在のフェーズ</returns>
		public ePffmpPhase MyPhase{
			get{
				// Reads the phase of this client's own slot; MyPlayerID must be a valid slot, so
				// this is meant for use inside a room.
				return this.phaseManager.GetPlayer(MyPlayerID).phase;
			}
		}

		/// <summary>
		/// 指定プレイヤーの現在フェーズ
		/// </summary>
		/// <returns>指定プレイヤーの現在のフェーズ</returns>
		public ePffmpPhase GetPhase(int player){
			// Takes a slot number (0 to 3), not a Photon ID; convert with CnvtPlayerID first if
			// needed.
			return this.phaseManager.GetPlayer(player).phase;
		}
		
		/// <summary>
		/// 1p行動用待機キュー先頭取得
		/// </summary>
		/// <returns>1p行動用待機キュー先頭</returns>
		public PffmpPlayerAction FetchQueuePlayerA() {
			// Peeks at the first entry without removing it; entries leave the queue only through
			// the Delete RPCs, so every client removes the same ones.
			if (CountLocalQueuePlayerA > 0) {
				return queueManager.queuePlayerA[0];
			}
			return null;
		}
		
		/// <summary>
		/// 2p行動用待機キュー先頭取得
		/// </summary>
		/// <returns>2p行動用待機キュー先頭</returns>
		public PffmpPlayerAction FetchQueuePlayerB() {
			if (CountLocalQueuePlayerB > 0) {
				return queueManager.queuePlayerB[0];
			}
			return null;
		}
		
		/// <summary>
		/// 3p行動用待機キュー先頭取得
		/// </summary>
		/// <returns>3p行動用待機キュー先頭</returns>
		public PffmpPlayerAction FetchQueuePlayerC() {
			if (CountLocalQueuePlayerC > 0) {
				return queueManager.queuePlayerC[0];
			}
			return null;
		}
		
		/// <summary>
		/// 実行用待機キュー先頭取得
		/// </summary>
		/// <returns>実行用待機キュー先頭</returns>
		public PffmpPlayerAction FetchQueueExec() {
			if (CountLocalQueueExec > 0) {
				return queueManager.queueExec[0];
			}
			return null;
		}

		/// <summary>
		/// 敵動作用待機キュー先頭取得
		/// </summary>
		/// <returns>敵動作用待機キュー先頭</returns>
		public PffmpEnemyAction FetchQueueEnemy() {
			// The enemy queue holds PffmpEnemyAction entries, so this returns a different type
			// from the player-queue fetches.
			if (CountLocalQueueEnemy > 0) {
				return queueManager.queueEnemy[0];
			}
			return null;
		}

		/// <summary>
		/// 1p行動用待機キュー先頭検索
		/// </summary>
		/// <returns>1p行動用待機キュー先頭</returns>
		public int SearchQueuePlayerA(int playerID) {
			// Scans in list order and returns the Id of the first entry owned by playerID; gives
			// -1 when nothing matches or the queue is empty.
			foreach(PffmpPlayerAction playerAction in queueManager.queuePlayerA) {
				if (playerID == playerAction.Owner) {
					return playerAction.Id;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// 1p行動用待機キュー先頭検索
		/// </summary>
		/// <returns>1p行動用待機キュー先頭</returns>
		public int SearchQueuePlayerA(int playerID, int memoria) {
			// Both owner and memoria must match; when several entries match, the earliest one in
			// the list wins.
			foreach(PffmpPlayerAction playerAction in queueManager.queuePlayerA) {
				if (playerID == playerAction.Owner && memoria == playerAction.Memoria) {
					return playerAction.Id;
				}
			}
			return -1;
		}
		

		/// <summary>
		/// 2p行動用待機キュー先頭検索
		/// </summary>
		/// <returns>2p行動用待機キュー先頭</returns>
		public int SearchQueuePlayerB(int playerID) {
			foreach(PffmpPlayerAction playerAction in queueManager.queuePlayerB) {
				if (playerID == playerAction.Owner) {
					return playerAction.Id;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// 2p行動用待機キュー先頭検索
		/// </summary>
		/// <returns>2p行動用待機キュー先頭</returns>
		public int SearchQueuePlayerB(int playerID, int memoria) {
			foreach(PffmpPlayerAction playerAction in queueManager.queuePlayerB) {
				if (playerID == playerAction.Owner && memoria == playerAction.Memoria) {
					return playerAction.Id;
				}
			}
			return -1;
		}


		/// <summary>
		/// 3p行動用待機キュー先頭検索
		/// </summary>
		/// <returns>3p行動用待機キュー先頭</returns>
		public int SearchQueuePlayerC(int playerID) {
			foreach(PffmpPlayerAction playerAction in queueManager.queuePlayerC) {
				if (playerID == playerAction.Owner) {
					return playerAction.Id;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// 3p行動用待機キュー先頭検索
		/// </summary>
		/// <returns>3p行動用待機キュー先頭</returns>
		public int SearchQueuePlayerC(int playerID, int memoria) {
			foreach(PffmpPlayerAction playerAction in queueManager.queuePlayerC) {
				if (playerID == playerAction.Owner && memoria == playerAction.Memoria) {
					return playerAction.Id;
				}
			}
			return -1;
		}

		/// <summary>
		/// 実行用待機キュー先頭検索
		/// </summary>
		/// <returns>実行用待機キュー先頭</returns>
		public int SearchQueueExec(int playerID) {
			// Exec entries keep the Owner and Id of the action they came from, so the same lookups
			// work here.
			foreach(PffmpPlayerAction playerAction in queueManager.queueExec) {
				if (playerID == playerAction.Owner) {
					return playerAction.Id;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// 実行用待機キュー先頭検索
		/// </summary>
		/// <returns>キュー先頭</returns>
		public int SearchQueueExec(int playerID, int memoria) {
			foreach(PffmpPlayerAction playerAction in queueManager.queueExec) {
				if (playerID == playerAction.Owner && memoria == playerAction.Memoria) {
					return playerAction.Id;
				}
			}
			return -1;
		}

		
		/// <summary>
		/// このフェーズは終わったか
		/// </summary>
		public bool IsPhaseEnd{
			get{
				// The flag is set by SetPhaseEnd, SetPuzzleEnd, SetPuzzleEndAll and
				// InitBattleStart, and cleared by the phase-changing RPCs.
				return this.phaseManager.GetPlayer(MyPlayerID).isPhaseEnd;
			}
		}

		/// <summary>
		/// メメント配列をGetで返す
		/// </summary>
		public Define.eMemento MyMement{
			get{
				// Reads the memento last stored for this client's slot by ChangeMemento.
				return this.phaseManager.GetPlayer(MyPlayerID).memento;
			}
		}

		/// <summary>
		/// 1p行動用待機キュー要素数
		/// </summary>
		/// <returns>1p行動用待機キュー要素数</returns>
		public int CountLocalQueuePlayerA {
			get {
				// Reads the live list, so the count changes as soon as an Add or Delete RPC
				// arrives on this client.
				return queueManager.queuePlayerA.Count;
			}
		}
		
		/// <summary>
		/// 2p行動用待機キュー要素数
		/// </summary>
		/// <returns>2p行動用待機キュー要素数</returns>
		public int CountLocalQueuePlayerB {
			get {
				return queueManager.queuePlayerB.Count;
			}
		}

		/// <summary>
		/// 3p行動用待機キュー要素数
		/// </summary>
		/// <returns>3p行動用待機キュー要素数</returns>
		public int CountLocalQueuePlayerC {
			get {
				return queueManager.queuePlayerC.Count;
			}
		}
		
		/// <summary>
		/// 実行用待機キュー要素数
		/// </summary>
		/// <returns>実行用待機キュー要素数</returns>
		public int CountLocalQueueExec {
			get {
				return queueManager.queueExec.Count;
			}
		}

		/// <summary>
		/// 敵動作用待機キュー要素数
		/// </summary>
		/// <returns>敵動作用待機キュー要素数</returns>
		public int CountLocalQueueEnemy {
			get {
				return queueManager.queueEnemy.Count;
			}
		}

		/// <summary>
		/// 行動ターンのクライアント番号
		/// </summary>
		public int ActiveClient{
			get{
				// Holds -1 after ClearActiveClient; otherwise the slot last passed to
				// SetActiveClient.
				return this.phaseManager.activeClient;
			}
		}
		#endregion

		#region Callback Methods
		/// <summary>
		/// カスタム認証に失敗した時
		/// </summary>
		/// <param name="debugMessage"></param>
		public virtual void OnCustomAuthenticationFailed(string debugMessage)
		{
			// These failure callbacks only write a log line and raise no event, so subscribers are
			// not told about them.
			Utility.Log("OnCustomAuthenticationFailed : " + debugMessage);
		}
		
		/// <summary>
		/// Photon への接続に失敗した時
		/// </summary>
		/// <param name="cause"></param>
		public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
		{
			Utility.Log("OnFailedToConnectToPhoton");
		}
		
		/// <summary>
		/// 接続に失敗した時
		/// </summary>
		/// <param name="cause"></param>
		public virtual void OnConnectionFail(DisconnectCause cause)
		{
			Utility.Log("OnConnectionFail");
		}
		
		/// <summary>
		/// 切断した際に呼ばれる
		/// </summary>
		public virtual void OnDisconnectedFromPhoton()
		{
			Utility.Log("OnDisconnectedFromPhoton");
			// The null check is needed because invoking an event with no subscribers would throw
			// NullReferenceException.
			if (disconnectedFromPhotonEvent != null) {
				disconnectedFromPhotonEvent ();
			}
		}
		
		/// <summary>
		/// 他プレイヤーが退出した時
		/// </summary>
		/// <param name="otherPlayer"></param>
		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
			Utility.Log("OnPhotonPlayerDisconnected");
			Utility.Log("Player ID = " + otherPlayer.ID);
			// Only the master client cleans up, and each step is a broadcast RPC, so the purge is
			// sent once and reaches every client, the master included.
			if (IsMasterClient) {
				// The error flag is raised first, so clients see IsError before the leaving
				// player's slot and queues change.
				this.SetErrorAll ();
				int playerID = CnvtPlayerID(otherPlayer.ID);
				// Marking the slot Disconnect makes the all-player checks and phase updates skip
				// it from now on.
				this.SetPhase(playerID, ePffmpPhase.Disconnect);
				this.DeleteQueueDisconnected(playerID);
				// When the leaving player held the turn, the turn is freed so that no client waits
				// on that slot.
				if (this.ActiveClient == playerID) {
					this.ClearActiveClient();
				}
			}
			// Raised on every client, master or not, after any master-side broadcasts have been
			// sent.
			if (photonPlayerDisconnectedEvent != null) {
				photonPlayerDisconnectedEvent(otherPlayer);
			}
		}

		
		/// <summary>
		/// MasterClientが退出した時
		/// </summary>
		/// <param name="newMasterClient"></param>
		public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
		{
			Utility.Log("OnMasterClientSwitched");
		}
		
		/// <summary>
		/// 他プレイヤーが入った時
		/// </summary>
		/// <param name="newPlayer"></param>
		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
		{
			Utility.Log("OnPhotonPlayerConnected");
			if (OnPhotonPlayerConnectedEvent != null) {
				OnPhotonPlayerConnectedEvent(newPlayer);
			}
		}
		
		/// <summary>
		/// マスターサーバーへの接続が成功した時
		/// </summary>
		public virtual void OnConnectedToMaster()
		{
			Utility.Log("OnConnectedToMaster");
			if (OnConnectedToMasterEvent != null) {
				OnConnectedToMasterEvent();
			}
		}
		
		/// <summary>
		/// ルームの作成が完了した時
		/// </summary>
		public virtual void OnCreatedRoom()
		{
			Utility.Log("OnCreatedRoom");
			if (OnCreatedRoomEvent != null) {
				OnCreatedRoomEvent();
			}
		}
		
		/// <summary>
		/// ルームへの入室が成功した時
		/// </summary>
		public virtual void OnJoinedRoom()
		{
			Utility.Log("OnJoinedRoom");
			if (OnJoinedRoomEvent != null) {
				OnJoinedRoomEvent();
			}
		}
		
		#endregion
		#region PunRPC methods
		#region Queue Process
		/// <summary>
		/// キュー削除処理　全部
		/// </summary>
		/// <param name="PT"></param>
		public void ClearQueueAll(PhotonTargets PT = PhotonTargets.All) {
			// Only the master may clear; on any other client the call does nothing and sends
			// nothing.
			if (IsMasterClient) {
				this.photonView.RPC("RPC_ClearQueueAll", PT, null);
			}
		}

		/// <summary>
		/// Empties all five queues on each receiver, the enemy queue included.
		/// </summary>
		[PunRPC] private void RPC_ClearQueueAll() {
			queueManager.queuePlayerA.Clear();
			queueManager.queuePlayerB.Clear();
			queueManager.queuePlayerC.Clear();
			queueManager.queueExec.Clear();
			queueManager.queueEnemy.Clear();
			this.EnqueueDebugLog(string.Format("ClearQueueAll"));
		}

		/// <summary>
		/// キュー削除処理　プレイヤー1実行キュー全部
		/// </summary>
		/// <param name="PT"></param>
		public void ClearQueuePlayerAAll(PhotonTargets PT = PhotonTargets.All) {
			if (IsMasterClient) {
				this.photonView.RPC("RPC_ClearQueuePlayerAAll", PT, null);
			}
		}
		/// <summary>
		/// Each single-queue clear is also master-only on the sending side and empties just one
		/// list on each receiver.
		/// </summary>
		[PunRPC] private void RPC_ClearQueuePlayerAAll() {
			queueManager.queuePlayerA.Clear();
			this.EnqueueDebugLog(string.Format("ClearQueuePlayerAAll"));
		}

		public void ClearQueuePlayerBAll(PhotonTargets PT = PhotonTargets.All) {
			if (IsMasterClient) {
				this.photonView.RPC("RPC_ClearQueuePlayerBAll", PT, null);
			}
		}
		[PunRPC] private void RPC_ClearQueuePlayerBAll() {
			queueManager.queuePlayerB.Clear();
			this.EnqueueDebugLog(string.Format("ClearQueuePlayerBAll"));
		}

		public void ClearQueuePlayerCAll(PhotonTargets PT = PhotonTargets.All) {
			if (IsMasterClient) {
				this.photonView.RPC("RPC_ClearQueuePlayerCAll", PT, null);
			}
		}
		[PunRPC] private void RPC_ClearQueuePlayerCAll() {
			queueManager.queuePlayerC.Clear();
			this.EnqueueDebugLog(string.Format("ClearQueuePlayerCAll"));
		}
		
		/// <summary>
		/// キュー削除処理　実行用キュー全部
		/// </summary>
		/// <param name="PT"></param>
		public void ClearQueueExecAll(PhotonTargets PT = PhotonTargets.All) {
			if (IsMasterClient) {
				this.photonView.RPC("RPC_ClearQueueExecAll", PT, null);
			}
		}
		[PunRPC] private void RPC_ClearQueueExecAll() {
			queueManager.queueExec.Clear();
			this.EnqueueDebugLog(string.Format("ClearQueueExecAll"));
		}

		/// <summary>
		/// キュー削除処理　敵動作用キュー全部
		/// </summary>
		/// <param name="PT"></param>
		public void ClearQueueEnemyAll(PhotonTargets PT = PhotonTargets.All) {
			if (IsMasterClient) {
				this.photonView.RPC("RPC_ClearQueueEnemyAll", PT, null);
			}
		}
		[PunRPC] private void RPC_ClearQueueEnemyAll() {
			queueManager.queueEnemy.Clear();
			this.EnqueueDebugLog(string.Format("ClearQueueEnemyAll"));
		}

		/// <summary>
		/// キュー操作
		/// PlayerBからExecにコピー
		/// </summary>
		/// <param name="PT"></param>
		public void CopyQueuePlayerB2Exec(PhotonTargets PT = PhotonTargets.All) {
			if (IsMasterClient) {
				this.photonView.RPC("RPC_CopyQueuePlayerB2Exec", PT, null);
			}
		}
		/// <summary>
		/// Appends the PlayerB entries to the end of Exec in their current order and leaves PlayerB
		/// as it is, so the same action objects sit in both lists until removed, for example by
		/// DeleteQueuePlayerBExec.
		/// </summary>
		[PunRPC] private void RPC_CopyQueuePlayerB2Exec() {
			foreach (var playerAction in queueManager.queuePlayerB) {
				queueManager.queueExec.Add(playerAction);
			}
			this.EnqueueDebugLog(string.Format("CopyQueuePlayerB2Exec"));
		}

		#region queuePlayerA
		/// <summary>
		/// キュー操作
		/// PlayerAキューへエンキュー
		/// REPLAY用
		/// </summary>
		/// <param name="id"></param>
		/// <param name="memoria"></param>
		/// <param name="blocks"></param>
		public int AddQueuePlayerA(int memoria, ePffmpAction actionType, PhotonTargets PT = PhotonTargets.AllViaServer) {
			// Post-increment uses the current counter and then advances it. Example: counter 3,
			// slot 2, queue A: 3*100 + 2*10 + 1 = 321, and the counter becomes 4. The last digit
			// marks the queue (1 A, 2 B, 3 C, 4 enemy); the counter is kept per client and shared
			// by all the Add methods.
			int id = this.queueIdCount++ * 100 + MyPlayerID * 10 + 1;
			// With the default AllViaServer target, the server relays the RPC to everyone, the
			// sender included, so every client appends in the same server order; the id is
			// returned before the entry exists in this client's own queue.
			this.photonView.RPC("RPC_AddQueuePlayerA", PT, new object[] { id, MyPlayerID, memoria, (int)actionType});
			return id;
		}
		/// <summary>
		/// The entry is rebuilt from four plain ints; the action enum travels as an int and is cast
		/// back here.
		/// </summary>
		[PunRPC] private void RPC_AddQueuePlayerA(int id, int owner, int memoria, int actionType) {
			PffmpPlayerAction playerAction = new PffmpPlayerAction();
			playerAction.SetAll(id, owner, memoria, (ePffmpAction)actionType);
			queueManager.queuePlayerA.Add(playerAction);
			this.EnqueueDebugLog(string.Format("AddQueuePlayerA : ID={0} : Owner={1} : Memoria={2} : actionType={3}", id, owner, memoria, actionType));
		}

		/// <summary>
		/// キュー操作
		/// PlayerAキューから削除
		/// </summary>
		/// <param name="id"></param>
		public void DeleteQueuePlayerA(int id, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteQueuePlayerA", PT, new object[] { id });
		}
		[PunRPC] private void RPC_DeleteQueuePlayerA(int id) {
			// The index loop removes only the first entry with this id and stops; when nothing
			// matches, nothing is logged.
			for (int i=0;i<queueManager.queuePlayerA.Count;i++) {
				PffmpPlayerAction playerAction = queueManager.queuePlayerA[i];
				if (playerAction.Id == id) {
					queueManager.queuePlayerA.Remove(playerAction);
					this.EnqueueDebugLog(string.Format("DeleteQueuePlayerA : ID={0}", id));
					break;
				}
			}
		}
		/// <summary>
		/// キュー操作
		/// 指定プレイヤーの PlayerAキューから削除
		/// </summary>
		/// <param name="owner"></param>
		public void DeleteOwnerQueuePlayerA(int owner, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteOwnerQueuePlayerA", PT, new object[] { owner });
		}
		[PunRPC] private void RPC_DeleteOwnerQueuePlayerA(int owner) {
			// After the old list is cleared, the filtered list replaces it, so any code still
			// holding the former list object sees it empty rather than filtered.
			List<PffmpPlayerAction> temp = new List<PffmpPlayerAction>();//foreach抜け時のInvalidOperationException対策
			temp.Clear();
			foreach (var playerAction in queueManager.queuePlayerA) {
				if (playerAction.Owner != owner) {
					temp.Add(playerAction);
				}
			}
			queueManager.queuePlayerA.Clear();
			queueManager.queuePlayerA = temp;
			this.EnqueueDebugLog(string.Format("DeleteOwnerQueuePlayerA : Owner={0}", owner));
		}
		#endregion

		#region queuePlayerB
		/// <summary>
		/// キュー操作
		/// PlayerBキューへエンキュー
		/// REPLAY用
		/// </summary>
		/// <param name="id"></param>
		/// <param name="memoria"></param>
		/// <param name="blocks"></param>
		public int AddQueuePlayerB(int memoria, ePffmpAction actionType, PhotonTargets PT = PhotonTargets.AllViaServer) {
			int id = this.queueIdCount++ * 100 + MyPlayerID * 10 + 2;
			this.photonView.RPC("RPC_AddQueuePlayerB", PT, new object[] { id, MyPlayerID, memoria, (int)actionType});
			return id;
		}
		[PunRPC] private void RPC_AddQueuePlayerB(int id, int owner, int memoria, int actionType) {
			PffmpPlayerAction playerAction = new PffmpPlayerAction();
			playerAction.SetAll(id, owner, memoria, (ePffmpAction)actionType);
			queueManager.queuePlayerB.Add(playerAction);
			this.EnqueueDebugLog(string.Format("AddQueuePlayerB : ID={0} : Owner={1} : Memoria={2} : actionType={3}", id, owner, memoria, actionType));
		}
		
		/// <summary>
		/// キュー操作
		/// PlayerBキューから削除
		/// </summary>
		/// <param name="id"></param>
		public void DeleteQueuePlayerB(int id, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteQueuePlayerB", PT, new object[] { id });
		}
		[PunRPC] private void RPC_DeleteQueuePlayerB(int id) {
			// The break right after Remove is needed: continuing the foreach after the list has
			// changed would throw InvalidOperationException.
			foreach (var playerAction in queueManager.queuePlayerB) {
				if (playerAction.Id == id) {
					queueManager.queuePlayerB.Remove(playerAction);
					this.EnqueueDebugLog(string.Format("DeleteQueuePlayerB : ID={0}", id));
					break;
				}
			}
		}
		/// <summary>
		/// キュー操作
		/// 指定プレイヤーの PlayerBキューから削除
		/// </summary>
		/// <param name="owner"></param>
		public void DeleteOwnerQueuePlayerB(int owner, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteOwnerQueuePlayerB", PT, new object[] { owner });
		}
		[PunRPC] private void RPC_DeleteOwnerQueuePlayerB(int owner) {
			List<PffmpPlayerAction> temp = new List<PffmpPlayerAction>();//foreach抜け時のInvalidOperationException対策
			temp.Clear();
			foreach (var playerAction in queueManager.queuePlayerB) {
				if (playerAction.Owner != owner) {
					temp.Add(playerAction);
				}
			}
			queueManager.queuePlayerB.Clear();
			queueManager.queuePlayerB = temp;
			this.EnqueueDebugLog(string.Format("DeleteOwnerQueuePlayerB : Owner={0}", owner));
		}
		#endregion
		
		#region queuePlayerC
		/// <summary>
		/// キュー操作
		/// PlayerCキューへエンキュー
		/// REPLAY用
		/// </summary>
		/// <param name="id"></param>
		/// <param name="memoria"></param>
		/// <param name="blocks"></param>
		public int AddQueuePlayerC(int memoria, ePffmpAction actionType, PhotonTargets PT = PhotonTargets.AllViaServer) {
			int id = this.queueIdCount++ * 100 + MyPlayerID * 10 + 3;
			this.photonView.RPC("RPC_AddQueuePlayerC", PT, new object[] { id, MyPlayerID, memoria, (int)actionType});
			return id;
		}
		[PunRPC] private void RPC_AddQueuePlayerC(int id, int owner, int memoria, int actionType) {
			PffmpPlayerAction playerAction = new PffmpPlayerAction();
			playerAction.SetAll(id, owner, memoria, (ePffmpAction)actionType);
			queueManager.queuePlayerC.Add(playerAction);
			this.EnqueueDebugLog(string.Format("AddQueuePlayerC : ID={0} : Owner={1} : Memoria={2} : actionType={3}", id, owner, memoria, actionType));
		}

		/// <summary>
		/// キュー操作
		/// PlayerCキューから削除
		/// </summary>
		/// <param name="id"></param>
		public void DeleteQueuePlayerC(int id, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteQueuePlayerC", PT, new object[] { id });
		}
		[PunRPC] private void RPC_DeleteQueuePlayerC(int id) {
			foreach (var playerAction in queueManager.queuePlayerC) {
				if (playerAction.Id == id) {
					queueManager.queuePlayerC.Remove(playerAction);
					this.EnqueueDebugLog(string.Format("DeleteQueuePlayerC : ID={0}", id));
					break;
				}
			}
		}
		/// <summary>
		/// キュー操作
		/// 指定プレイヤーの PlayerCキューから削除
		/// </summary>
		/// <param name="owner"></param>
		public void DeleteOwnerQueuePlayerC(int owner, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteOwnerQueuePlayerC", PT, new object[] { owner });
		}
		[PunRPC] private void RPC_DeleteOwnerQueuePlayerC(int owner) {
			List<PffmpPlayerAction> temp = new List<PffmpPlayerAction>();//foreach抜け時のInvalidOperationException対策
			temp.Clear();
			foreach (var playerAction in queueManager.queuePlayerC) {
				if (playerAction.Owner != owner) {
					temp.Add(playerAction);
				}
			}
			queueManager.queuePlayerC.Clear();
			queueManager.queuePlayerC = temp;
			this.EnqueueDebugLog(string.Format("DeleteOwnerQueuePlayerC : Owner={0}", owner));
		}
		#endregion
		
		#region queueExec
		/// <summary>
		/// キュー操作
		/// Execキューへエンキュー
		/// REPLAY用
		/// </summary>
		/// <param name="id"></param>
		/// <param name="memoria"></param>
		/// <param name="blocks"></param>
		public int AddQueueExec(int id, int player, int memoria, ePffmpAction actionType, PhotonTargets PT = PhotonTargets.All) {
			// The id is used as given, not generated; copying a player-queue id here lets the
			// Delete*Exec RPCs remove the same action from both lists. The default target is All,
			// unlike the player Add methods.
			this.photonView.RPC("RPC_AddQueueExec", PT, new object[] { id, player, memoria, (int)actionType});
			return id;
		}
		/// <summary>
		/// Sends the fields of an existing action, so its Id, Owner, Memoria and Action carry over
		/// into Exec unchanged.
		/// </summary>
		public int AddQueueExec(PffmpPlayerAction playerAction, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_AddQueueExec", PT, new object[] { playerAction.Id, playerAction.Owner, playerAction.Memoria, (int)playerAction.Action});
			return playerAction.Id;
		}
		[PunRPC] private void RPC_AddQueueExec(int id, int owner, int memoria, int actionType) {
			PffmpPlayerAction playerAction = new PffmpPlayerAction();
			playerAction.SetAll(id, owner, memoria, (ePffmpAction)actionType);
			queueManager.queueExec.Add(playerAction);
			this.EnqueueDebugLog(string.Format("AddQueueExec : ID={0} : Owner={1} : Memoria={2} : actionType={3}", id, owner, memoria, actionType));
		}

		/// <summary>
		/// キュー操作
		/// ExecキューからPlayer削除
		/// </summary>
		/// <param name="id"></param>
		public void DeleteQueueExec(int id, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteQueueExec", PT, new object[] { id });
		}
		[PunRPC] private void RPC_DeleteQueueExec(int id) {
			foreach (var playerAction in queueManager.queueExec) {
				if (playerAction.Id == id) {
					queueManager.queueExec.Remove(playerAction);
					this.EnqueueDebugLog(string.Format("DeleteQueueExec : ID={0}", id));
					break;
				}
			}
		}
		/// <summary>
		/// キュー操作
		/// ExecキューからPlayer削除
		/// </summary>
		/// <param name="owner"></param>
		public void DeleteOwnerQueueExec(int owner, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteOwnerQueueExec", PT, new object[] { owner });
		}
		[PunRPC] private void RPC_DeleteOwnerQueueExec(int owner) {
			List<PffmpPlayerAction> temp = new List<PffmpPlayerAction>();//foreach抜け時のInvalidOperationException対策
			temp.Clear();
			foreach (var playerAction in queueManager.queueExec) {
				if (playerAction.Owner != owner) {
					temp.Add(playerAction);
				}
			}
			queueManager.queueExec.Clear();
			queueManager.queueExec = temp;
			this.EnqueueDebugLog(string.Format("DeleteOwnerQueueExec : Owner={0}", owner));
		}
		#endregion

		#region queueEnemy
		/// <summary>
		/// キュー操作
		/// Enemyキューへエンキュー
		/// REPLAY用
		/// </summary>
		/// <param name="id"></param>
		/// <param name="memoria"></param>
		/// <param name="blocks"></param>
		public int AddQueueEnemy(int target, int enemyID, PhotonTargets PT = PhotonTargets.All) {
			// The enemy id puts enemyID in the tens place and 4 as the last digit. Example:
			// counter 5, enemyID 2 gives 5*100 + 20 + 4 = 524.
			int id = this.queueIdCount++ * 100 + enemyID * 10 + 4;
			this.photonView.RPC("RPC_AddQueueEnemy", PT, new object[] { id, target, enemyID});
			return id;
		}
		[PunRPC] private void RPC_AddQueueEnemy(int id, int target, int enemyID) {
			PffmpEnemyAction playerAction = new PffmpEnemyAction();
			playerAction.SetAll(id, target, enemyID);
			queueManager.queueEnemy.Add(playerAction);
			this.EnqueueDebugLog(string.Format("AddQueueEnemy : ID={0} : Target={1} : EnemyID={2}", id, target, enemyID));
		}

		/// <summary>
		/// キュー操作
		/// EnemyキューからPlayer削除
		/// </summary>
		/// <param name="id"></param>
		public void DeleteQueueEnemy(int id, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteQueueEnemy", PT, new object[] { id });
		}
		[PunRPC] private void RPC_DeleteQueueEnemy(int id) {
			// Removes only the first entry with a matching id; the break stops the foreach before
			// the changed list is enumerated again.
			foreach (var playerAction in queueManager.queueEnemy) {
				if (playerAction.Id == id) {
					queueManager.queueEnemy.Remove(playerAction);
					break;
				}
			}
			// Unlike the player-queue deletes, this logs whether or not an entry was found.
			this.EnqueueDebugLog(string.Format("DeleteQueueEnemy : ID={0}", id));
		}
		#endregion

		public void DeleteQueuePlayerAExec(int id, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteQueuePlayerAExec", PT, new object[] { id });
		}
		[PunRPC] private void RPC_DeleteQueuePlayerAExec(int id) {
			// The RPC handlers are called directly, not through the network, so one incoming
			// message removes the id from PlayerA and from Exec on each receiver.
			this.RPC_DeleteQueuePlayerA (id);
			this.RPC_DeleteQueueExec (id);
			this.EnqueueDebugLog(string.Format("DeleteQueuePlayerAExec : ID={0}", id));
		}

		public void DeleteQueuePlayerBExec(int id, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteQueuePlayerBExec", PT, new object[] { id });
		}
		[PunRPC] private void RPC_DeleteQueuePlayerBExec(int id) {
			this.RPC_DeleteQueuePlayerB (id);
			this.RPC_DeleteQueueExec (id);
			this.EnqueueDebugLog(string.Format("DeleteQueuePlayerBExec : ID={0}", id));
		}

		public void DeleteQueuePlayerCExec(int id, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteQueuePlayerCExec", PT, new object[] { id });
		}
		[PunRPC] private void RPC_DeleteQueuePlayerCExec(int id) {
			this.RPC_DeleteQueuePlayerC (id);
			this.RPC_DeleteQueueExec (id);
			this.EnqueueDebugLog(string.Format("DeleteQueuePlayerCExec : ID={0}", id));
		}
		/// <summary>
		/// 指定したメメントが使われるBlockを CacheQueuePlayerA から削除する
		/// </summary>
		/// <param name="memoria"></param>
		/// <param name="PT"></param>
		public void DeleteMemoriaQueuePlayerA(int memoria, PhotonTargets PT = PhotonTargets.All){
			this.photonView.RPC ("RPC_DeleteMemoriaQueuePlayerA", PT, new object[] {memoria});
		}

		[PunRPC]
		private void RPC_DeleteMemoriaQueuePlayerA(int memoria){
			// Filters by memoria alone, so matching entries from every owner are dropped; the old
			// list is cleared and replaced in the same way as the owner filters.
			List<PffmpPlayerAction> temp = new List<PffmpPlayerAction> ();
			temp.Clear ();
			foreach (var playerAction in queueManager.queuePlayerA) {
				if (playerAction.Memoria != memoria) {
					temp.Add (playerAction);
				}
			}
			queueManager.queuePlayerA.Clear ();
			queueManager.queuePlayerA = temp;
			this.EnqueueDebugLog(string.Format("DeleteMemoriaQueuePlayerA : Memoria={0}", memoria));
		}

		/// <summary>
		/// 指定したメメントが使われるBlockを CacheQueuePlayerB から削除する
		/// </summary>
		/// <param name="memoria"></param>
		/// <param name="PT"></param>
		public void DeleteMemoriaQueuePlayerB(int memoria, PhotonTargets PT = PhotonTargets.All){
			this.photonView.RPC ("RPC_DeleteMemoriaQueuePlayerB", PT, new object[] {memoria});
		}
		
		[PunRPC]
		private void RPC_DeleteMemoriaQueuePlayerB(int memoria){
			List<PffmpPlayerAction> temp = new List<PffmpPlayerAction> ();
			temp.Clear ();
			foreach (var playerAction in queueManager.queuePlayerB) {
				if (playerAction.Memoria != memoria) {
					temp.Add (playerAction);
				}
			}
			queueManager.queuePlayerB.Clear ();
			queueManager.queuePlayerB = temp;
			this.EnqueueDebugLog(string.Format("DeleteMemoriaQueuePlayerB : Memoria={0}", memoria));
		}

		/// <summary>
		/// 指定したメメントが使われるBlockを CacheQueuePlayerC から削除する
		/// </summary>
		/// <param name="memoria"></param>
		/// <param name="PT"></param>
		public void DeleteMemoriaQueuePlayerC(int memoria, PhotonTargets PT = PhotonTargets.All){
			this.photonView.RPC ("RPC_DeleteMemoriaQueuePlayerC", PT, new object[] {memoria});
		}
		
		[PunRPC]
		private void RPC_DeleteMemoriaQueuePlayerC(int memoria){
			List<PffmpPlayerAction> temp = new List<PffmpPlayerAction> ();
			temp.Clear ();
			foreach (var playerAction in queueManager.queuePlayerC) {
				if (playerAction.Memoria != memoria) {
					temp.Add (playerAction);
				}
			}
			queueManager.queuePlayerC.Clear ();
			queueManager.queuePlayerC = temp;
			this.EnqueueDebugLog(string.Format("DeleteMemoriaQueuePlayerC : Memoria={0}", memoria));
		}

		/// <summary>
		/// 指定したメメントが使われるBlockを CacheQueueExec から削除する
		/// 暫定処置
		/// </summary>
		/// <param name="memoria"></param>
		/// <param name="PT"></param>
		public void DeleteMemoriaQueueExec(int memoria, PhotonTargets PT = PhotonTargets.All){
			this.photonView.RPC ("RPC_DeleteMemoriaQueueExec", PT, new object[] {memoria});
		}
		
		[PunRPC]
		private void RPC_DeleteMemoriaQueueExec(int memoria){
			List<PffmpPlayerAction> temp = new List<PffmpPlayerAction> ();
			temp.Clear ();
			foreach (var playerAction in queueManager.queueExec) {
				if (playerAction.Memoria != memoria) {
					temp.Add (playerAction);
				}
			}
			queueManager.queueExec.Clear ();
			queueManager.queueExec = temp;
			this.EnqueueDebugLog(string.Format("DeleteMemoriaQueueExec : Memoria={0}", memoria));
		}

		/// <summary>
		/// 指定プレイヤーのキューを削除
		/// </summary>
		public void DeleteQueueDisconnected(int owner, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_DeleteQueueDisconnected", PT, new object[] { owner });
		}
		/// <summary>
		/// Applies the owner filter to PlayerA, PlayerB, PlayerC and Exec in a single message; the
		/// enemy queue is not touched.
		/// </summary>
		[PunRPC] private void RPC_DeleteQueueDisconnected(int owner) {
			RPC_DeleteOwnerQueuePlayerA (owner);
			RPC_DeleteOwnerQueuePlayerB (owner);
			RPC_DeleteOwnerQueuePlayerC (owner);
			RPC_DeleteOwnerQueueExec (owner);
			this.EnqueueDebugLog(string.Format("DeleteQueueDisconnected : ID={0}", owner));
		}

		#endregion
		#region ActionPhase Exection
		/// <summary>
		/// 行動中クライアント表示の解除
		/// </summary>
		public void ClearActiveClient(PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_ClearActiveClient", PT, null);
		}
		[PunRPC] private void RPC_ClearActiveClient() {
			// -1 means no slot has the turn; IsActive compares against this value.
			this.phaseManager.activeClient = -1;
			this.EnqueueDebugLog(string.Format("ClearActiveClient"));
		}
		/// <summary>
		/// 行動中クライアント表示
		/// </summary>
		public void SetActiveClient(int playerID, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_SetActiveClient", PT, new object[] { playerID});
		}
		[PunRPC] private void RPC_SetActiveClient(int playerID) {
			this.phaseManager.activeClient = playerID;
			this.EnqueueDebugLog(string.Format("SetActiveClient : playerID={0}", playerID));
		}
		/// <summary>
		/// 全クライアントのフェーズを強制変更
		/// 全クライアントのフェーズ終了を解除する
		/// </summary>
		public void ClearPhaseStatAll(ePffmpPhase phase, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_ClearPhaseStatAll", PT, new object[] { (int)phase});
		}
		[PunRPC] private void RPC_ClearPhaseStatAll(int phase) {
			// isPhaseEnd is cleared for every slot, but only slots that are neither None nor
			// Disconnect get the new phase, so empty and departed slots stay out of later checks.
			foreach (PffmpPhaseManager.PffmpPlayer player in phaseManager.player) {
				player.isPhaseEnd = false;
				if (player.phase == ePffmpPhase.None || 
				    player.phase == ePffmpPhase.Disconnect) {
					continue;
				}
				player.phase = (ePffmpPhase)phase;
			}
			if (ClearPhaseStatAllEvent != null) {
				ClearPhaseStatAllEvent();
			}
			this.EnqueueDebugLog(string.Format("ClearPhaseStatAll : phase={0}", phase));
		}

		/// <summary>
		/// 指定プレイヤーのフェーズを終了
		/// </summary>
		public void SetPhaseEnd(int playerID, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_SetPhaseEnd", PT, new object[] { playerID});
		}
		[PunRPC] private void RPC_SetPhaseEnd(int playerID) {
			this.phaseManager.GetPlayer(playerID).isPhaseEnd = true;
			this.EnqueueDebugLog(string.Format("SetPhaseEnd : playerID={0}", playerID));
		}

		/// <summary>
		/// 指定プレイヤーのフェーズを次に進める
		/// </summary>
		public void SetPhaseNext(int playerID, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_SetPhaseNext", PT, new object[] { playerID});
		}
		[PunRPC] private void RPC_SetPhaseNext(int playerID) {
			this.phaseManager.GetPlayer(playerID).isPhaseEnd = false;
			PffmpPhaseManager.PffmpPlayer player = this.phaseManager.GetPlayer(playerID);
			// Moves to the next underlying enum value, so the declaration order of ePffmpPhase
			// defines the phase sequence; isPhaseEnd is reset first.
			player.phase = player.phase + 1;
			this.EnqueueDebugLog(string.Format("SetPhaseNext : playerID={0} : phase={1}", playerID, this.phaseManager.GetPlayer(playerID).phase));
		}

		/// <summary>
		/// 全員のフェーズを次に進める
		/// </summary>
		public void SetPhaseNextAll(PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_SetPhaseNextAll", PT, null);
		}
		[PunRPC] private void RPC_SetPhaseNextAll() {
			// Same step as SetPhaseNext but for every active slot, followed by
			// SetPhaseNextAllEvent on each receiver.
			foreach (PffmpPhaseManager.PffmpPlayer player in phaseManager.player) {
				player.isPhaseEnd = false;
				if (player.phase == ePffmpPhase.None || 
				    player.phase == ePffmpPhase.Disconnect) {
					continue;
				}
				player.phase = player.phase + 1;
			}
			if (SetPhaseNextAllEvent != null) {
				SetPhaseNextAllEvent();
			}
			this.EnqueueDebugLog(string.Format("SetPhaseNextAll"));
		}

		/// <summary>
		/// 指定プレイヤーのフェーズを設定する
		/// </summary>
		public void SetPhase(int playerID, ePffmpPhase phase, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_SetPhase", PT, new object[] { playerID, (int)phase});
		}
		[PunRPC] private void RPC_SetPhase(int playerID, int phase) {
			// Sets the phase directly and clears the end flag; disconnect handling uses this with
			// ePffmpPhase.Disconnect.
			this.phaseManager.GetPlayer(playerID).isPhaseEnd = false;
			this.phaseManager.GetPlayer(playerID).phase = (ePffmpPhase)phase;
			this.EnqueueDebugLog(string.Format("SetPhase : playerID={0} : phase={1}", playerID, phase));
		}
		
		/// <summary>
		/// 実行中フラグを立てる
		/// </summary>
		public void SetExecAll(PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_SetExecAll", PT, null);
		}
		[PunRPC] private void RPC_SetExecAll() {
			// The event fires only when the flag is set; ClearExecAll lowers the flag and raises
			// no event.
			this.phaseManager.isExec = true;
			if (SetExecAllEvent != null) {
				SetExecAllEvent();
			}
			this.EnqueueDebugLog(string.Format("SetExecAll"));
		}

		/// <summary>
		/// 実行中フラグを下げる
		/// </summary>
		public void ClearExecAll(PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_ClearExecAll", PT, null);
		}
		[PunRPC] private void RPC_ClearExecAll() {
			this.phaseManager.isExec = false;
			this.EnqueueDebugLog(string.Format("ClearExecAll"));
		}

		/// <summary>
		/// 実行中エラーフラグを立てる
		/// </summary>
		public void SetErrorAll(PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_SetErrorAll", PT, null);
		}
		[PunRPC] private void RPC_SetErrorAll() {
			this.phaseManager.isError = true;
			this.EnqueueDebugLog(string.Format("SetErrorAll"));
		}

		/// <summary>
		/// 実行中エラーフラグを下げる
		/// </summary>
		public void ClearErrorAll(PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_ClearErrorAll", PT, null);
		}
		[PunRPC] private void RPC_ClearErrorAll() {
			this.phaseManager.isError = false;
			this.EnqueueDebugLog(string.Format("ClearErrorAll"));
		}

		/// <summary>
		/// 指定ブロックの消去フェーズ開始を通知する
		/// </summary>
		public void SetActionStart(int player, int memoria, ePffmpAction actionType, int actionID, PhotonTargets PT = PhotonTargets.All) {
			// No master guard: any client may announce an action start for any slot.
			this.photonView.RPC("RPC_SetActionStart", PT, new object[] { player, memoria, (int)actionType, actionID});
		}

		/// <summary>
		/// Convenience overload that fills in this client's own slot as the player.
		/// </summary>
		public void SetActionStart(int memoria, ePffmpAction actionType, int actionID, PhotonTargets PT = PhotonTargets.All) {
			this.SetActionStart(MyPlayerID, memoria, actionType, actionID, PT);
		}
		[PunRPC] private void RPC_SetActionStart(int player, int memoria, int actionType, int actionID) {
			Utility.Log("RPC_SetActionStart");
			if (SetActionStartEvent != null) {
				SetActionStartEvent(player, memoria, actionType, actionID);
			}
			this.EnqueueDebugLog(string.Format("SetActionStart : player={0} : memoria={1} : actionType={2} : actionID={3}", player, memoria, actionType, actionID));

		}

		/// <summary>
		/// 消去結果を通知する
		/// </summary>
		public void SetActionResult(int playerHp, int[] enemyHp,  PhotonTargets PT = PhotonTargets.All) {
			// The enemy HP array is sent as a JsonFx JSON string, and the sender's own slot is
			// always used as the player.
			this.photonView.RPC("RPC_SetActionResult", PT, new object[] { MyPlayerID, playerHp, JsonFx.Json.JsonWriter.Serialize(enemyHp)});
		}
		[PunRPC] private void RPC_SetActionResult(int player, int playerHp, string enemyHp) {
			Utility.Log ("RPC_SetActionResult");
			// Parses the JSON back into int[] on each receiver before raising the event, so
			// subscribers get an array, not the string.
			int[] tmpEnemyHp = JsonFx.Json.JsonReader.Deserialize<int[]>(enemyHp);
			if (SetActionResultEvent != null) {
				SetActionResultEvent(player, playerHp, tmpEnemyHp);
			}
			this.EnqueueDebugLog(string.Format("SetActionResult : player={0} : playerHp={1} : enemyHp={2}", player, playerHp, enemyHp));
		}

		/// <summary>
		/// 全てのプレイヤーがフェーズ終了したか
		/// </summary>
		/// <returns></returns>
		public bool IsPhaseEndAll() {
			// Counts active slots (neither None nor Disconnect) whose phase is ended and compares
			// the count with PlayerCount. Example: three players in the room, slots 0 and 1 ended
			// and slot 2 not, gives 2 ≠ 3, so false.
			int endCount = 0;
			foreach (PffmpPhaseManager.PffmpPlayer player in phaseManager.player) {
				if (player.phase == ePffmpPhase.None || 
				    player.phase == ePffmpPhase.Disconnect) {
					continue;
				}
				if (player.isPhaseEnd) {
					endCount++;
				}
			}
			return (endCount == PlayerCount);
		}

		/// <summary>
		/// 指定のフェースフラグに全てのプレイヤーが準備が出来ているか
		/// </summary>
		public bool CheckPhaseEndAll(bool check = true) {
			// With check set to false it counts active slots that are not ended, so
			// CheckPhaseEndAll(false) tells whether every player has been reset.
			int endCount = 0;
			foreach (PffmpPhaseManager.PffmpPlayer player in phaseManager.player) {
				if (player.phase == ePffmpPhase.None || 
				    player.phase == ePffmpPhase.Disconnect) {
					continue;
				}
				if (player.isPhaseEnd == check) {
					endCount++;
				}
			}
			return (endCount == PlayerCount);
		}
		/// <summary>
		/// 指定フェーズに全員がなっているか
		/// </summary>
		/// <returns></returns>
		public bool CheckPlayerPhaseAll(ePffmpPhase phase) {
			// True only when the number of active slots in exactly this phase equals the room's
			// player count.
			int checkCount = 0;
			foreach (PffmpPhaseManager.PffmpPlayer player in phaseManager.player) {
				if (player.phase == ePffmpPhase.None || 
				    player.phase == ePffmpPhase.Disconnect) {
					continue;
				}
				if (player.phase == phase) {
					checkCount++;
				}
			}
			return (checkCount == PlayerCount);
		}

		/// <summary>
		/// 敵の行動継続するか
		/// </summary>
		/// <returns></returns>
		public void SetContinue(bool isContinue, PhotonTargets PT = PhotonTargets.All) {
			// Master-only like the clear methods; on other clients nothing is sent.
			if (IsMasterClient) {
				this.photonView.RPC("RPC_SetContinue", PT, new object[] { isContinue });
			}
		}
		[PunRPC] private void RPC_SetContinue(bool isContinue) {
			if (SetContinueEvent != null) {
				SetContinueEvent(isContinue);
			}
			this.EnqueueDebugLog(string.Format("SetContinue : isContinue={0}", isContinue));
		}

		/// <summary>
		/// alliance hp
		/// </summary>
		/// <returns></returns>
		public void SetAllianceHp(PhotonTargets PT = PhotonTargets.All) {
			// The sum is worked out from this sender's own phase manager and broadcast as one
			// number, so every receiver stores the same total. Example: slots with hp 1200 and
			// 800, plus a Disconnect slot with 500, gives 2000.
			int tmpHp = 0;
			for (int i=0; i<4; i++) {
				PffmpPhaseManager.PffmpPlayer tmpPlayer = this.phaseManager.GetPlayer(i);
				if (tmpPlayer.phase == ePffmpPhase.None || 
				    tmpPlayer.phase == ePffmpPhase.Disconnect) {
					continue;
				}
				tmpHp += tmpPlayer.hp;
			}
			this.photonView.RPC("RPC_SetAllianceHp", PT, new object[] { tmpHp });
		}
		[PunRPC] private void RPC_SetAllianceHp(int hp) {
			this.allianceManager.hp = hp;
			this.EnqueueDebugLog(string.Format("SetAllianceHp : hp={0}", hp));
		}

		/// <summary>
		/// iニットバトルに入るに当たっての初期化
		/// </summary>
		public void InitBattleStart(PhotonTargets PT = PhotonTargets.AllBuffered) {
			// Turns incoming message dispatch back on so that queued RPCs start running; the local
			// slot is set to Awake before the broadcast.
			PhotonNetwork.isMessageQueueRunning = true;
			this.phaseManager.GetPlayer(MyPlayerID).phase = ePffmpPhase.Awake;
			// Clearing first is needed because Dictionary.Add throws on a key that already exists,
			// for example when a second battle starts.
			this.hateManager.hateAtPlayerAction.Clear();
			
			// The defaults are used only when no server table is loaded; with a table, all six
			// keys must be present or the indexer throws KeyNotFoundException.
			if(Menu_Multi.dicHate == null) {
				this.hateManager.hateAtPlayerAction.Add("ps", 50);
				this.hateManager.hateAtPlayerAction.Add("ab", 30);
				this.hateManager.hateAtPlayerAction.Add("js", 10);
				this.hateManager.hateAtPlayerAction.Add("dm", 30);
				this.hateManager.hateAtPlayerAction.Add("dmc", 2);
				this.hateManager.hateAtPlayerAction.Add("rc", 50);
			} else {
				this.hateManager.hateAtPlayerAction.Add("ps", Menu_Multi.dicHate["premium_skill"]);
				this.hateManager.hateAtPlayerAction.Add("ab", Menu_Multi.dicHate["ability"]);
				this.hateManager.hateAtPlayerAction.Add("js", Menu_Multi.dicHate["job_skill"]);
				this.hateManager.hateAtPlayerAction.Add("dm", Menu_Multi.dicHate["damage"]);
				this.hateManager.hateAtPlayerAction.Add("dmc", Menu_Multi.dicHate["damage_c"]);
				this.hateManager.hateAtPlayerAction.Add("rc", Menu_Multi.dicHate["pray"]);
			}
			// AllBuffered makes the server keep this RPC and replay it to clients that join later;
			// with this target the sender runs it too, so its own slot moves on from Awake to Init
			// with isPhaseEnd set.
			this.photonView.RPC("RPC_InitBattleStart", PT, new object[] { MyPlayerID });
		}
		[PunRPC] private void RPC_InitBattleStart(int playerID){
			this.phaseManager.GetPlayer(playerID).phase = ePffmpPhase.Init;
			this.phaseManager.GetPlayer(playerID).isPhaseEnd = true;
			this.EnqueueDebugLog(string.Format("InitBattleStart : player={0}", playerID));
		}

		/// <summary>
		/// タイムアウトカウントを準備
		/// </summary>
		public void SetTimeoutCountAll(int sec, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_SetTimeoutCountAll", PT, new object[] { sec});
		}
		[PunRPC] private void RPC_SetTimeoutCountAll(int sec) {
			// Every receiver arms its own timeout with the same number of seconds.
			this.timeoutManager.SetLimit(sec);
			this.EnqueueDebugLog(string.Format("SetTimeoutCountAll : sec={0}", sec));
		}
		
		/// <summary>
		/// タイムアウトカウントを準備
		/// 指定のプレイヤーのみ
		/// </summary>
		public void SetTimeoutCount(int player, int sec, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_SetTimeoutCount", PT, new object[] { player, sec});
		}
		[PunRPC] private void RPC_SetTimeoutCount(int player, int sec) {
			// Every client receives and logs the message, but only the client whose slot matches
			// arms its timeout.
			if (player == MyPlayerID) {//指定プレイヤーのみ
				this.timeoutManager.SetLimit(sec);
			}
			this.EnqueueDebugLog(string.Format("SetTimeoutCount : player={0} : sec={1}", player, sec));
		}

		public void SetPuzzleEndAll(PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_SetPuzzleEndAll", PT, null);
		}
		[PunRPC] private void RPC_SetPuzzleEndAll() {
			// Walks the fixed slots 0 to 3 and marks each active slot as ended, skipping None and
			// Disconnect slots.
			for (int i=0; i<4; i++) {
				PffmpPhaseManager.PffmpPlayer player = this.phaseManager.GetPlayer(i);
				if (player.phase == ePffmpPhase.None || 
				    player.phase == ePffmpPhase.Disconnect) {
					continue;
				}
				this.phaseManager.GetPlayer(i).isPhaseEnd = true;
			}
			if (SetPuzzleEndAllEvent != null) {
				SetPuzzleEndAllEvent();
			}
			this.EnqueueDebugLog(string.Format("SetPuzzleEndAll"));
		}

		public void SetPuzzleEnd(int player, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_SetPuzzleEnd", PT, new object[] { player});
		}
		/// <summary>
		/// Marks one slot as ended and raises SetPuzzleEndEvent, which carries no player argument.
		/// </summary>
		[PunRPC] private void RPC_SetPuzzleEnd(int player) {
			this.phaseManager.GetPlayer(player).isPhaseEnd = true;
			if (SetPuzzleEndEvent != null) {
				SetPuzzleEndEvent();
			}
			this.EnqueueDebugLog(string.Format("SetPuzzleEnd : player={0}", player));
		}
		
		/// <summary>
		/// ヘイト操作
		/// プレシャススキル使用でヘイトを上げる
		/// </summary>
		public void AddHatePS(int player, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_AddHatePS", PT, new object[] { player});
		}
		[PunRPC] private void RPC_AddHatePS(int player) {
			// Each receiver adds the amount found in its own hateAtPlayerAction table, which
			// InitBattleStart or DebugConnectRoom fills; a missing key throws.
			this.hateManager.AddHate(player, this.hateManager.hateAtPlayerAction["ps"]);
			this.EnqueueDebugLog(string.Format("AddHatePS : player={0} : hate={1}", player, this.hateManager.hateAtPlayerAction["ps"]));
		}

		/// <summary>
		/// ヘイト操作
		/// アビリティスキル使用でヘイトを上げる
		/// </summary>
		public void AddHateAbility(int player, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_AddHateAbility", PT, new object[] { player});
		}
		[PunRPC] private void RPC_AddHateAbility(int player) {
			this.hateManager.AddHate(player, this.hateManager.hateAtPlayerAction["ab"]);
			this.EnqueueDebugLog(string.Format("AddHateAbility : player={0} : hate={1}", player, this.hateManager.hateAtPlayerAction["ab"]));
		}

		/// <summary>
		/// ヘイト操作
		/// 職業スキル使用でヘイトを上げる
		/// </summary>
		public void AddHateJS(int player, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_AddHateJS", PT, new object[] { player});
		}
		[PunRPC] private void RPC_AddHateJS(int player) {
			this.hateManager.AddHate(player, this.hateManager.hateAtPlayerAction["js"]);
			this.EnqueueDebugLog(string.Format("AddHateJS : player={0} : hate={1}", player, this.hateManager.hateAtPlayerAction["js"]));
		}

		/// <summary>
		/// ヘイト操作
		/// ダメージでヘイトを上げる
		/// </summary>
		public void AddHateDamage(int player, int[] damage, PhotonTargets PT = PhotonTargets.All) {
			// One base amount is added for each hit, plus dmc for each full 2000 of that hit.
			// Example: dm 30, dmc 2 and damage [500, 4500] gives 30 + (30 + 2*2) = 64.
			int damageTotal = 0;
			int baseHate = this.hateManager.hateAtPlayerAction["dm"];
			int damageHate = this.hateManager.hateAtPlayerAction["dmc"];
			foreach (int damageOne in damage) {
				damageTotal += baseHate;
				if (damageOne >= 2000) {
					damageTotal += (damageOne / 2000) * damageHate;
				}
			}
			// Sends nothing when there is nothing to add, for example for an empty damage array.
			if (damageTotal < 1) {
				return;
			}
			this.photonView.RPC("RPC_AddHateDamage", PT, new object[] { player, damageTotal});
		}
		/// <summary>
		/// Here the sender works out the total and sends it as a number, unlike the other hate
		/// RPCs, which look up the amount on each receiver.
		/// </summary>
		[PunRPC] private void RPC_AddHateDamage(int player, int hate) {
			this.hateManager.AddHate(player, hate);
			this.EnqueueDebugLog(string.Format("AddHateDamage : player={0} : hate={1}", player, hate));
		}

		/// <summary>
		/// ヘイト操作
		/// 回復でヘイトを上げる
		/// </summary>
		public void AddHateRecover(int player, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_AddHateRecover", PT, new object[] { player});
		}
		[PunRPC] private void RPC_AddHateRecover(int player) {
			// Uses the "rc" entry, which is loaded from the "pray" key of the server table.
			this.hateManager.AddHate(player, this.hateManager.hateAtPlayerAction["rc"]);
			
			this.EnqueueDebugLog(string.Format("AddHateRecover : player={0} : hate={1}", player, this.hateManager.hateAtPlayerAction["rc"]));
		}
		
		/// <summary>
		/// 装備の変更
		/// </summary>
		/// <param name="memento"></param>
		/// <param name="PT"></param>
		public void ChangeMemento(int player, Define.eMemento memento, PhotonTargets PT = PhotonTargets.All){
			// The memento enum travels as an int and is cast back on each receiver.
			this.photonView.RPC ("RPC_ChangeMemento", PT, new object[] {player, (int)memento});
		}
		[PunRPC] private void RPC_ChangeMemento(int player, int memento){
			this.phaseManager.GetPlayer (player).memento = (Define.eMemento)memento;
			this.EnqueueDebugLog(string.Format("ChangeMemento : player={0} : memento={1}", player, memento));
		}

		public void SetMementoDecide(int player, PhotonTargets PT = PhotonTargets.All) {
			this.photonView.RPC("RPC_SetMementoDecide", PT, new object[] { player});
		}
		/// <summary>
		/// Only the player number is logged; the event itself has no arguments.
		/// </summary>
		[PunRPC] private void RPC_SetMementoDecide(int player) {
			if (SetMementoDecideEvent != null) {
				SetMementoDecideEvent();
			}
			this.EnqueueDebugLog(string.Format("SetMementoDecide : player={0}", player));
		}
		#endregion

		/// <summary>
		/// フィールド操作
		/// パーティ情報
		/// </summary>
		/// <param name="playerID"></param>
		/// <param name="hp"></param>
		/// <param name="userName"></param>
		/// <param name="cids"></param>
		/// <param name="PT"></param>
		public void SetParty(int player, int hp, string userName, int[] cids, PhotonTargets PT = PhotonTargets.All) {
			// The character id array is sent as a JSON string, as SetActionResult does with its
			// array.
			this.photonView.RPC("RPC_SetParty", PT, new object[] { player, hp, userName, JsonFx.Json.JsonWriter.Serialize(cids)});
		}
		[PunRPC] private void RPC_SetParty(int player, int hp, string userName, string cids) {
			this.phaseManager.GetPlayer(player).hp = hp;
			this.phaseManager.GetPlayer(player).userName = userName;
			// The received cids replace the slot's previous array, and hp and userName are
			// overwritten in the same step.
			this.phaseManager.GetPlayer(player).cids = JsonFx.Json.JsonReader.Deserialize<int[]>(cids);
			this.EnqueueDebugLog(string.Format("SetParty : player={0} : hp={1} : userName={2} : cids={3}", player, hp, userName, cids));
		}

		/// <summary>
		/// Master-only roll call: all four flags are reset, the master marks its own slot, and the
		/// others are asked to answer. Call ExistenceCheck only after the replies have had time to
		/// arrive.
		/// </summary>
		public void ExistenceCall() {
			if (isMasterClient) {
				for (int i = 0; i < 4; i++) {
					this.phaseManager.GetPlayer(i).isExistence = false;
				}
				this.phaseManager.GetPlayer(myPlayerID).isExistence = true;
				photonView.RPC ("RPC_ExistenceCheck", PhotonTargets.Others, null);
			}
		}

		[PunRPC] private void RPC_ExistenceCheck() {
			object[] param = {myPlayerID};
			this.EnqueueDebugLog(string.Format("RPC_ExistenceCheck"));
			// The reply goes to every client, but only the master's handler records it; the
			// parameter carries the replying client's slot.
			photonView.RPC("RPC_ExistenceCheckReturn", PhotonTargets.All, param);
		}

		[PunRPC] private void RPC_ExistenceCheckReturn(int playerID) {
			// Non-master receivers ignore the reply, so the isExistence flags mean something only
			// on the master.
			if (isMasterClient) {
				this.phaseManager.GetPlayer(playerID).isExistence = true;
				this.EnqueueDebugLog(string.Format("RPC_ExistenceCheckReturn : playerID={0}", playerID));
			}
		}

		/// <summary>
		/// Counts the slots flagged present and compares the count with the room's player count.
		/// Example: three players, the master plus two replies, gives 3 == 3, so true.
		/// </summary>
		public bool ExistenceCheck() {
			int count = 0;
			foreach (PffmpPhaseManager.PffmpPlayer player in phaseManager.player) {
				if (player.isExistence) {
					count++;
				}
			}
			return count == PlayerCount;
		}

		#endregion
		#region PunRPC test methods
		#endregion
		
		#region Debug Method

		/// <summary>
		/// Every RPC handler logs through here; the queue is created on first use and keeps only
		/// the newest 30 lines.
		/// </summary>
		private void EnqueueDebugLog(string log) {
			Utility.Log (log);
			if (queueDebugLog == null) {
				queueDebugLog = new Queue ();
				queueDebugLog.Clear ();
			}
			queueDebugLog.Enqueue (log);
			// When the 31st line arrives, the oldest one is dropped, so the count stays at most
			// 30.
			if (queueDebugLog.Count > 30) {
				queueDebugLog.Dequeue ();
			}
		}
		public Queue queueDebugLog = null;

		/// <summary>
		/// Returns the lines oldest first, or null when nothing has been logged yet.
		/// </summary>
		public object[] CopyDebugLog() {
			if (queueDebugLog != null && queueDebugLog.Count > 0) {
				return queueDebugLog.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Needs at least one logged line first; it reads the last array element, which is the
		/// newest line.
		/// </summary>
		public string getLastDebugLog() {
			return queueDebugLog.ToArray()[queueDebugLog.Count - 1].ToString();
		}

		/// <summary>
		/// Debug-only path that connects straight to a master server with custom authentication,
		/// creates or joins a fixed test room, and assigns slots through the debug handlers hooked
		/// here.
		/// </summary>
		public void DebugConnectRoom() {
			UnityEngine.Debug.Log ("DebugConnectRoom");
			// Drops any existing connection or attempt first, so the new connect starts from a
			// disconnected state.
			if (PhotonNetwork.connected || PhotonNetwork.connecting) {
				PhotonNetwork.Disconnect();
			}
			PhotonNetwork.autoJoinLobby = false;
			PffmpDefine.PlayerIDs = new Dictionary<string, int>();
			PffmpDefine.PlayerIDs.Clear();
			// Each call adds these handlers again, so they run once for every time this method has
			// been called.
			OnConnectedToMasterEvent += DebugConnectedMaster;
			OnJoinedRoomEvent += DebugJoinedRoom;
			OnPhotonPlayerConnectedEvent += DebugPhotonPlayerConnected;
			
			this.hateManager.hateAtPlayerAction.Clear();
			this.hateManager.hateAtPlayerAction.Add("ps", 50);
			this.hateManager.hateAtPlayerAction.Add("ab", 30);
			this.hateManager.hateAtPlayerAction.Add("js", 10);
			this.hateManager.hateAtPlayerAction.Add("dm", 30);
			this.hateManager.hateAtPlayerAction.Add("dmc", 2);
			this.hateManager.hateAtPlayerAction.Add("rc", 50);
			
			// Custom authentication values are sent with the connect call; the uid parameter is
			// taken from the signed-in user.
			PhotonNetwork.AuthValues = new AuthenticationValues();
			PhotonNetwork.AuthValues.AuthType = CustomAuthenticationType.Custom;
			
			// カスタム認証パラメータ
			PhotonNetwork.AuthValues.AddAuthParameter("uid", MenuCommon.UserCore.NativeUserID.ToString());
			PhotonNetwork.AuthValues.AddAuthParameter("pass", API_Access.PhotonPass);
			PhotonNetwork.AuthValues.AddAuthParameter("master", "1");
			
			// Photon 接続
			PhotonNetwork.ConnectToMaster("dev.lobby.example", 5055, "YOUR_PHOTON_APP_ID", Define.APP_VERSION);
		}

		/// <summary>
		/// Clears the slot map again and then joins the fixed test room, or creates it, with room
		/// for two players and a custom property.
		/// </summary>
		private void DebugConnectedMaster() {
			UnityEngine.Debug.Log("OnConnectedToMaster");
			PffmpDefine.PlayerIDs.Clear();
			RoomOptions op = new RoomOptions();
			op.MaxPlayers = 2;
			op.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable();
			op.CustomRoomProperties.Add("qid", 123456);
			PhotonNetwork.JoinOrCreateRoom( "TestRoom001"
			                               , op
			                               , TypedLobby.Default );
		}

		/// <summary>
		/// The master must map its own Photon ID as well, because it gets no player-connected
		/// callback for itself.
		/// </summary>
		private void DebugJoinedRoom() {
			UnityEngine.Debug.Log ("DebugJoinedRoom");
			if (IsMasterClient) {
				this.DebugPhotonPlayerConnected(PhotonNetwork.player);
			}
		}

		/// <summary>
		/// The master gives the new Photon ID the lowest slot from 0 to 3 not already used as a
		/// value. Example: map {"1":0}, new ID 2: slot 0 is taken and 1 is free, giving
		/// {"1":0,"2":1}.
		/// </summary>
		private void DebugPhotonPlayerConnected(PhotonPlayer newPlayer) {
			UnityEngine.Debug.Log ("DebugPhotonPlayerConnected");
			if (IsMasterClient) {
				int i;
				for ( i = 0; i < 4; i++ )
				{
					if ( !PffmpDefine.PlayerIDs.ContainsValue( i ) )
					{
						if (PffmpDefine.PlayerIDs.ContainsKey (newPlayer.ID.ToString())) {
							PffmpDefine.PlayerIDs[ newPlayer.ID.ToString() ] = i;
						}else{
							PffmpDefine.PlayerIDs.Add( newPlayer.ID.ToString(), i );
						}
						break;
					}
				}
				// The whole map is sent again after every change, so late arrivals receive every
				// mapping and not just their own.
				if (PffmpDefine.PlayerIDs.Count > 0) {
					string idString = JsonFx.Json.JsonWriter.Serialize(PffmpDefine.PlayerIDs);
					Utility.Log("Serialize : " + idString);
					// AllViaServer delivers the map to every client, the master included, through
					// the server.
					photonView.RPC( "RPC_Debug_AddPlayerIDs", PhotonTargets.AllViaServer, new object[] { idString } );
				}
			}
		}
		
		[PunRPC]
		private void RPC_Debug_AddPlayerIDs( string IDs )
		{
			Utility.Log("Deserialize : " + IDs);
			
			// Replaces the whole map on each receiver; CnvtPlayerID reads it from then on.
			PffmpDefine.PlayerIDs = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, int>>( IDs );
			Utility.Log ("RPC_Debug_AddPlayerIDs");
		}
		
		[PunRPC]
		private void RPC_Debug_RemovePlayerIDs( int photonID )
		{
			// Removes one mapping; CnvtPlayerID then returns -1 for that Photon ID.
			PffmpDefine.PlayerIDs.Remove( photonID.ToString() );
		}
		
		#endregion
	}
}
