/*
 * Relays player action records to every client over Photon and queues them on each one.
 * PlayerEnQueueRPC sends a PlayerQueue's four ints as one RPC. PlayerEnQueue rebuilds the record
 * on each receiving client and appends it to q_typeA. PlayerDeQueue removes the oldest record and
 * logs it. Start must run before any of these calls, because it creates the queues and caches the
 * PhotonView.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PhotonBattle : Photon.MonoBehaviour 
{		//PhotonではMonoBehaviourをPhoton.MonoBehaviourに置き換えます。

	private	static	GameObject		goPhotonBattle	= null;		// このデータを保持するオブジェクト
	/// <summary>
	/// Static, so all instances share one view; each instance's Start overwrites it with its own
	/// object's PhotonView.
	/// </summary>
	private	static PhotonView		photon_view;				// Photonビューコンポーネントを取得する
	
	private Queue	q_typeA;		// 回答キュー
	private Queue	q_typeB;		// 使用キュー
	private Queue	q_buff;
	
	void Start()
	{
		q_typeA = new Queue();
		q_typeB = new Queue();
		q_buff	= new Queue();
		photon_view = GetComponent<PhotonView>();
	}
	
	// 全プレイヤークラスがそろったないか
	public bool checkFillPlayer()
	{
		return false;
	}

	/* ※　アクション情報を登録　（クラス用）
	 *	->	一つのデータ扱いで運用するように
	 * */
	public class PlayerQueue 
	{
		public int playerID;
		public int actionID;
		public int characterID;
		public int	actionKind;
	}

	public class RunQueue 
	{
		public int playerID;
		public int actionID;
		public int characterID;
		public int	actionKind;
	}

	/*	 
	 *	プレイヤー情報を登録　（クラス用）
	 *	全プレイヤーでキューに登録
	 *	登録用キューに
	 *	①プレイヤー番号
	 *	②アクションID
	 *  ③キャラクターID
	 *  ④アクション種別
	 */
	public void PlayerEnQueueRPC(PhotonBattle.PlayerQueue pq)
	{
		// AllViaServer routes the call through the server, so every client, the sender included,
		// runs PlayerEnQueue.
		photon_view.RPC("PlayerEnQueue", PhotonTargets.AllViaServer, pq.playerID , pq.actionID , pq.characterID , pq.actionKind );
	}
	
	/*	プレイヤー情報を登録
	 *	RPCを受けてのアクション
	 * */
	[PunRPC]
	public void PlayerEnQueue(int player, int action, int chara, int kind)
	{
		PlayerQueue	pq = new PlayerQueue();
		pq.playerID 	= player;
		pq.actionID 	= action;
		pq.characterID 	= chara;
		pq.actionKind 	= kind;
		// Records are appended in arrival order and taken from the front, so they leave first-in
		// first-out.
		this.q_typeA.Enqueue(pq);
	}
	
	
	/*	プレイヤー情報を削除（検証用バージョン）
	 * */
	[PunRPC]
	public void PlayerDeQueue()
	{
		// Queue.Dequeue throws on an empty queue, so an empty queue does nothing here.
		if(this.q_typeA.Count > 0)
		{
			PlayerQueue pq = new PlayerQueue();
			// The cast is needed because the non-generic Queue returns object.
			pq = (PlayerQueue)q_typeA.Dequeue();

			Debug.Log("PlayerDeQueue : playerID = " + pq.playerID);
			Debug.Log("PlayerDeQueue : actionID = " + pq.actionID);
			Debug.Log("PlayerDeQueue : characterID = " + pq.characterID);
			
		}
	}	
}
