/*
 * Sends one form POST per request and lets only one request run at a time across every API_Access,
 * because they all share a static flag. StartAccess stores the request and starts the AccessMain
 * coroutine. AccessMain waits for the flag, runs CountTimeout beside it, parses the JSON reply and
 * checks an HMAC-SHA256 code embedded in the reply. It then routes the result by its returnCode to
 * the success delegate, the failure delegate, or an error window or scene. A salt request stores
 * the salt, the hash key name and the photon value in static fields that later requests read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using JsonFx.Json;
using System;

/// <summary>
///
/// API通信クラス
/// 
/// 使い方：
/// API_Access.StartAccess( URL , POSTデータ連想配列 , 成功時に呼ぶ関数 , 失敗時に呼ぶ関数 );
/// 
/// </summary>

public delegate void DelegateSuccess( Dictionary<string, object> ret_data );

/// <summary>
/// Receives either the server's own table or a table built here with returnCode 0 plus isError 1 or
/// isTimeout 1.
/// </summary>
public delegate void DelegateFailure( Dictionary<string, object> ret_data );

public class API_Access : MonoBehaviour
{
	//通信タイムアウト時間
	private const int TimeoutTime = 30000;//30000

	/// <summary>
	/// These values are compared against the server's returnCode. 1 is success, and 0 is also what
	/// every locally built substitute table carries.
	/// </summary>
	public enum AccessErrorCode{
		Error = 0,
		None = 1,
		Version = 333,
		Session = 555,
		MasterVersion = 777,
		Maintenance = 999

	}

	//通信のセマフォ
	static volatile bool accessSemaphore = false;

	//通信のセマフォの取得
	public static bool AccessSemaphore{
		get{ return accessSemaphore; }
	}

	/// <summary>
	/// Request inputs are held in fields because the AccessMain and CountTimeout coroutines read
	/// them after StartAccess returns.
	/// </summary>
	string connectURL;
	Dictionary<string, object> postData;
	
	DelegateSuccess delegateSuccess;//通信成功時に実行する関数
	DelegateFailure delegateFailure;//通信失敗時に実行する関数

	API_Access.AccessErrorCode errorCode;
	//通信タイムアウトまでの残り時間
	int restTimeout;
	//通信タイムアウト制御
	bool isTimeout;

	/// <summary>
	/// When true, the reply is checked under the fixed key name "HashXCode" with no salt appended,
	/// and its session and photon fields are stored in the static fields below.
	/// </summary>
	bool get_salt;
	/// <summary>
	/// salt and hash_key are static, so one salt request serves every later API_Access instance. A
	/// normal request appends salt to the signed text and looks for the hash under the key named by
	/// hash_key.
	/// </summary>
	private static string salt = string.Empty;
	private static string hash_key = string.Empty;

	bool skip_hash;
	private static string photon_pass = string.Empty;
	public static string PhotonPass { get { return photon_pass; } }


	//暗号化で利用する固定値
	private byte[] key_byte = Encoding.UTF8.GetBytes( "HMAC_KEY_PLACEHOLDER" );

	/// <summary>
	/// 通信クラス初期化
	/// </summary>
	public static void InitAccess() 
	{
		// Forces the shared flag open; any AccessMain still waiting on it proceeds on its next
		// frame.
		accessSemaphore = false;
	}
	
	/// <summary>
	/// 取得開始
	/// </summary>
	public void StartAccess( string url, Dictionary<string,object> post,  
	                        DelegateSuccess del_success, DelegateFailure del_failure,
	                        bool isGetSalt = false, bool skipHash = false )
	{
		// Every per-request value is reset here, since a reused component would otherwise carry
		// the previous timeout, flags and error code.
		isTimeout = false;

		this.errorCode = API_Access.AccessErrorCode.None;

		this.restTimeout = TimeoutTime;

		this.get_salt = isGetSalt;

		this.skip_hash = skipHash;

		this.connectURL = url;

		this.postData = post;

		this.delegateSuccess = del_success;
		this.delegateFailure = del_failure;
		
		// Started by name so CountTimeout can stop it with StopCoroutine("AccessMain"); the string
		// form only stops coroutines that were started by name.
		StartCoroutine( "AccessMain" );

	}
	
	//通信を行うコルーチン
	IEnumerator AccessMain()
	{
		//他の通信が終わるまで待つ
		while( accessSemaphore== true ){
			// Polls once per frame; the flag is static, so this waits on a request from any
			// API_Access instance.
			yield return 0;
		}

		// Claimed before CountTimeout starts, because CountTimeout exits on its first frame if it
		// finds the flag clear.
		accessSemaphore = true;

		//タイムアウト制御の開始
		StartCoroutine( "CountTimeout" );	

		//通信を開始		
		WWWFormData www_data = new WWWFormData( this.connectURL, this.postData );
		WWW www;
		
		do
		{
			www = new WWW( this.connectURL, www_data.FormData );

			yield return www;
			
		} while( www.isDone == false && this.isTimeout == false );

		//タイムアウト制御の中断
		StopCoroutine( "CountTimeout" );	

		// This becomes true only for a non-success code, a skipped hash or a matching hash. The
		// final branch treats false as a failed request.
		bool check_crc = false;

		Dictionary<string,object> return_tbl = null;

		if( www.error == null && www.text != null )
		{
			Utility.Log( "WWW TEXT : " + www.text );

			try
			{
				return_tbl = JsonReader.Deserialize<Dictionary<string,object>>( www.text );
			}
			catch( Exception )
			{
				return_tbl = null;
			}
			// A body that is not JSON or lacks "returnCode" is replaced by a generic error table,
			// so the failure callback runs.
			if( return_tbl == null || return_tbl.ContainsKey( "returnCode" ) == false )
			{
				return_tbl = new Dictionary<string, object>();
				return_tbl[ "returnCode" ] = 0;
				return_tbl[ "isError" ] = 1;
			}
			// Any code other than None skips the hash check; for example, a reply with returnCode
			// 999 goes straight to the switch below.
			this.errorCode = (  API_Access.AccessErrorCode )Convert.ToInt32( return_tbl[ "returnCode" ] );

			if( this.errorCode != API_Access.AccessErrorCode.None ){
				//エラーならチェッカ登録の必要なし
				check_crc = true;
			}else if( this.skip_hash ){
				check_crc = true;
			}
			else
			{
				//JSONのクラキッシャーチェックコードをチェック
				
				//json文字列を取得
				string hashkey = string.Empty;
				string saltCode = string.Empty;

				//ソルトを取得する場合
				if( this.get_salt )
				{
					hashkey = "HashXCode";
					
				}
				else
				{
					hashkey = hash_key;
					saltCode = salt;
				}
				
				
				//ハッシュキーよりも前部分を抽出
				
				int end = www.text.IndexOf( hashkey ) - 2;
				
				// Worked example: for the text {"a":1,"K":"x"} with hash key K, IndexOf gives 8
				// and minus 2 lands on the comma at 6, so the signed text is {"a":1} followed by
				// the salt. A missing key gives -3, and then the whole text is signed.
				string json = www.text;
				
				//ハッシュキー以降の文字を削除して}部分を追加し、ソルトをくっつける
				json = ( end >= 0 ? json.Remove( end ) : json ) + "}" + saltCode;
				
				//byteに変換
				UTF8Encoding ue = new UTF8Encoding();
				byte[] data_byte = ue.GetBytes( json );
				//KEYもByte変換
				byte[] keyBytes = ue.GetBytes( ue.GetString( Utility.getByte( 0 ) ) );
				
				//ハッシュ値を生成
				HMACSHA256 sha256 = new HMACSHA256( keyBytes );
				// The 32-byte digest becomes a 44-character Base64 string, which is the form the
				// reply's own hash value must have to match.
				byte[] hashBytes = sha256.ComputeHash( data_byte );
				//文字列に変換
				string hash = System.Convert.ToBase64String( hashBytes );
				
				Utility.Log ("WWW Hash : " + hash );
				//JSONからGet
				if( end >= 0 && return_tbl.ContainsKey( hashkey ) == true )
				{
					// Both tests are needed: end >= 0 shows the key was cut out of the signed
					// text, and ContainsKey supplies the value to compare against.
					string json_hash = return_tbl[ hashkey ].ToString();
					
					Utility.Log ("WWW Code : " + json_hash );
					
					
					//ハッシュの比較
					if( json_hash.CompareTo( hash ) == 0 )
					{
						//クラッシャーチェック通過
						check_crc = true;
					}
				}
				
				//ソルトを取得する場合
				if( this.get_salt == true )
				{
					if( return_tbl.ContainsKey( "session" ) == true ){

						string session_tmp = return_tbl[ "session"].ToString();
						session_tmp = AESCrypt.DecryptString( session_tmp, ue.GetString( Utility.getByte( 3 ) ) );

						// The session value is AES-decrypted with a key from Utility.getByte(3)
						// and split on commas. The first part becomes salt, and the second becomes
						// the name of the key that later replies carry their hash under.
						string[] salts = session_tmp.Split(new char[] {','});


						salt = salts[0];
						hash_key = salts[1];
					}

					if( return_tbl.ContainsKey( "photon" ) == true )
					{
						// Exposed to other code through PhotonPass.
						photon_pass = return_tbl["photon"].ToString();
					}

				}

				//クラッシャーチェックに失敗したらエラー処理へ統合するため。
				if( check_crc == false )
				{
					// Replacing the table means the failure delegate never receives the unverified
					// reply.
					return_tbl = new Dictionary<string, object>();
					return_tbl[ "returnCode" ] = 0;
					return_tbl[ "isError" ] = 1;
				}

			}
		}
		else
		{
			// Network errors and a null body get the same generic table.
			return_tbl = new Dictionary<string, object>();
			return_tbl[ "returnCode" ] = 0;
			return_tbl[ "isError" ] = 1;
		}


		// Only checked replies reach the switch; a network error or a failed hash falls to the
		// final else and ends in the failure delegate.
		if( www.error == null && this.isTimeout == false && check_crc != false )
		{
			if( return_tbl != null )
			{
				if( return_tbl.ContainsKey( "returnCode" ) == true )
				{
					//return_tableからエラーコードを取り出してint型に変換
					this.errorCode = ( API_Access.AccessErrorCode )Convert.ToInt32( return_tbl[ "returnCode" ] );
					
					switch( this.errorCode )
					{
					case API_Access.AccessErrorCode.None:
						{							
							// The flag is released before the callbacks, so a request started from
							// the success delegate can claim it without waiting on this coroutine.
							this.EndAccess();
							
							//	アチーブメント用実績検索
							SocialAPI.AchievementCheck( return_tbl );


							//API通信成功(取得成功)時のdelegate呼び出し
							if( this.delegateSuccess != null ){
								// The frog fields are applied after the delegate returns, so the
								// delegate still sees the previous QuestResData values.
								this.delegateSuccess( return_tbl );
							}
							
							//ユーザーフロッグ情報の更新
							if( return_tbl.ContainsKey ("user_frog") == true )
							{
								//byte型から変換する必要有り
								QuestResData.userFrog = Convert.ToInt32( return_tbl["user_frog"] );
								//フロッグ情報の更新
								MenuCommon.UserPoint.Frog = QuestResData.userFrog;
							}
							//フレンドフロッグ情報の更新
							if( return_tbl.ContainsKey ("guest_frog") == true )
							{
								QuestResData.guestFrog = Convert.ToInt32(return_tbl["guest_frog"] );
							}
							
							// Leaves the coroutine here, so the failure check and the EndAccess at
							// the end never run for success.
							yield break;
						}
						
					// Version, Session, MasterVersion and Maintenance keep their own code, so
					// neither delegate runs. Each branch stops the activity indicator and hands
					// over to a window or a scene.
					case API_Access.AccessErrorCode.Version:
						//バージョンエラー。
						{
							Handheld.StopActivityIndicator();
							Utility.Log("version check error");
							
							this.VersionError( return_tbl );
							break;
						}
						
					case API_Access.AccessErrorCode.Session:
						
						//セッションエラー
						{
							Handheld.StopActivityIndicator();
							Utility.Log("session check error");

							
							// The OK handler is named by string; SessionErrorWindowClickOK below
							// is the method with that name.
							Utility.dispUtilityWindow( MenuCommon.WindowType.OK, "セッションエラー\nログインしてください",
							                          Vector2.zero, gameObject, "SessionErrorWindowClickOK", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true
							                          );

							break;
						}
					case API_Access.AccessErrorCode.MasterVersion:
						//マスターバージョンエラー
						{
							Handheld.StopActivityIndicator();
							Utility.Log("master data version error");
							
							Utility.dispUtilityWindow( MenuCommon.WindowType.OK, "データの更新が見つかりました\nダウンロードを行います",
							                          Vector2.zero, gameObject, "MasterVersionErrorWindowClickOK", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true
							                          );

							break;
						}
					case API_Access.AccessErrorCode.Maintenance:
						//メンテナンス中エラー
						{
							//インジゲータを非表示にする
							Handheld.StopActivityIndicator();
							Utility.Log("It is currently undergoing maintenance");
							
							UnityEngine.SceneManagement.SceneManager.LoadScene("Seq_Maintenance");
							break;
						}
					// Any other code, including 0 from a substitute table, becomes Error and so
					// reaches the failure delegate.
					default:
						{
							//文法エラー or 違うエラー古いバージョンでしかあり得ない
							
							this.errorCode = API_Access.AccessErrorCode.Error;
							break;
						}
						
						
					}
					
				}else{
					//	C#エラー
					this.errorCode = API_Access.AccessErrorCode.Error;
				}

			}else{
				//	不正なフォーマットの可能性あり
				this.errorCode = API_Access.AccessErrorCode.Error;
			}
			

		}else{
			// C#エラー
			this.errorCode = API_Access.AccessErrorCode.Error;
			Utility.Log ("error : " + www.error );

		}



		// return_tbl is non-null on every path that reaches here: it is either the server table or
		// a substitute with returnCode 0 and isError 1.
		if( this.errorCode  == API_Access.AccessErrorCode.Error ){
			//API通信失敗(文法エラー or バージョンエラー)時のdelegate呼び出し
			if( this.delegateFailure != null ){
				this.delegateFailure( return_tbl  );
			}
		}
		// Runs on every path that did not break out early, including the four special-error
		// branches.
		this.EndAccess();


	}
	

	private IEnumerator CountTimeout()
	{

		while( this.isTimeout == false  )
		{

			//レスポンス取得が済んでいたら無限ループから抜ける
			if( accessSemaphore == false ) {
				// Besides being stopped by name from AccessMain, this also ends once EndAccess,
				// OnDisable or InitAccess clears the flag.
				yield break;
			}
			
			// Worked example: at 60 frames per second deltaTime is about 0.0167, which truncates
			// to 16 ms per frame, so the 30000 ms budget lasts about 1875 frames.
			this.restTimeout -= ( int )(Time.deltaTime * 1000);

			if( this.restTimeout <= 0 ){
				// isTimeout is set first so the send loop's condition fails too. AccessMain is
				// then stopped, the flag released, and the failure delegate given a table with
				// isTimeout 1 instead of isError 1.
				this.isTimeout = true;
				
				Utility.Log("timeout");
				
				//コルーチンが近くされている可能性が有るなら停止
				StopCoroutine( "AccessMain" );

				//通信成功フラグの制御
				this.EndAccess();
				
				//API通信失敗(タイムアウト)時のdelegate呼び出し
				
				Dictionary<string,object> return_data = new Dictionary<string, object>();
				return_data[ "returnCode"] = 0;
				return_data[ "isTimeout"] = 1;
				
				if( this.delegateFailure != null ){
						this.delegateFailure( return_data );
					
				}
				
				yield break;
			}
			yield return 0;
		}

	}
	
	//通信中止させるための関数
	private void EndAccess()
	{
		// Only clears the shared flag; it does not stop either coroutine.
		accessSemaphore = false;
	}


	//	破棄のときにセマフォを開放する
	void OnDestroy(){
		// The flag is static, so a component destroyed mid-request would otherwise leave every
		// later request waiting in AccessMain.
		this.EndAccess();

	}
	//破棄のときにセマフォを開放する
	void OnDisable(){
		// Deactivating the GameObject also stops this component's coroutines, so the flag is
		// released here as well.
		this.EndAccess();
		
	}
	
	/// <summary>
	/// Like MasterVersionErrorWindowClickOK, this is reached only through the name string given to
	/// dispUtilityWindow.
	/// </summary>
	void SessionErrorWindowClickOK()
	{
		Utility.HideUtilityWindow();

		SeqList.Menu_MakerLogo.EntryLoading();
	}
	
	void MasterVersionErrorWindowClickOK()
	{
		Utility.HideUtilityWindow();

		//トップページへ
		SeqList.Menu_MakerLogo.EntryLoading();
	}
	

	/// <summary>
	/// バージョン更新エラー処理
	/// </summary>
	void VersionError( Dictionary<string, object> table)
	{
		// returnData must be an array of tables that each hold "store" and "url". The first table
		// whose store equals the literal below supplies the URL, and an empty URL is set when none
		// matches.
		Dictionary<string,object>[] returnData = (Dictionary<string, object>[])table[ "returnData" ];

		//Googleのストアを対象とする
		string conf_store = "google";
		string conf_url = string.Empty;

		foreach( Dictionary<string,object> tmp in returnData )
		{
		
			if( conf_store.CompareTo( tmp["store"].ToString() ) == 0 )
			{
				conf_url = tmp["url"].ToString();
				break;
			}
		}

			//URLを設定
			DefineURL.AppSiteURL = conf_url;
		
		UnityEngine.SceneManagement.SceneManager.LoadScene("Seq_VersionErr");
	}
}
