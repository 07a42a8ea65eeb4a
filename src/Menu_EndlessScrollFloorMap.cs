/*
 * Builds and animates the endless-tower floor map. OnStart gathers friends per floor, the player's
 * floor and the checkpoint floors from Menu_Endless's static data, clones the panel templates
 * under goMapObjectParent, and then starts one of three ScrollInit coroutines chosen by side and
 * floor. Each coroutine waits one frame, sizes the tower background, places the player, friend
 * panels and checkpoints at 86 units per floor, and scrolls the panel to a start offset.
 * startMoveFloorMap later eases the scroll back to that offset, slides the map down one floor and
 * notifies its caller by SendMessage. Checkpoint clicks open the achievement window, which reports
 * back through closeMapAchivement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Menu_EndlessScrollFloorMap : MonoBehaviour {
	public UIPanel upScroll;			//スクロールパネル
	public GameObject goRoop;			//背景がループする部分
	public GameObject goTop;				//フロアマップ最上部
	public GameObject goBottom;			//フロアマップ最下部
	public GameObject goDummyA;			//ダミーパネルA
	public GameObject goDummyB;			//ダミーパネルB

	public GameObject goPlayer;			//プレイヤー表示物
	public UISprite usPlayerCharacter;	//プレイヤーのキャラ画像表示
	public UILabel ulPlayerName;		//プレイヤー名表示
	public GameObject goOtherNum;		//他○名表示
	public UILabel ulOtherNum;			//他○名表示テキスト
	public GameObject goAmuletIcon;		//お守り所持アイコン（現状ここに配置）
	
	public GameObject goOriginalCheckPoint;		//チェックポイント
	public GameObject goOriginalFriendPanel;	//フレンドの所在表示パネル

	public GameObject goFloorMap;		//フロアマップパネル

	public UIDraggablePanel udp;		//ドラッグ操作パネル
	
	public Transform topLeft;			//高さ計算用TopPosition
	public Transform bottomRight;		//高さ計算用BottomPosition
	public Transform startPoint;		//初期スクロール位置
	public GameObject achieveWindow;	//実績ウインドウ
	public GameObject goMapObjectParent;		//動的作成オブジェクトの親

	/// <summary>
	/// Height between topLeft and bottomRight, measured in each ScrollInit coroutine; it sizes the
	/// dummy panels and the clip range.
	/// </summary>
	private float absY;					//上から下に伸びる物体の長さ
	/// <summary>
	/// One-based floor number: block 3, floor 4 gives 3 * 10 + 4 + 1 = 35.
	/// </summary>
	private int playerfloor;			//プレイヤーの現在いる階層
	/// <summary>
	/// Relative offset applied to udp by the ScrollInit coroutine; moveMap later treats it as the
	/// target y for upScroll.
	/// </summary>
	private float scroll_start_pos_y;	//スクロール初期ポジション

	//フロアマップのフレンド情報ディクショナリ
	private Dictionary<int, GameObject> goFriendPanelDic;	//フレンド情報表示オブジェクト
	/// <summary>
	/// Keyed by floor; each entry holds the first friend read for that floor plus the count of
	/// further friends there.
	/// </summary>
	private Dictionary<int, FloorMapFriend> floorMapFriendDic;
	/// <summary>
	/// otherNum excludes the stored friend, so a floor with three friends has otherNum 2.
	/// </summary>
	public class FloorMapFriend {
		public Menu_Endless.FloorMapFriend floorMapFriend;
		public int otherNum;
	}
	//フロアマップのチェックポイント情報ディクショナリ
	private Dictionary<int, GameObject> goCheckPointDic;	//チェックポイント情報表示オブジェクト

	//移動モード
	bool isFloorMove = false;	//移動中
	/// <summary>
	/// Map position before the one-floor slide; moveMap offsets from it and finally snaps to
	/// exactly one floor below it.
	/// </summary>
	Vector3 startVec;			//移動開始時のフロアマップポジション
	float movOfsY;				//移動中Offset
	
	//スクロールモード
	float scrollSpdY;			//スクロールスピード
	/// <summary>
	/// Tracks the expected scroll position step by step in moveMap instead of reading the panel
	/// every frame.
	/// </summary>
	float scrollOfsY;			//スクロール中Offset
	//可変
	
	//移動用
	GameObject sendMessageObj;		//SendMessage用のオブジェクト
	/// <summary>
	/// Receiver and method name notified by moveMap once the slide and its waits finish.
	/// </summary>
	string sendMessageFunction;		//SendMessage用のFunction
	
	//固定
	float tower_base_pos_x = -148f;
	/// <summary>
	/// Vertical units per floor; every floor position in the ScrollInit coroutines is a multiple of
	/// this.
	/// </summary>
	float floor_height = 86f;
	/// <summary>
	/// Shifts height between the dummy panels: DummyA gets absY/2 + 110 and DummyB absY/2 - 110.
	/// </summary>
	float start_pos_y = -110f;
	
	float object_base_pos_x = -195f;
	
	float checkpoint_base_pos_x = -190f;

	/// <summary>
	/// Resets the map and rebuilds every dynamic panel; scroll_start_pos_y is only set one frame
	/// later by the coroutine started at the end.
	/// </summary>
	public void OnStart() {
		isFloorMove = false;
		achieveWindow.SetActive(false);
		goRoop.SetActive(false);
		goTop.SetActive(false);
		goBottom.SetActive(false);
		goDummyA.SetActive(false);
		goDummyB.SetActive(false);
		
		udp.enabled = true;
		udp.verticalScrollBar.alpha = 1;
		goFloorMap.transform.localPosition = Vector3.zero;
		
		//FloordFriend処理
		goFriendPanelDic = new Dictionary<int, GameObject>();
		floorMapFriendDic = new Dictionary<int, FloorMapFriend>();
		goCheckPointDic = new Dictionary<int, GameObject>();
		floorMapFriendDic.Clear();
		if(Menu_Endless.floorMapFriendList.Count > 0) {
			foreach(Menu_Endless.FloorMapFriend mapFriend in Menu_Endless.floorMapFriendList) {
				// A floor's first friend becomes its entry; later friends on the same floor only
				// raise otherNum.
				if(!floorMapFriendDic.ContainsKey(mapFriend.floor)) {
					FloorMapFriend floorMapFriend = new FloorMapFriend();
					floorMapFriend.floorMapFriend = mapFriend;
					floorMapFriend.otherNum = 0;
					floorMapFriendDic.Add(mapFriend.floor, floorMapFriend);
				} else {
					floorMapFriendDic[mapFriend.floor].otherNum++;
				}
			}
		}
		//プレイヤー処理
		playerfloor = (Menu_Endless.statusData.n_block * 10) + Menu_Endless.statusData.n_floor + 1;
		ulPlayerName.text = MenuCommon.UserCore.UserName;
		usPlayerCharacter.atlas = AssetLoader.GetCharaAtlas();
		usPlayerCharacter.spriteName = "Menu_Job_" + (GameResData.player[MenuCommon.UserUnit_Endless.getParty(0).LeaderIndex].jobId).ToString("D3") + "_0";
		//他○名
		if(floorMapFriendDic.ContainsKey(playerfloor)) {
			goOtherNum.SetActive(true);
			// otherNum + 1 restores the full friend count for the floor, so two friends there show
			// 他2名.
			ulOtherNum.text = "他" + (floorMapFriendDic[playerfloor].otherNum + 1) + "名";
		} else {
			goOtherNum.SetActive(false);
		}
		//お守り所持アイコン
		goAmuletIcon.SetActive(false);
		// The icon shows when any use item has id 0 and an opt other than -1; the loop stops at
		// the first match.
		foreach(Menu_Endless.UseItem item in Menu_Endless.useitemList) {
			if(item.id == 0 && item.opt != -1) {
				goAmuletIcon.SetActive(true);
				break;
			}
		}
		
		//動的生成オブジェクト削除処理
		int children = goMapObjectParent.transform.childCount;
		if(children > 0) {
			for(int i = children - 1; i >= 0; i--) {
				Destroy(goMapObjectParent.transform.GetChild(i).gameObject);
			}
		}
		// Destroy only takes effect later in the frame, so detaching empties the parent at once
		// before the new clones are added.
		goMapObjectParent.transform.DetachChildren();
		//フレンド情報表示処理
		goFriendPanelDic.Clear();
		if(floorMapFriendDic.Count > 0) {
			// The template is active while cloned, so each copy starts active; the copies are
			// hidden again until a ScrollInit coroutine places them.
			goOriginalFriendPanel.SetActive(true);
			foreach(FloorMapFriend frnd in floorMapFriendDic.Values) {
				// Floors that are multiples of 10 get no friend panel; their checkpoint carries
				// the friend count instead.
				if(frnd.floorMapFriend.floor % 10 != 0) {
					GameObject go = Instantiate(goOriginalFriendPanel) as GameObject;
					go.transform.parent = goMapObjectParent.transform;
					go.transform.localScale = new Vector3(0.8f, 0.8f, 1);
					go.name = "FriendPanel" + frnd.floorMapFriend.floor;
					go.GetComponent<Menu_EndlessFloorMapFriendPanel>().setData(frnd);
					goFriendPanelDic.Add(frnd.floorMapFriend.floor, go);
					go.SetActive(false);
				}
			}
		}
		goOriginalFriendPanel.SetActive(false);
		//帰還ポイント表示処理（一度きり）
		goCheckPointDic.Clear();
		goOriginalCheckPoint.SetActive(true);
		// Checkpoints fall every 10 floors within 100 floors of the player, starting no lower than
		// floor 10.
		int floorcheck_start = playerfloor - 100;	//祠までの猶予
		int floorcheck_end = playerfloor + 100;
		int floorStart;
		int floorEnd;
		string functionName = "ScrollInit_0";
		{
			if(floorcheck_start < (1 * 10)) {
				floorcheck_start = 1 * 10;
			}
			// Side 0 also caps the range at floor 100, so player floor 35 gives 10 to 135, capped
			// to 10 through 100. Other sides keep the uncapped end and pick ScrollInit_1 up to
			// floor 100 or ScrollInit_2 above it.
			if(Menu_Endless.statusData.n_side == 0) {
				if(floorcheck_end > (10 * 10)) {
					floorcheck_end = 10 * 10;
				}
				functionName = "ScrollInit_0";
			} else if(Menu_Endless.statusData.n_side != 0 && playerfloor <= (10 * 10)) {
				functionName = "ScrollInit_1";
			} else if(Menu_Endless.statusData.n_side != 0 && playerfloor > (10 * 10)) {
				functionName = "ScrollInit_2";
			}
			// Integer division rounds both ends down to a multiple of 10 and the loop includes
			// floorEnd, so 10 to 135 yields checkpoints 10, 20, … 130.
			floorStart = floorcheck_start / 10;
			floorEnd = floorcheck_end / 10;
			for(int i = floorStart; i < floorEnd+1; i++) {
				int floorNum = i * 10;
				if(floorNum != playerfloor) {	//プレイヤー位置以外
					int otherNum = 0;
					if(floorMapFriendDic.ContainsKey(floorNum)) {
						// Same +1 as the player's label: the full number of friends on that floor,
						// or 0 if none.
						otherNum = floorMapFriendDic[floorNum].otherNum + 1;
					}
					GameObject go = Instantiate(goOriginalCheckPoint) as GameObject;
					go.transform.parent = goMapObjectParent.transform;
					go.transform.localScale = new Vector3(1f, 1f, 1f);
					go.name = "CheckPoint" + floorNum;
					bool archived = false;
					if(Menu_Endless.floorMapAchievedDic.ContainsKey(floorNum)) {
						archived = true;
					}
					go.GetComponent<Menu_EndlessFloorMapCheckPoint>().setData(floorNum, archived, otherNum);
					goCheckPointDic.Add(floorNum, go);
					go.SetActive(false);
				}
			}
		}
		goOriginalCheckPoint.SetActive(false);
		// All placement happens in the chosen coroutine, so positions and scroll_start_pos_y are
		// only valid from the next frame on.
		StartCoroutine(functionName);
	}
	/// <summary>
	/// Lays out the side-0 tower: a background 94 floors tall between goBottom and goTop, with
	/// dummy panels beyond both caps.
	/// </summary>
	IEnumerator ScrollInit_0() {
		int cnt = 0;
		// 1フレーム待つ
		for (cnt = 0; cnt < 1; cnt++) {
			// The single yield makes everything below, including the absY measurement, run on a
			// later frame than OnStart.
			yield return cnt;
		}

		goRoop.SetActive(true);
		goTop.SetActive(true);
		goBottom.SetActive(true);
		goDummyA.SetActive(true);
		goDummyB.SetActive(true);

		absY = System.Math.Abs(topLeft.localPosition.y - bottomRight.localPosition.y);
		Utility.Log("Menu_EndlessScrollFloorMap absY = " + absY);					//パネル全体の高さ
		// 94 * 86 = 8084 units centred at y 0, so the bottom cap sits at -4042 - 43 = -4085 and
		// the top cap at 4042 + 256 = 4298.
		float roop_height = floor_height * 94;
		
		//１フロア＝８６表示
		goRoop.transform.localScale = new Vector3(350, roop_height, 1);
		goRoop.transform.localPosition = new Vector3(tower_base_pos_x, 0, 0);
		goBottom.transform.localPosition = new Vector3(tower_base_pos_x, -roop_height/2 - floor_height/2, 0);		//バグの阻止とスペースをとる
		goTop.transform.localPosition = new Vector3(tower_base_pos_x, roop_height/2 + 256f, 0);
		goDummyA.transform.localPosition = new Vector3(goTop.transform.localPosition.x, goTop.transform.localPosition.y + 256f, 0);
		goDummyA.transform.localScale = new Vector3(350, absY/2 - start_pos_y, 1);
		goDummyB.transform.localPosition = new Vector3(goBottom.transform.localPosition.x, goBottom.transform.localPosition.y - floor_height/2, 0);
		goDummyB.transform.localScale = new Vector3(350, absY/2 + start_pos_y, 1);
		//プレイヤー位置
		goPlayer.transform.localPosition = new Vector3(object_base_pos_x, ((goBottom.transform.localPosition.y + floor_height * (playerfloor - 1))), -15f);
		//フレンド位置調整
		if(floorMapFriendDic.Count > 0) {
			foreach(int floorNum in goFriendPanelDic.Keys) {
				goFriendPanelDic[floorNum].SetActive(true);
				goFriendPanelDic[floorNum].transform.localPosition = new Vector3(object_base_pos_x, ((goBottom.transform.localPosition.y + floor_height * (floorNum - 1))), -10f);
			}
			if(goFriendPanelDic.ContainsKey(playerfloor)) {	//プレイヤー前面表示処理
				goFriendPanelDic[playerfloor].SetActive(false);
			}
		}
		//チェックポイント位置設定
		if(goCheckPointDic.Count > 0) {
			foreach(int floorNum in goCheckPointDic.Keys) {
				goCheckPointDic[floorNum].SetActive(true);
				goCheckPointDic[floorNum].transform.localPosition = new Vector3(checkpoint_base_pos_x, ((goBottom.transform.localPosition.y + floor_height * (floorNum - 1))), -5f);
			}
		}
		//スクロール処理
		//チェックポイント表示位置処理
		upScroll.transform.localPosition = Vector3.zero;
		// Clip window is 648 wide and 40 taller than the measured area.
		upScroll.clipRange = new Vector4(0f, 0f, 648f, absY+40f);
		udp.UpdateScrollbars(true);
		//移動初期位置調整
		float zero_position = 0;
		zero_position += goRoop.transform.localScale.y/2;
		zero_position += goBottom.transform.localScale.y;
		zero_position += goDummyB.transform.localScale.y;
		float player_pos = floor_height * (playerfloor - 1) + goDummyB.transform.localScale.y + (floor_height/2);
		// DummyB's height and the floor term both cancel against the player's position, so the
		// player ends at startPoint's y plus goBottom's y-scale minus 86, whatever the floor.
		scroll_start_pos_y = zero_position - player_pos + startPoint.localPosition.y;
		udp.MoveRelative(new Vector3(0f, scroll_start_pos_y, 0f));
	}
	/// <summary>
	/// Lays out a side other than 0 with the player at floor 100 or below: no top cap, and a
	/// background reaching about 100 floors past the player.
	/// </summary>
	IEnumerator ScrollInit_1() {
		int cnt = 0;
		// 1フレーム待つ
		for (cnt = 0; cnt < 1; cnt++) {
			yield return cnt;
		}
		goRoop.SetActive(true);
		goTop.SetActive(false);
		goBottom.SetActive(true);
		goDummyA.SetActive(false);
		goDummyB.SetActive(true);
		
		absY = System.Math.Abs(topLeft.localPosition.y - bottomRight.localPosition.y);
		Utility.Log("Menu_EndlessScrollFloorMap absY = " + absY);					//パネル全体の高さ
		// Player floor 35 gives (35 - 1 + 100) - 1 = 133 floors, 11438 units, with the bottom cap
		// at -5719 - 43 = -5762.
		float roop_height = floor_height * ((playerfloor-1+100)-1);
		
		//１フロア＝８６表示
		goRoop.transform.localScale = new Vector3(350, roop_height, 1);
		goRoop.transform.localPosition = new Vector3(tower_base_pos_x, 0, 0);
		goBottom.transform.localPosition = new Vector3(tower_base_pos_x, -roop_height/2 - floor_height/2, 0);		//バグの阻止とスペースをとる
		goDummyB.transform.localPosition = new Vector3(goBottom.transform.localPosition.x, goBottom.transform.localPosition.y - floor_height/2, 0);
		goDummyB.transform.localScale = new Vector3(350, absY/2 + start_pos_y, 1);
		//プレイヤー位置
		goPlayer.transform.localPosition = new Vector3(object_base_pos_x, ((goBottom.transform.localPosition.y + floor_height * (playerfloor - 1))), -15f);
		//フレンド位置調整
		//１００本程度まで想定
		if(floorMapFriendDic.Count > 0) {
			foreach(int floorNum in goFriendPanelDic.Keys) {
				//ループをしないときのフレンド表示
				float pos_y = goBottom.transform.localPosition.y + floor_height * (floorNum - 1);
				// Keeps markers from 86 below the background up to its top, which the formula maps
				// to floors 1 through playerfloor + 99; at floor 35, a floor-134 friend at y 5676
				// stays, a floor-135 one at 5762 is skipped and stays hidden.
				if(((roop_height / 2) < pos_y)||(-((roop_height / 2)+floor_height) > pos_y)) {
					continue;
				}
				goFriendPanelDic[floorNum].SetActive(true);
				goFriendPanelDic[floorNum].transform.localPosition = new Vector3(object_base_pos_x, pos_y, -10f);
			}
			if(goFriendPanelDic.ContainsKey(playerfloor)) {	//プレイヤー前面表示処理
				goFriendPanelDic[playerfloor].SetActive(false);
			}
		}
		//チェックポイント位置設定
		if(goCheckPointDic.Count > 0) {
			foreach(int floorNum in goCheckPointDic.Keys) {
				//ループをしないときのチェックポイント表示
				float pos_y = goBottom.transform.localPosition.y + floor_height * (floorNum - 1);
				if(((roop_height / 2) < pos_y)||(-((roop_height / 2)+floor_height) > pos_y)) {
					continue;
				}
				goCheckPointDic[floorNum].SetActive(true);
				goCheckPointDic[floorNum].transform.localPosition = new Vector3(checkpoint_base_pos_x, pos_y, -5f);
			}
		}
		//スクロール処理
		//チェックポイント表示位置処理
		upScroll.transform.localPosition = Vector3.zero;
		upScroll.clipRange = new Vector4(0f, 0f, 648f, absY+40f);
		udp.UpdateScrollbars(true);
		//移動初期位置調整
		float zero_position = 0;
		zero_position += goRoop.transform.localScale.y/2;
		zero_position += goBottom.transform.localScale.y;
		zero_position += goDummyB.transform.localScale.y;
		// Same start-offset derivation as ScrollInit_0, so the player again ends at startPoint's y
		// plus goBottom's y-scale minus 86.
		float player_pos = floor_height * (playerfloor - 1) + goDummyB.transform.localScale.y + (floor_height/2);
		scroll_start_pos_y = zero_position - player_pos + startPoint.localPosition.y;
		udp.MoveRelative(new Vector3(0f, scroll_start_pos_y, 0f));
	}
	/// <summary>
	/// Lays out a side other than 0 above floor 100: a 200-floor background centred on the player
	/// rather than on floor 1, with no caps or dummies.
	/// </summary>
	IEnumerator ScrollInit_2() {
		Utility.Log("ScrollInit_2");
		int cnt = 0;
		// 1フレーム待つ
		for (cnt = 0; cnt < 1; cnt++) {
			yield return cnt;
		}
		
		goRoop.SetActive(true);
		goTop.SetActive(false);
		goBottom.SetActive(false);
		goDummyA.SetActive(false);
		goDummyB.SetActive(false);
		
		absY = System.Math.Abs(topLeft.localPosition.y - bottomRight.localPosition.y);
		Utility.Log("Menu_EndlessScrollFloorMap absY = " + absY);					//パネル全体の高さ
		// 200 * 86 = 17200 units, 8600 either side of y 0; the player is placed 43 above centre.
		float roop_height = floor_height * 200;
		
		//１フロア＝８６表示
		goRoop.transform.localScale = new Vector3(350, roop_height, 1);
		goRoop.transform.localPosition = new Vector3(tower_base_pos_x, 0, 0);
		//プレイヤー位置
		goPlayer.transform.localPosition = new Vector3(object_base_pos_x, ((goRoop.transform.localPosition.y) + (floor_height)/2), -15f);
		//フレンド位置調整
		//１００本程度まで想定
		if(floorMapFriendDic.Count > 0) {
			foreach(int floorNum in goFriendPanelDic.Keys) {
				int ofs = floorNum - playerfloor;
				// Position is relative to the player, 86 per floor of difference plus 43; offsets
				// -100 to +99 stay inside ±8600, so at floor 150 floors 50 to 249 show, while
				// offset 100 (y 8643) is skipped.
				float pos_y = goRoop.transform.localPosition.y + floor_height * ofs + floor_height / 2;
				if(Math.Abs(pos_y) >= (roop_height/2)) {
					continue;
				}
				goFriendPanelDic[floorNum].SetActive(true);
				goFriendPanelDic[floorNum].transform.localPosition = new Vector3(object_base_pos_x, pos_y, -10f);
			}
			if(goFriendPanelDic.ContainsKey(playerfloor)) {	//プレイヤー前面表示処理
				goFriendPanelDic[playerfloor].SetActive(false);
			}
		}
		//チェックポイント位置設定
		if(goCheckPointDic.Count > 0) {
			foreach(int floorNum in goCheckPointDic.Keys) {
				int ofs = floorNum - playerfloor;
				float pos_y = goRoop.transform.localPosition.y + floor_height * ofs + floor_height / 2;
				if(Math.Abs(pos_y) >= (roop_height/2)) {
					continue;
				}
				goCheckPointDic[floorNum].SetActive(true);
				goCheckPointDic[floorNum].transform.localPosition = new Vector3(checkpoint_base_pos_x, pos_y, -5f);
			}
		}
		//スクロール処理
		//チェックポイント表示位置処理
		upScroll.transform.localPosition = Vector3.zero;
		upScroll.clipRange = new Vector4(0f, 0f, 648f, absY+40f);
		udp.UpdateScrollbars(true);
		//移動初期位置調整
		scroll_start_pos_y = goRoop.transform.localPosition.y + startPoint.localPosition.y + (floor_height)/2;
		udp.MoveRelative(new Vector3(0f, scroll_start_pos_y, 0f));
	}
	//---------------------------------------------
	//フロアマップのスクロールと背景表示移動処理
	//---------------------------------------------
	public void startMoveFloorMap(GameObject go, string function) {
		// Shows every friend panel, including the one hidden on the player's floor, and turns
		// dragging off until OnStart or closeMapAchivement turns it back on.
		isFloorMove = true;
		foreach(GameObject fri_go in goFriendPanelDic.Values) {
			fri_go.SetActive(true);
		}
		goOtherNum.SetActive(false);
		achieveWindow.SetActive(false);
		sendMessageObj = go;
		sendMessageFunction = function;
		udp.enabled = false;
		udp.verticalScrollBar.alpha = 0;
		// One tenth of the gap between the current scroll and the start offset, so the return
		// takes about ten frames; from 200 to 500 the step is 30.
		scrollSpdY = (scroll_start_pos_y - upScroll.transform.localPosition.y) / 10;
		scrollOfsY = upScroll.transform.localPosition.y;
		startVec = goFloorMap.transform.localPosition;
		movOfsY = 0;
		StartCoroutine("moveMap");
	}
	/// <summary>
	/// Runs three timed phases, one frame per yield: scroll back to the start offset, slide the map
	/// down one floor, then notify the caller.
	/// </summary>
	IEnumerator moveMap() {
		Utility.Log("Scroll reset");
		// The sign picks the loop; a step of 0 fails the first check and goes straight to the
		// correction.
		if(scrollSpdY >= 0) {
			while(scrollOfsY < scroll_start_pos_y) {
				scrollOfsY += scrollSpdY;
				// A step that would reach or pass the target is not applied: 200 to 500 by 30
				// moves nine times to 470 and leaves the last 30 to the correction below.
				if(scrollOfsY < scroll_start_pos_y) {
					udp.MoveRelative(new Vector3(0f, scrollSpdY, 0f));
				}
				Utility.Log("Scroll scrollOfsY=" + scrollOfsY);
				yield return 0;
			}
		} else {
			while(scrollOfsY > scroll_start_pos_y) {
				scrollOfsY += scrollSpdY;
				if(scrollOfsY > scroll_start_pos_y) {
					udp.MoveRelative(new Vector3(0f, scrollSpdY, 0f));
				}
				Utility.Log("Scroll scrollOfsY=" + scrollOfsY);
				yield return 0;
			}
		}
		// The remaining gap is read from upScroll itself, so float drift in scrollOfsY cannot
		// leave the panel off target.
		scrollSpdY = scroll_start_pos_y - upScroll.transform.localPosition.y;
		if(scrollSpdY != 0) {
			udp.MoveRelative(new Vector3(0f, scrollSpdY, 0f));
		}
		
		int cnt = 0;
		while(cnt < 10) {
			cnt++;
			Utility.Log ("Map Move Wait Cnt=" + cnt);	//移動回数
			yield return 0;
		}
		Utility.Log ("Map Move start");
		// 8 units per frame reaches 88 after 11 frames; the assignment below then snaps the map
		// exactly 86, one floor, below startVec.
		while(movOfsY < floor_height) {
			movOfsY += 8;	//移動する際のスピード
			Vector3 v3 = new Vector3(startVec.x, startVec.y-movOfsY, startVec.z);
			goFloorMap.transform.localPosition = v3;
			Utility.Log ("Map Move movOfsY = " + movOfsY);
			yield return 0;
		}
		goFloorMap.transform.localPosition = new Vector3(startVec.x, startVec.y-floor_height, startVec.z);
		Utility.Log ("Map Move End");
		cnt = 0;
		while(cnt < 20) {
			cnt++;
			Utility.Log ("Map Move Wait Cnt=" + cnt);	//移動回数
			yield return 0;
		}
		
		// By default Unity's SendMessage logs an error if no component on sendMessageObj has this
		// method.
		sendMessageObj.SendMessage(sendMessageFunction);
	}
	//---------------------------------------------
	//フロアマップ移動処理終了
	//---------------------------------------------

	//---------------------------------------------
	//チェックポイントのクリック
	//---------------------------------------------
	private void ClickCheckPoint(object floor) {
		// Ignored while the climb animation runs and for floors not in floorMapAchievedDic; floor
		// arrives boxed and must be an int or the cast throws.
		if(isFloorMove) {
			return;
		}
		int floornum = (int)floor;
		if(!Menu_Endless.floorMapAchievedDic.ContainsKey(floornum)) {
			return;
		}
		achieveWindow.SetActive(true);
		achieveWindow.GetComponent<Menu_EndlessFloorMapAchivement>().OnStart(floornum);
		// These make the window call closeMapAchivement on this object, which re-enables the
		// dragging switched off below.
		achieveWindow.GetComponent<Menu_EndlessFloorMapAchivement>().messageObject = this.gameObject;
		achieveWindow.GetComponent<Menu_EndlessFloorMapAchivement>().messageName = "closeMapAchivement";
		udp.enabled = false;	//フロアマップのスクロール禁止
		udp.verticalScrollBar.alpha = 0;
	}
	private void closeMapAchivement() {	//設定した実績ポップアップからの終了通知で、ゲームの設定画面を戻す
		udp.enabled = true;					//フロアマップのスクロール解除
		udp.verticalScrollBar.alpha = 1;
	}
}
