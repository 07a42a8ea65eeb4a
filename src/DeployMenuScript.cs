/*
 * Clears and starts loading the cards parented under MainMenuScript.OnMenuDeployManager, hiding
 * the work behind the shared Fade object. Awake puts this instance and a reset loading flag into
 * static fields, which the static properties expose. readOnMenuDeployScene sets the flags, records
 * the scene name and starts a fade-out. clearAllDeployMenuObject stores a callback, fades out, and
 * its coroutine then destroys the cards, enables the menus, sends the callback, clears the loading
 * flag and fades in.
 */
using UnityEngine;
using System.Collections;

public class DeployMenuScript : MonoBehaviour 
{	
	// 自身のオブジェクト.
	private static DeployMenuScript deployMenuScriptObject;
	
	// プレイヤーカード読み込みフラグ.
	private static bool deployMenuLoading;
	
	// コルーチン用.
	private GameObject deployMenuClearEventReceiver;
	/// <summary>
	/// Kept in fields because the coroutine uses them after the call returns; a second call before
	/// the fade ends overwrites them.
	/// </summary>
	private string deployMenuClearEventMethod;
	
	
	//================================================================================
	// プロパティ.
	//================================================================================
	/// <summary>
	/// DeployMenuScriptクラスのオブジェクト.
	/// </summary>
	public static DeployMenuScript DeployMenuScriptObject
	{
		get { return deployMenuScriptObject; }
	}
	
	/// <summary>
	/// DeployMenuの読み込みフラグ.
	/// </summary>
	public static bool DeployMenuLoading
	{
		// Set by readOnMenuDeployScene, and cleared by Awake or at the end of
		// deployMenuFadeoutWait.
		get { return deployMenuLoading; }
	}
	
	
	//================================================================================
	// 関数(protected).
	//================================================================================
	/// <summary>
	/// 起動時の参照設定処理.
	/// </summary>
	void Awake()
	{
		// オブジェクトの取得.
		deployMenuScriptObject = this;
		
		// 初期化.
		deployMenuLoading = false;
	}
	
	
	//================================================================================
	// 関数(public).
	//================================================================================
	/// <summary>
	/// オンメニューにデプロイされているカードを読み込む.
	/// </summary>
	public void readOnMenuDeployScene(string scene_name)
	{
		// オンメニューのカードの読み込みをしていない場合.
		if(MainMenuScript.DeployMenuLoadFlag == false)
		{
			// 読み込み中フラグをたてる.
			MainMenuScript.DeployMenuLoadFlag = true;
			
			// オンメニューのカードの読み込み中フラグをたてる.
			deployMenuLoading = true;
			
			// 読み込みを行うシーンの名前を設定する.
			MainMenuScript.AsyncDeployMenuTempSceneName = scene_name;
			
			// フェードアウト開始.
			Fade.fadeObject.StartFadeOut();
		}
	}
	
	/// <summary>
	/// オンメニューにデプロイされているカードをすべて削除する(フェードあり).
	/// </summary>
	public void clearAllDeployMenuObject(GameObject event_receiver, string event_method)
	{
		// コルーチンで送るイベントを保存.
		deployMenuClearEventReceiver = event_receiver;
		deployMenuClearEventMethod = event_method;
		
		// フェードイン、フェードアウト.
		Fade.fadeObject.StartFadeOut();
		// The coroutine is started by name, and it waits for the fade-out started just above.
		StartCoroutine("deployMenuFadeoutWait");
	}
	
	/// <summary>
	/// オンメニューにデプロイされているカードをすべて削除する(フェードなし).
	/// </summary>
	public void clearAllDeployMenuObjectNoFade()
	{
		int deploy_card_num = MainMenuScript.OnMenuDeployManager.transform.childCount;
		
		// Counts down from the last child index, so with 3 children i is 2, 1, 0; with no children
		// the loop body never runs.
		for(int i = deploy_card_num - 1; i >= 0; i--)
		{
			GameObject temp_obj = MainMenuScript.OnMenuDeployManager.transform.GetChild(i).gameObject;
			Object.Destroy(temp_obj);
		}
	}
	
	
	//================================================================================
	// 関数(private).
	//================================================================================
	/// <summary>
	/// フェードアウト待機処理.
	/// </summary>
	private IEnumerator deployMenuFadeoutWait()
	{
		// Checks once per frame until the fade-out reports it has ended; until then nothing below
		// runs.
		while(true)
		{
			// フェードアウト処理が終わるまでまつ.
			if(Fade.fadeObject.isEndFadeOut == true)
			{
				break;
			}
			
			yield return 0;
		}
		
		// オンメニューデプロイのカードがあれば削除.
		int deploy_count = MainMenuScript.OnMenuDeployManager.transform.childCount;
		
		for(int i = deploy_count - 1; i >= 0; i--)
		{
			GameObject temp_obj = MainMenuScript.OnMenuDeployManager.transform.GetChild(i).gameObject;
			Object.Destroy(temp_obj);
		}
		
		// メニューをすべて有効化.
		MainMenuScript.setAllMenuActive(true);
		
		// イベント実行.
		if((deployMenuClearEventReceiver != null) && (string.IsNullOrEmpty(deployMenuClearEventMethod) == false))
		{
			// イベント.
			deployMenuClearEventReceiver.SendMessage(deployMenuClearEventMethod);
		}
		
		// オンメニューのカードの読み込み中フラグをおろす.
		deployMenuLoading = false;
		
		// フェードイン開始.
		Fade.fadeObject.StartFadeIn();
		
		// Fade-in starts only after the cards are destroyed and the event is sent, so this work
		// happens while the screen is faded out.
		yield break;
	}
}
