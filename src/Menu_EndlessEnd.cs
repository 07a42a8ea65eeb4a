/*
 * Shows the screen that ends an endless run. On a first entry it opens the achievement window;
 * otherwise it shows the result window with the last and highest floors reached. Start clears the
 * achievement list, deletes the dungeon save and marks the party menu for refresh. Update keeps
 * the party display set and sends the back key into ClickAchiveNext, as ClickView does for a click
 * on the result view; ClickAchiveNext plays a sound and ends the scene once.
 */
using UnityEngine;

public class Menu_EndlessEnd : MonoBehaviour
{
	#region 定義
	/// <summary>
	/// Static, so it keeps its value across scene loads. False selects the achievement window in
	/// Start, and endScean always resets it to false.
	/// </summary>
	public static bool isReturn = false;

	public GameObject achieveWindow; //実績画面
	public GameObject goResultWindow; //実績なしのいつもの画面
	public QuestClearQuestItemWindow qcIw;         //マップで入手した音ゲー関係のアイテム画面(間違い探し音ゲーの道具とか)							
	public MenuQuestPartyCharacterController party; //ここまで来たパーティ
	public UILabel ulFloor; //現在階
	public UILabel ulMaxFloor; //最高到達階

	bool isEnd;
	/// <summary>
	/// Stays 0 while input is accepted. ClickAchiveNext sets it to 1, after which the back key and
	/// ClickView no longer respond.
	/// </summary>
	int stat;
	#endregion

	// Use this for initialization
	void Start()
    {
        stat = 0;

        //今回の成果クリアを消す。
        Menu_ExaBattlia.achieveList.Clear();

		if (isReturn == false)
        {
            achieveWindow.SetActive(true);
            achieveWindow.GetComponent<Menu_EndlessAchivement>().OnStart();
            goResultWindow.SetActive(false);
        }
        else
        {
           
            achieveWindow.SetActive(false);
            goResultWindow.SetActive(true);
            //最終階表示
            ulFloor.text = Menu_Endless.lastFloor.floorNum;
            ulMaxFloor.text = Menu_Endless.lastFloor.maxFloorNum;
        }
        isEnd = false;

		//ダンジョンのセーブデータ削除
		QuestSave.EndSet();


        //メニューに戻ったらパーティ更新するようにする
        Menu_PartyScript.IsEndless = false;
    }
	
	// Update is called once per frame
	void Update()
    {
		//ここまで来たパーティ設定
		if( !party.IsWait() ){
			party.SetAll();
		}

		if(stat == 0 && Fade.fadeObject.isEndFadeIn == true && Input.GetKeyDown(KeyCode.Escape)){
			Utility.Log("Menu_EndlessFloorMapAchivement Press Baack Key");
			ClickAchiveNext();
		}

	}

	//クリアシーンを終える。
	void endScean(){
		if( isEnd == true ){
            return;
        }

		// Set before the other steps, so any later call from Update or ClickView returns at the
		// top.
		isEnd = true;								//再度作動しないようにする
		party.SetOut();								//終了時キャラアニメ
		isReturn = false;							//次回の起動時にアチーブ画面出現フラグをON
		base.CancelInvoke();						//Invokeを止める
		SeqList.MainMenu.EntryLoading();			//ロード画面に移行する

		//ローカルパーティ保持情報を戻す
		Menu_PartyScript.ReturnFixParty();//パーティの敵魔物状態を元に戻す。
		Utility.HideUtilityWindow();//UtilityWindows解除
	}

	//戻るアチーブ画面をクリックした
	void ClickView(){
		if(isReturn == true && stat == 0 && Fade.fadeObject.isEndFadeIn == true){
			ClickAchiveNext();
		}
	}

	//達成画面の OKボタンをクリック
	void ClickAchiveNext(){

		// テクスチャローディング中は調整中
		if( CharacterLoader.IsLoading2() ) {
			// While character textures load, the click is ignored and stat stays 0, so the user
			// can press again afterwards.
			return;
		}
		
		if( isEnd == true ){
            return;
        }

		JalvodexUtility.PlaySE_OK();
		endScean();
		stat = 1;
	}
}
