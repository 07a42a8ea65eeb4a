/*
 * Draws the endless floor map around the player's save floor. InitData groups friend entries by
 * floor, places the player panel, adds friend panels for floors that are not multiples of ten,
 * adds checkpoint panels on the tens below and above, and shifts the floor course image for low or
 * high floors. Each panel's Y is a base value plus (floor - saveFloor) * HeightFloor, so the save
 * floor always sits at the base. startMoveFloorMap scrolls the map down one floor height, waits 20
 * frames and then sends the given message to the caller. Checkpoint clicks open the achievement
 * window only while the map is not moving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu_EndlessFloorMap : MonoBehaviour
{
	#region 定義
	#region パネル高さ、位置などの定数定義
	
	//フロアパネルの高さ
	const int HeightFloor = 86;
	
	const int PlayerPanelPosYBase = -180; //プレイヤーパーティパネルの基本Y座標(移動用)
	const int PlayerPanelPosX = -36;      //プレイヤーパーティパネルのX座標
	
	const int FriendPanelPosYBase = -180; //フレンドパーティパネルの基本Y座標(移動用)
	const int FriendPanelPosX = -36;      //フレンドパーティパネルのX座標
	
	const int CheckPointPosYBase = -172;       //セーブポイントパネルの基本Y座標(移動用)
	const int CheckPointPosX = -20;            //セーブポイントパネルのX座標
	
	const int Over90FloorCoursePosYBase = -1118; //表ステージで90階以上の時の階下部分の基本Y座標(移動用)
	const int FloorCoursePosY = -86;            //通常時の階下部分Y座標
	const int FloorCoursePosX = -48;            //階下部分のX座標
	const int Under10FloorCoursePosYBase = 430; //10階以下の時の階下部分の基本Y座標(移動用)
	
	#endregion
	
	//プレイヤーパーティパネル
	public GameObject goPlayerPanel;    // プレイヤーパーティのパネル全体
	public UISprite usPlayerCharacter;	// プレイヤー主人公の職業アイコン画像
	public UILabel ulPlayerName;		// プレイヤー名を表示する
	public GameObject goOtherNum;       // セーブ階にいる他のプレイヤー数表示の本体
	public UILabel ulOtherNum;          // セーブ階にいる他のプレイヤー数を表示する部分
	
	public GameObject goFloorMap;       // フロアマップ全体
	public GameObject goParent;
	
	//階下部分基本
	public GameObject goFloorCourse;    //階下部分
	
	//プレハブ
	public GameObject goOriginalCheckPoint;   //セーブポイントパネル
	
	public GameObject goOriginalFriendPanel;  //フレンドパーティパネル
	
	//プレハブよりおこし
	Dictionary<int, GameObject> goFriendPanelDic;                             //フレンドパーティパネル本体
	
	/// <summary>
	/// Maps each floor to the first friend entry found there plus a count of any further entries on
	/// that floor.
	/// </summary>
	Dictionary<int, FloorMapFriend> floorMapFriendDic;
	#endregion
	
	//ふわふわアニメ用
	public GameObject achieveWindow;
	bool isFloorMove;
	Vector3 startVec;
	/// <summary>
	/// Distance scrolled so far by moveMap; it grows by 8 per frame.
	/// </summary>
	float movOfsY;
	GameObject sendMessageObj;
	string sendMessageFunction;
	
	public void InitData()
	{
		isFloorMove = false;
		achieveWindow.SetActive(false);
		
		goFloorMap.transform.localPosition = Vector3.zero;
		
		goFriendPanelDic = new Dictionary<int, GameObject>();
		
		floorMapFriendDic = new Dictionary<int, FloorMapFriend>();
		floorMapFriendDic.Clear();
		
		if (Menu_Endless.floorMapFriendList.Count > 0)
		{
			foreach (Menu_Endless.FloorMapFriend com in Menu_Endless.floorMapFriendList)
			{
				if (floorMapFriendDic.ContainsKey(com.floor) == false)
				{
					FloorMapFriend newCom = new FloorMapFriend();
					newCom.floorMapFriend = com;
					// otherNum counts only the extra friends on the same floor, so the total is
					// otherNum + 1; for example, three entries on floor 25 give otherNum 2.
					newCom.otherNum = 0;
					floorMapFriendDic.Add(com.floor, newCom);
				}
				else
				{
					floorMapFriendDic[com.floor].otherNum += 1;
				}
			}
		}
		
		//-------プレイヤーのセーブ階数ﾊﾟﾈﾙ表示を作る------------
		//セーブ階
		int saveFloor = Menu_Endless.statusData.n_block * 10 + Menu_Endless.statusData.n_floor + 1;
		
		// The save floor is n_block*10+n_floor+1; for example, block 2 and floor 4 give floor 25.
		// The player panel sits at the base Y from which every other panel offset is measured.
		goPlayerPanel.transform.localPosition = new Vector3(PlayerPanelPosX, PlayerPanelPosYBase, -100);
		
		
		ulPlayerName.text = MenuCommon.UserCore.UserName;
		//画像
		usPlayerCharacter.atlas = AssetLoader.GetCharaAtlas();
		usPlayerCharacter.spriteName = string.Format("Menu_Job_{0:D3}_0", GameResData.player[0].jobId);
		//他の人数も表示する
		if (floorMapFriendDic.ContainsKey(saveFloor))
		{
			goOtherNum.SetActive(true);
			// Shows the number of friends on the player's own floor, which is otherNum + 1.
			ulOtherNum.text = "他" + (floorMapFriendDic[saveFloor].otherNum + 1).ToString() + "名";
		}
		else
		{
			goOtherNum.SetActive(false);
		}
		
		goFriendPanelDic.Clear();
		
		int childCount = goParent.transform.childCount; // 取得したアイコン削除
		if (childCount > 0)
		{
			for (int i = childCount - 1; i >= 0; i--)
			{
				Destroy(goParent.transform.GetChild(i).gameObject);
			}
		}
		// Empties the transform at once, because Destroy is deferred to the end of the frame; this
		// keeps the new panels from being mixed with dying ones.
		goParent.transform.DetachChildren();
		
		/* -------------------------------
	         * フレンドパーティパネルを作る。
	         * ------------------------------- */
		if (floorMapFriendDic.Count > 0)
		{
			goOriginalFriendPanel.SetActive(true);
			foreach (FloorMapFriend com in floorMapFriendDic.Values)
			{
				//１０階毎の表示はなし。
				if (com.floorMapFriend.floor % 10 != 0)
				{
					
					//プレハブ起こし
					GameObject g = Instantiate(goOriginalFriendPanel) as GameObject;
					g.transform.parent = goParent.transform;
					
					int stepFloor = com.floorMapFriend.floor - saveFloor;
					// Example: a friend on floor 27 with save floor 25 gives -180 + 2*86 = -8.
					int fy = FriendPanelPosYBase + stepFloor * HeightFloor;
					
					g.transform.localPosition = new Vector3(FriendPanelPosX, fy, -50);
					g.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
					g.name = "FriendPanel" + com.floorMapFriend.floor;
					
					g.GetComponent<Menu_EndlessFloorMapFriendPanel>().setData(com);
					
					goFriendPanelDic.Add(com.floorMapFriend.floor, g);
				}
			}
		}
		goOriginalFriendPanel.SetActive(false);
		//セーブ階上にはプレイヤーとユーザー何人かのセットを表示
		if (goFriendPanelDic.ContainsKey(saveFloor))
		{
			// The player panel already covers the save floor with its own count, so the friend
			// panel there stays hidden until startMoveFloorMap shows it again.
			goFriendPanelDic[saveFloor].SetActive(false);
		}
		
		/* -------------------------------
	         * セーブポイントパネルを作る。
	         * ------------------------------- */
		goOriginalCheckPoint.SetActive(true);
		int[] showFloorArr = new int[2];
		// Checkpoints are the tens around the save floor; for example, save floor 25 gives 20 and
		// 30. A floor of 0, or one equal to the save floor, is skipped.
		showFloorArr[0] = (saveFloor / 10) * 10;
		showFloorArr[1] = (saveFloor / 10) * 10 + 10;
		
		for (int i = 0; i < showFloorArr.Length; ++i)
		{
			if (showFloorArr[i] > 0 && showFloorArr[i] != saveFloor)
			{
				int friendNum = 0;
				if (floorMapFriendDic.ContainsKey(showFloorArr[i]))
				{
					friendNum = floorMapFriendDic[showFloorArr[i]].otherNum + 1;
				}
				
				//プレハブ起こし
				GameObject g = Instantiate(goOriginalCheckPoint) as GameObject;
				g.transform.parent = goParent.transform;
				
				int stepFloor = showFloorArr[i] - saveFloor;
				int cy = CheckPointPosYBase + stepFloor * HeightFloor;
				g.transform.localPosition = new Vector3(CheckPointPosX, cy, -50);
				g.transform.localScale = new Vector3(1.0f, 1.0f, 1f);
				g.name = "CheckPoint" + showFloorArr[i];
				
				bool isItem = false;
				// Only the upper checkpoint (i == 1) is marked as holding rewards, and only when
				// any reward is still unachieved.
				if (i == 1)
				{
					//実績報酬があれば次のセーブポイントに表示
					if (Menu_Endless.notAchievedList.Count > 0)
					{
						isItem = true;
					}
				}
				
				g.GetComponent<Menu_EndlessFloorMapCheckPoint>().setData(showFloorArr[i], isItem, friendNum);
			}
		}
		goOriginalCheckPoint.SetActive(false);
		
		//階下部分
		if (saveFloor < 10)
		{
			//目指しているフロアー数をYの高さで分配
			int underFloor = saveFloor - 1;
			// Example: save floor 4 gives 430 - 3*86 = 172.
			int floorPositionY = Under10FloorCoursePosYBase - underFloor * HeightFloor;
			
			goFloorCourse.transform.localPosition = new Vector3(FloorCoursePosX, floorPositionY, 0);
		}
		else if (Menu_Endless.statusData.n_side == 0 && saveFloor >= 90)
		{
			//90階以上だったら90-100階までを移動
			int underFloor = 100 - saveFloor;
			// Applies only on side 0. Example: save floor 95 gives -1118 + 5*86 = -688.
			int floorPositionY = Over90FloorCoursePosYBase + underFloor * HeightFloor;
			
			goFloorCourse.transform.localPosition = new Vector3(FloorCoursePosX, floorPositionY, 0);
		}
		else
		{
			//90階以下の場合はそのまま
			goFloorCourse.transform.localPosition = new Vector3(FloorCoursePosX, FloorCoursePosY, 0);
		}
	}
	
	public void startMoveFloorMap(GameObject go, string function)
	{
		isFloorMove = true;
		// Shows every friend panel again, including the one hidden on the save floor.
		foreach (GameObject com in goFriendPanelDic.Values)
		{
			com.SetActive(true);
		}
		goOtherNum.SetActive(false);
		achieveWindow.SetActive(false);
		sendMessageObj = go;
		sendMessageFunction = function;
		
		startVec = goFloorMap.transform.localPosition;
		movOfsY = 0;
		
		StartCoroutine("moveMap");
	}
	
	IEnumerator moveMap() {
		
		Utility.Log("Map Move start");
		
		// Steps in 8s up to 88, which takes 11 frames, then snaps to exactly HeightFloor below the
		// starting position.
		while (movOfsY < HeightFloor)
		{
			movOfsY += 8;
			Vector3 vec = new Vector3(startVec.x, startVec.y - movOfsY, startVec.z);
			goFloorMap.transform.localPosition = vec;
			
			Utility.Log("Map Move movOfsY = " + movOfsY);
			yield return 0;
		}
		
		goFloorMap.transform.localPosition = new Vector3(startVec.x, startVec.y - HeightFloor, startVec.z);
		
		Utility.Log("Map Move End");
		
		int cnt = 0;
		while (cnt < 20)
		{
			++cnt;
			
			Utility.Log("Map Move Wait Cnt=" + cnt);
			yield return 0;
		}
		
		//ふわふわアニメここまで
		sendMessageObj.SendMessage(sendMessageFunction);
		yield break;
	}
	
	//セーブポイントをタップ
	void ClickCheckPoint(object value)
	{
		// Once a move has started, this stays true until InitData runs again.
		if (isFloorMove == true)
		{
			return;
		}
		
		if (Menu_Endless.notAchievedList.Count <= 0)
		{
			return;
		}
		
		//アチーブ画面を出す
		achieveWindow.SetActive(true);
		achieveWindow.GetComponent<Menu_EndlessFloorMapAchivement>().OnStart();
	}
	
	/// <summary>
	/// Pairs one floor's first friend entry with the count of extra friends on that floor.
	/// </summary>
	public class FloorMapFriend
	{
		public Menu_Endless.FloorMapFriend floorMapFriend;
		public int otherNum;
	}
}
