/*
 * Sets up a scrolling chip field and its mini-map for testing. When the save file exists, Start
 * loads saved user data and asks WebApiTest to create, with CallBack1 as its completion; CallBack1
 * wires the ChocoboMap singleton to the marker transforms. PosSet downloads the theme asset
 * bundle, reads the chip atlas and the chip and animation JSON, builds shared animation
 * controllers and sizes the map camera. InitMap then lays an odd-sized grid of chip objects around
 * a point. CreateChip and DestroyChip grow and trim that grid around goChocobo, and the move
 * handlers drive ChocoboMap.MoveTest each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JsonFx.Json;

// 以下テストで使われるフォーマット
using MapFormat;

public class ChocoboMapTest : MonoBehaviour {

	// チップのサイズ
	private const int chipSize_X = 72;
	private const int chipSize_Y = 72;
	// ブロック内のチップ枚数
	private const int chipInBlock_X = 7;
	private const int chipInBlock_Y = 7;
	// ブロックのサイズ
	private const int blockSize_X = chipSize_X * chipInBlock_X;
	private const int blockSize_Y = chipSize_Y * chipInBlock_Y;

	// 全画面でのサイズにするためのフレームワークサイズ
	public UIRoot uiRoot;

	// フィールドの描画をするパネル
	public GameObject goScroll;
	// フィールドの描画の乱れをなくすためのプレーン
	public GameObject goGrid;
	// プレハブのインスタンスかするためのオリジナル
	public GameObject goOrg;
	// ショコボを描画するマネージャ
	public GameObject goChocobo;

	// ミニマップのマーカー位置
	public GameObject goMarker;
	public GameObject goMarkerB;

	// 右下の固定位置
	public GameObject goAncBR;
	// 左上の固定位置
	public GameObject goAncTL;
	// ミニマップに表示されている右下の位置
	public GameObject goAncBRMap;
	// ミニマップに表示されている左上の位置
	public GameObject goAncTLMap;
	// ミニマップ表示する範囲用
	public GameObject goArrowBRMap;
	public GameObject goArrowTLMap;
	// ミニマップ用のカメラ
	public Camera mapCamera;
	
	/// <summary>
	/// The sign of x and y picks which edge CreateChip fills: positive x the right column, negative
	/// x the left, positive y the top row, negative y the bottom.
	/// </summary>
	public Vector3 ScrollSpd;

	// ロードして生成したアニメーションチップのデータリスト
	private Dictionary<string, ChipAnim> dicChipAnim = null;
	// シーンで生成したアニメーションチップのコントローラリスト
	private Dictionary<string, ChipAnimControll> dicChipAnimCtrl = new Dictionary<string, ChipAnimControll>();
	
	// シーンで生成したチップのゲームオブジェクトリスト
	private List<GameObject> lisGoChip = new List<GameObject>();

	// ロードしたチップの情報
	private ChipThemeData ctd = null;
	// チップが含まれたアトラス
	private UIAtlas themeAtlas = null;
	
	private bool is_choco_move;
	
	// フィールド表示に必要なチップ数
	private int w_num;
	private int h_num;

	// 描画範囲
	private float draw_w;
	private float draw_h;
	// 描画をするチップの、オブジェクトの追加・削除を実施する境界
	private float chip_lim_x;
	private float chip_lim_y;
	
	/// <summary>
	/// CreateChip adds chips only while this is exactly 0.
	/// </summary>
	private float spd;
	private float distance;

	private AssetBundle ab;

	// ミニマップ用
	private ChocoboMap choMap;
	
	void Start () {
		// CallBack1, and with it choMap, is reached only through this branch.
		if(File.Exists(UserData.SaveDataFileName)){
			MenuCommon.InitUserData( false);
			MenuCommon.UserSave = SaveLoadUtility.LoadBinary<UserData.Save>( UserData.SaveDataFileName,UserData.SaveDataCryptoKey);
			GetComponent<WebApiTest>().startCreate(null,null,this.CallBack1);
		}

		is_choco_move = false;
	}
	
	private void CallBack1(){
		choMap = ChocoboMap.GetInstance();
		choMap.SetMapRect(goMarker.transform,goMarkerB.transform);
		choMap.DebugMapInit(null);
	}

	IEnumerator PosSet() {
	
		uiRoot.manualHeight = 960;

		//-------------------------------
		// Load Chip Data
		//-------------------------------

		// Atlas Load
		string url = DefineURL.AssetBundleURL +"chocobodungeon/CDThemePackTheme000.unity3d";
		Utility.Log( "AssetBundleURL : " + url);
		// Unity keeps the bundle in its cache under version 4 and downloads it only when that
		// version is not cached.
		WWW www = WWW.LoadFromCacheOrDownload(url, 4);
		yield return www;
		if (www.error == null) {
			ab = www.assetBundle;
		}
		else {
			Utility.Log(www.error);
			Utility.Log("AssetBundle Load Error");
			// Leaves the coroutine with no atlas, chip data or grid built.
			yield break;
		}
		GameObject atlas = ab.LoadAsset<GameObject>("ChoMC_Basic");
		themeAtlas = atlas.GetComponent<UIAtlas>();
		
		// Json Load
		TextAsset chipJson = ab.LoadAsset<TextAsset>("ChoMC_Data");
		ChipSaveData chipSave = JsonReader.Deserialize<ChipSaveData>( chipJson.text);
		ctd = chipSave.chip;

		TextAsset animJson = ab.LoadAsset<TextAsset>("ChoMC_Anim");
		dicChipAnim = JsonReader.Deserialize<Dictionary<string, ChipAnim>>( animJson.text);
		// Chipの描画を行うため、GPUに転送(処理しない場合、描画の乱れが発生する)
		GameObject resObj = ab.LoadAsset<GameObject>("ChoObj_Basic_004_00");
		GameObject ssobj = GameObject.Instantiate(resObj) as GameObject;
		ssobj.transform.parent = goGrid.transform;
		ssobj.transform.localPosition = new Vector3(0f,0f,0f);
		ssobj.transform.localScale = new Vector3(1f,1f,1f);

		// Anim Chip create
		AnimLoad();
		
		// Yields exactly once, so the camera setup below runs on a later frame.
		int cnt = 0;
		while( cnt < 1){
			cnt++;
			yield return cnt;
		}
		
		//--------------------------------
		// チップ描画の関係
		//--------------------------------
		
		// 右下と左上のチップオブジェクトの位置
		Utility.Log("BottomRight Pos:"+goAncBR.transform.localPosition);
		Utility.Log("Top Left Pos:" +goAncTL.transform.localPosition);
		// 画面の高さ
		float height = goAncTL.transform.localPosition.y - goAncBR.transform.localPosition.y;
		Utility.Log("Screen height:"+height);
		// 描画範囲の片方の割合			(画面の高さ　-　描画する高さ)　/   画面の高さ
		float markPer = (height - ((goAncTL.transform.localPosition.y - goMarker.transform.localPosition.y) )) / height ;
		// 描画座標を決める
		mapCamera.rect = new Rect (0,0,1,markPer);
		// 拡大率
		mapCamera.orthographicSize = markPer;
		Utility.Log("markPer:"+markPer);

		cnt = 0;
		while( cnt < 1){
			cnt++;
			yield return cnt;
		}

		InitMap(0,0);

		is_choco_move = false;
	}
	
	void Update () {
		Move();
	}

	/// <summary>
	/// Builds controllers only when at least one loaded chip is animated; when several animations
	/// share a tag, the first one enumerated owns the controller.
	/// </summary>
	private void AnimLoad(){
		bool flag = false;
		foreach( ChipData chip in ctd.dicMapChip.Values){
			if( chip.attr.is_anim){
				flag = true;
				break;
			}
		}
		if( !flag){ return; }
		foreach( ChipAnim tmp in dicChipAnim.Values){
			if( !dicChipAnimCtrl.ContainsKey(tmp.tag)){
				ChipAnimControll anim_ctrl = new ChipAnimControll();
				anim_ctrl.tag = tmp.tag;
				anim_ctrl.animIndex = 0;
				anim_ctrl.frameNext = 0;
				anim_ctrl.timeSinceLastFrameUpdate = 0;
				anim_ctrl.lastTimeCheck = 0;
				anim_ctrl.tmpChipAnim = tmp;
				dicChipAnimCtrl.Add(tmp.tag,anim_ctrl);
			}
		}
	}
	
	/// <summary>
	/// Advances each controller by wall-clock time from Time.realtimeSinceStartup, independent of
	/// time scale. Frame durations are counts at 60 per second, so a sprite entry with frame 6
	/// lasts 6 * 1000 / 60 = 100 ms. On the first pass frameNext is 0, so the index moves to 1 at
	/// once.
	/// </summary>
	private void AnimUpdate(){
		if(dicChipAnimCtrl == null){ return; }
		foreach( ChipAnimControll chipctrl in dicChipAnimCtrl.Values){
			chipctrl.timeSinceLastFrameUpdate = Mathf.Max(0,chipctrl.timeSinceLastFrameUpdate);
			long millisecondsSinceLastFrameUpdate = (long)(chipctrl.timeSinceLastFrameUpdate*1000);

			if ( millisecondsSinceLastFrameUpdate >= chipctrl.frameNext ){
				chipctrl.timeSinceLastFrameUpdate = 0f;
				chipctrl.animIndex++;
				if ( chipctrl.animIndex >= chipctrl.tmpChipAnim.sprList.Count )
					chipctrl.animIndex = 0;
				chipctrl.frameNext = chipctrl.tmpChipAnim.sprList[chipctrl.animIndex].frame * 1000 / 60;
			}
			// Clamped at 0 so elapsed time never goes negative; with lastTimeCheck still 0, the
			// first pass adds all time since startup.
			chipctrl.timeSinceLastFrameUpdate += Mathf.Max(0f, Time.realtimeSinceStartup - chipctrl.lastTimeCheck );
			chipctrl.lastTimeCheck = Time.realtimeSinceStartup;
		}
	}
	

	/// <summary>
	/// Looks the id up as a string key in ctd.dicMapChip and returns null when it is absent;
	/// otherwise the chip's is_anim flag picks the animated or plain builder.
	/// </summary>
	private GameObject chipInstance( int mcid){
		if( ctd.dicMapChip.ContainsKey(mcid.ToString())){
			if( ctd.dicMapChip[mcid.ToString()].attr.is_anim){
				return chipAnimInstance(ctd.dicMapChip[mcid.ToString()].name);
			}else{
				return chipNoAnimInstance(ctd.dicMapChip[mcid.ToString()].name);
			}
		}
		return null;
	}
	
	/// <summary>
	/// Clones goOrg under goGrid and shows the named sprite from the theme atlas.
	/// </summary>
	private GameObject chipNoAnimInstance(string name){
		GameObject go = Instantiate(goOrg) as GameObject;
		go.transform.parent = goGrid.transform;
		
		UISprite uisp = go.GetComponent<UISprite>();
		uisp.atlas = themeAtlas;
		uisp.spriteName = name;
		
		return go;
	}
	
	/// <summary>
	/// name must be a key of dicChipAnim and its tag a key of dicChipAnimCtrl, or the lookup throws
	/// KeyNotFoundException.
	/// </summary>
	private GameObject chipAnimInstance(string name){
		GameObject go = Instantiate(goOrg) as GameObject;
		go.transform.parent = goGrid.transform;
		
		ChocoboChipAnim cca = go.AddComponent<ChocoboChipAnim>();
		cca.chipAnim = dicChipAnim[name];
		cca.chipAnimCtrl = dicChipAnimCtrl[dicChipAnim[name].tag];
		cca.Set(themeAtlas);
		
		return go;
	}
	
	
	// 指定したポジションをチップの座標に変換する
	private int[] PosToChip(int x,int y){
		
		// フィールド座標からチップの座標に変換
		int pos_x;
		int pos_y;
		if(x >= 0){
			pos_x = x / chipSize_X;
		}else{
			pos_x = (x / chipSize_X) - 1;
		}
		if(y >= 0){
			pos_y = y / chipSize_Y;
		}else{
			pos_y = (y / chipSize_Y) - 1;
		}
		
		return new int[] {pos_x,pos_y};
	}
	
	private void InitMap(int x,int y){
		// 渡されたフィールド座標
		int pos_x;
		int pos_y;
		int[] arrychip = PosToChip(x,y);
		pos_x = arrychip[0];
		pos_y = arrychip[1];
		
		// 描画範囲の幅
		draw_w = goAncBRMap.transform.localPosition.x - goAncTLMap.transform.localPosition.x + 144;
		// Example: draw_w 720 gives 10, made odd to 11; 11 * 72 = 792 exceeds 720 by less than
		// 144, so the count becomes 13 columns.
		w_num = (int)(draw_w / chipSize_X);
		if( w_num % 2 == 0){
			w_num += 1;
		}
		if( (w_num * chipSize_X) - draw_w < chipSize_X * 2){
			w_num += 2;
		}

		// 描画範囲の高さ
		draw_h = goAncTLMap.transform.localPosition.y - goAncBRMap.transform.localPosition.y + 144;
		h_num = (int)(draw_h / chipSize_Y);
		if( h_num % 2 == 0){
			h_num += 1;
		}
		if( (h_num * chipSize_X) - draw_h < chipSize_Y * 2){
			h_num += 2;
		}

		// ミニマップ範囲描画
		goArrowTLMap.transform.localPosition = new Vector3(-(draw_w/2),(draw_h/2),0);
		goArrowBRMap.transform.localPosition = new Vector3((draw_w/2),-(draw_h/2),0);

		if( w_num % 2 == 0){
			w_num += 1;
		}
		if( h_num % 2 == 0){
			h_num += 1;
		}

		// 生成削除判定用
		chip_lim_x = w_num * chipSize_X;
		chip_lim_y = h_num * chipSize_Y;
		
		// 奇数をかわないと大元の座標にチップがずれる
		int s_x = w_num / 2;
		int s_y = h_num / 2;

		// 生成開始位置
		int start_x = pos_x - s_x;
		int start_y = pos_y - s_y;
		
		// 右下の位置までチップを描画
		for(int i = 0; i < h_num;i++){
			
			int cnt_y = start_y + i;
			
			for(int j = 0;j < w_num;j++){
				
				int cnt_x = start_x+j;
				
				GameObject gotmp;
				gotmp = chipInstance( GetMCID_AtChip(cnt_x,cnt_y));
				// Chip x grows right and chip y grows down, so y is negated; chip (2, 2) sits at
				// (108, -108), with z 100.
				gotmp.transform.localPosition = new Vector3((cnt_x*chipSize_X) - (chipSize_X/2),(-cnt_y*chipSize_Y) + (chipSize_Y/2),100);
				gotmp.transform.localScale = new Vector3(chipSize_X,chipSize_Y,1);
				gotmp.name = "Chip"+cnt_x+"_"+cnt_y;
				lisGoChip.Add(gotmp);
			}
		}
	}
	
	/// <summary>
	/// Adds one column of h_num chips at the leading side, or one row of w_num chips for vertical
	/// scroll. The start cell comes from turning goChocobo's position plus half the grid size into
	/// chip coordinates with PosToChip. Several branches can run in one call when both ScrollSpd
	/// components are nonzero.
	/// </summary>
	private void CreateChip(){
		
		float pos_x;
		float pos_y;
		int chip_x;
		int chip_y;
		int[] arrychip;
		GameObject gotmp;		
		
		// 右に移動
		if( ScrollSpd.x > 0 && spd == 0f){

			pos_x = goChocobo.transform.localPosition.x + (chip_lim_x / 2);
			pos_y = -goChocobo.transform.localPosition.y - (chip_lim_y / 2) + chipSize_Y;
			arrychip = PosToChip((int)pos_x,(int)pos_y);
			chip_x = arrychip[0];
			chip_y = arrychip[1];
			
			for(int i = 0;i < h_num;i++){
				int cnt_y = chip_y + i;
				int cnt_x = chip_x;
				
				gotmp = chipInstance( GetMCID_AtChip(cnt_x,cnt_y));
				gotmp.transform.localPosition = new Vector3((cnt_x*chipSize_X) - (chipSize_X/2),(-cnt_y*chipSize_Y) + (chipSize_Y/2),100);
				gotmp.transform.localScale = new Vector3(chipSize_X,chipSize_Y,1);
				gotmp.name = "Chip"+cnt_x+"_"+cnt_y;
				lisGoChip.Add(gotmp);
			}
		}
		// 左に移動
		if( ScrollSpd.x < 0 && spd == 0f){
			
			pos_x = goChocobo.transform.localPosition.x - (chip_lim_x / 2) + chipSize_X;
			pos_y = -goChocobo.transform.localPosition.y - (chip_lim_y / 2) + chipSize_Y;
			arrychip = PosToChip((int)pos_x,(int)pos_y);
			chip_x = arrychip[0];
			chip_y = arrychip[1];
			
			for(int i = 0;i < h_num;i++){
				int cnt_y = chip_y + i;
				int cnt_x = chip_x;

				gotmp = chipInstance( GetMCID_AtChip(cnt_x,cnt_y));
				gotmp.transform.localPosition = new Vector3((cnt_x*chipSize_X) - (chipSize_X/2),(-cnt_y*chipSize_Y) + (chipSize_Y/2),100);
				gotmp.transform.localScale = new Vector3(chipSize_X,chipSize_Y,1);
				gotmp.name = "Chip"+cnt_x+"_"+cnt_y;
				lisGoChip.Add(gotmp);
			}
		}
		// 上に移動
		if( ScrollSpd.y > 0 && spd == 0f){
			
			pos_x = goChocobo.transform.localPosition.x - (chip_lim_x / 2) + chipSize_X;
			pos_y = goChocobo.transform.localPosition.y + (chip_lim_y / 2);
			arrychip = PosToChip((int)pos_x,(int)pos_y);
			chip_x = arrychip[0];
			// The row index comes from PosToChip on unnegated field y, so it is negated to match
			// chip space, where y grows down.
			chip_y = -arrychip[1];

			for(int i = 0;i < w_num;i++){
				int cnt_x = chip_x + i;

				gotmp = chipInstance( GetMCID_AtChip(cnt_x,chip_y));
				gotmp.transform.localPosition = new Vector3((cnt_x*chipSize_X) - (chipSize_X/2),(-chip_y*chipSize_Y) + (chipSize_Y/2),100);
				gotmp.transform.localScale = new Vector3(chipSize_X,chipSize_Y,1);
				gotmp.name = "Chip"+cnt_x+"_"+chip_y;
				lisGoChip.Add(gotmp);
			}
		}
		// 下に移動
		if( ScrollSpd.y < 0 && spd == 0f){
			
			pos_x = goChocobo.transform.localPosition.x - (chip_lim_x / 2) + chipSize_X;
			pos_y = goChocobo.transform.localPosition.y - (chip_lim_y / 2) + chipSize_Y;
			arrychip = PosToChip((int)pos_x,(int)pos_y);
			chip_x = arrychip[0];
			chip_y = -arrychip[1];

			for(int i = 0;i < w_num;i++){
				int cnt_x = chip_x + i;
				
				gotmp = chipInstance( GetMCID_AtChip(cnt_x,chip_y));
				gotmp.transform.localPosition = new Vector3((cnt_x*chipSize_X) - (chipSize_X/2),(-chip_y*chipSize_Y) + (chipSize_Y/2),100);
				gotmp.transform.localScale = new Vector3(chipSize_X,chipSize_Y,1);
				gotmp.name = "Chip"+cnt_x+"_"+chip_y;
				lisGoChip.Add(gotmp);
			}
		}
	}
	
	/// <summary>
	/// Keeps the grid rectangle around goChocobo, shrunk by one chip on every side, and destroys
	/// each chip whose 72-unit box does not overlap it. Example: chip_lim_x 936 at x 0 keeps chips
	/// touching -396 to 396.
	/// </summary>
	private void DestroyChip(){
		
		float pos_left = goChocobo.transform.localPosition.x - (chip_lim_x / 2) + chipSize_X;
		float pos_right = goChocobo.transform.localPosition.x + (chip_lim_x / 2) - chipSize_X;
		float pos_top = goChocobo.transform.localPosition.y + (chip_lim_y / 2) - chipSize_Y;
		float pos_bottom = goChocobo.transform.localPosition.y - (chip_lim_y / 2) + chipSize_Y;	
		
		List<GameObject> delList = new List<GameObject>();
		delList.Clear();
		
		foreach(GameObject delGo in lisGoChip){
			
			float del_left = delGo.transform.localPosition.x;
			float del_right = delGo.transform.localPosition.x + (float)chipSize_X;
			float del_top = delGo.transform.localPosition.y;
			float del_bottom = delGo.transform.localPosition.y - (float)chipSize_Y;
			
			// Runs once: overlapping chips break out, and the others are queued before the break.
			while(true){
				// 描画範囲から外れているものだけ削除
				if(pos_left <= del_right && pos_right >= del_left && pos_top >= del_bottom && pos_bottom <= del_top){
					break;
				}
				delList.Add(delGo);
				break;
			}
		}
		
		// Removed after the scan because changing lisGoChip inside its own foreach would throw.
		foreach(GameObject delGo in delList){
			lisGoChip.Remove(delGo);
			Destroy(delGo);
		}
		delList.Clear();
	}

	// チップのMCIDを取得
	private int GetMCID_AtPos(int x,int y){
		int block_x;
		int block_y;
		// ブロックを調べる
		if(x >= 0){
			block_x = x / blockSize_X;
		}else{
			x = ((-x) + blockSize_X);
			block_x = x / blockSize_X;
		}
		if(y >= 0){
			block_y = y / blockSize_Y;
		}else{
			y = ((-y) + blockSize_Y);
			block_y = y / blockSize_Y;
		}
		
		int mcid = 1;
		if( (block_x + block_y) % 2 == 0){
			mcid = 16;
		}
		
		return mcid;
	}
	
	// tipで指定したチップのMCIDを取得
	private int GetMCID_AtChip(int cx,int cy){
		
		int block_x;
		int block_y;
		
		//　座標に変換しブロックを調べる
		if(cx >= 0){
			block_x = (cx * chipSize_X) / blockSize_X;
		}else{
			cx = (-cx + chipInBlock_X - 1);
			block_x = (cx * chipSize_X) / blockSize_X;
		}

		if(cy >= 0){
			block_y = (cy * chipSize_Y) / blockSize_Y;
		}else{
			cy = (-cy + chipInBlock_Y - 1);
			block_y = (cy * chipSize_Y) / blockSize_Y;
		}
		
		int mcid = 1;
		if( (block_x + block_y) % 2 == 0){
			mcid = 16;
		}
		
		return mcid;
	}

	/********************************************************/
	//
	// テスト用移動
	//
	/********************************************************/
	
	private int movX,movY;
	private void Move(){
		if(!is_choco_move){ return; }
		choMap.MoveTest(movX,movY);
	}
	
	private void MoveR(){
		is_choco_move = true;
		movX = 1;
		movY = 0;
	}
	private void MoveL(){
		is_choco_move = true;
		movX = -1;
		movY = 0;
	}
	/// <summary>
	/// Up is a negative y step, and down a positive one.
	/// </summary>
	private void MoveU(){
		is_choco_move = true;
		movX = 0;
		movY = -1;
	}
	private void MoveD(){
		is_choco_move = true;
		movX = 0;
		movY = 1;
	}
	/// <summary>
	/// Stops the per-frame steps; movX and movY keep their last values.
	/// </summary>
	private void BtnRelease(){
		is_choco_move = false;
	}
}
