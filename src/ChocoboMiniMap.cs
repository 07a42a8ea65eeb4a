/*
 * Draws a one-pixel-per-cell texture of a dungeon floor that is revealed as the chocobo moves, and
 * keeps the revealed cells in pixOpen so they can be saved and restored. Load must run before
 * Init, which binds the atlas and creates the texture and the mask; SetChocoboPix, AllDraw and
 * LoadPix then update both. A full view and a scrolled partial view share the atlas. MapViewChange
 * toggles between them, and MapPosSet centers the partial one on the chocobo.
 */
using UnityEngine;
using JsonFx.Json;

public class ChocoboMiniMap : MonoBehaviour {
	
	/// <summary>
	/// Tags a saved mask with the run and floor it belongs to; LoadPix rejects a file whose three
	/// values differ.
	/// </summary>
	private class SaveData {
		public int eid;
		public int try_num;
		public int floor;
		public string base64;
	}
	
	private const int clipMaxW = 100;
	private const int clipMaxH = 100;
	
	/// <summary>
	/// Static, so every instance shares it; MapViewChange does nothing while it is false.
	/// </summary>
	public static bool btnEnable;
	
	/// <summary>
	/// Screen units per map cell.
	/// </summary>
	public int magnification = 5;
	
	public Color colorBG;
	public Color colorFloor;
	public Color colorItem;
	public Color colorEnemy;
	public Color colorGoal;
	public Color colorChocobo;
	public Color colorBoss;
	
	public GameObject goPart;
	public GameObject goAll;
	public GameObject goPartParent;
	public UIPanel upScroll;
	public GameObject goChangeBtn;
	public GameObject goChangeBtnBG;

	public UILabel ulFloorNum;

	private Texture2D texMiniMap;
	
	public UISprite spriteMiniMap;
	public UISprite spriteMiniMapPart;
	private UIAtlas mapAtlas;

	private MapFormat.MapData mapData;
	
	private float mapUpper;
	
	/// <summary>
	/// One byte per cell at index width * y + x: 1 means revealed and 0 means hidden.
	/// </summary>
	private byte[] pixOpen;
	
	/// <summary>
	/// Start sets it true and then toggles it, so the partial view shows first.
	/// </summary>
	private bool isAllMapView;
	
	/********************************************************/
	//
	// 保存用
	//
	/********************************************************/

	public static string ChocoboMiniMapSaveFileName {
		get { return Application.persistentDataPath + "/chocobominimap.dat"; }
	}
	
	void Awake () {
	}

	void Start () {
		btnEnable = true;
		isAllMapView = true;
		
		MapViewChange();
	}

	void Update () {
			
	}
	
	public void Load(){
		GameObject obj = Resources.Load("Prefab/ChoMMap") as GameObject;
		mapAtlas = obj.GetComponent<UIAtlas>();
		
		spriteMiniMap.atlas = (mapAtlas);
		spriteMiniMapPart.atlas = (mapAtlas);
	}
	
	public void Init(MapFormat.MapData map,float Upper=0.0f){

		mapData = map;
		mapUpper = Upper;
		
		pixOpen = new byte[ mapData.width * mapData.height];
		
		texMiniMap = new Texture2D(mapData.width,mapData.height,TextureFormat.ARGB32, false);
		Color[] pixs = texMiniMap.GetPixels(0,0,mapData.width,mapData.height);
		for(int j = 0;j < mapData.height;j++){
			for(int k = 0;k < mapData.width;k++){
				int index = mapData.width * j + k;
				pixs[index] = colorBG;
				pixOpen[ index] = 0;
			}
		}
		
		texMiniMap.SetPixels(0,0,mapData.width,mapData.height,pixs);
		
		texMiniMap.filterMode = FilterMode.Point;
		
		texMiniMap.Apply();
		
		spriteMiniMap.atlas.GetSprite("ChoMMap_00").outer = new Rect(0,0,mapData.width,mapData.height);
		// The atlas material now shows this texture, which spriteMiniMapPart also draws because
		// both sprites got the same atlas in Load.
		spriteMiniMap.atlas.spriteMaterial.mainTexture = texMiniMap;
		spriteMiniMap.atlas.MarkAsDirty();
		spriteMiniMap.pivot = UIWidget.Pivot.TopLeft;
		// Example: a 40 by 30 map at magnification 5 becomes 200 by 150 units.
		spriteMiniMap.transform.localScale = new Vector3(mapData.width*magnification,mapData.height*magnification,0);
		spriteMiniMap.transform.localPosition = new Vector3(0,0,-10);
		
		spriteMiniMapPart.atlas.MarkAsDirty();
		spriteMiniMapPart.pivot = UIWidget.Pivot.BottomLeft;
		spriteMiniMapPart.transform.localScale = new Vector3(mapData.width*magnification,mapData.height*magnification,0);
		spriteMiniMapPart.transform.localPosition = new Vector3(0,0,-10);

		float clipW = mapData.width*magnification;
		float clipH = mapData.height*magnification;
		
		// When wider than 100, the width falls back to the change button background's width, and
		// the height is capped at 100. Example: 200 by 150 gives that width by 100.
		if (clipW > clipMaxW) {
			Vector3 scale = goChangeBtnBG.transform.localScale;
			clipW = scale.x;
		}
		if (clipH > clipMaxH) {
			clipH = clipMaxH;
		}
		
		upScroll.clipRange = new Vector4(0,0,clipW,clipH);
		
		goAll.transform.localPosition = new Vector3(10,mapUpper + 50,0);

		goChangeBtn.transform.localPosition = new Vector3(-clipW/2 - 10, mapUpper - goChangeBtnBG.transform.localScale.y/2 - 10, 0 );
		goPartParent.transform.localPosition = new Vector3(goChangeBtn.transform.localPosition.x,goChangeBtn.transform.localPosition.y - (goChangeBtnBG.transform.localScale.y/2) - (clipH/2),0);

		// 階数表示更新
		ulFloorNum.text = mapData.floor.ToString();

	}
	
	/// <summary>
	/// Moves goPart so cell (cx, cy) is centered, clamped so the clip window stays inside the map.
	/// Example: with limW 200 and clip width 100, cx 2 gives -10, raised to -50, and cx 38 gives
	/// -190, held at -150.
	/// </summary>
	private void MapPosSet(int cx,int cy){
		
		Vector4 clip = upScroll.clipRange;
		
		float limW = mapData.width*magnification;
		float limH = mapData.height*magnification;
		
		//  負の値になるので修正するため
		float posX = -(cx*magnification);
		float posY = (cy*magnification);
		
		if(posX > -(clip.z/2.0f)){
			posX = -(clip.z/2.0f);
		}
		if(posX < -limW+(clip.z/2.0f)){
			posX = -limW+(clip.z/2.0f);
		}
		if(posY < (clip.w /2.0f)){
			posY = (clip.w /2.0f);
		}
		if(posY > limH-(clip.w/2.0f)){
			posY = limH-(clip.w/2.0f);
		}
		
		goPart.transform.localPosition = new Vector3(posX,posY,0);
	}

	public void DestroyTex(){
		
		if(texMiniMap != null){
			Destroy(texMiniMap);
			texMiniMap = null;
		}
	}
	
	/// <summary>
	/// Reveals the 7 by 7 cells centered on (x, y), skipping those outside the map, then marks the
	/// chocobo cell, uploads the texture and scrolls the partial view.
	/// </summary>
	public void SetChocoboPix(int x,int y){

		int minX = x - 3;
		int minY = y - 3;

		for(int i = minY;i < minY+7;i++){
			for(int j = minX;j < minX+7;j++){
				
				if(j < 0 || i < 0 || j >=mapData.width || i >= mapData.height){ continue;}
				
				texMiniMap.SetPixel(j,i,GetMapColor(j,i));
				
				int index = mapData.width * i + j;
				pixOpen[ index] = 1;
			}
		}
		
		texMiniMap.SetPixel(x,y,colorChocobo);
		
		texMiniMap.Apply();
		
		MapPosSet(x,y);
	}
	
	public void SavePix(int eid,int try_num,int floor){
		
		// Nothing is saved before Init creates the mask.
		if(pixOpen == null){ return; }
		
		SaveData savedata = new SaveData();
		
		savedata.eid = eid;
		savedata.try_num = try_num;
		savedata.floor = floor;
		savedata.base64 = System.Convert.ToBase64String(pixOpen);
		
		string sdata = JsonWriter.Serialize(savedata);
		
		// One file holds one mask, so each save replaces the last.
		SaveLoadUtility.SaveFile<string>(ChocoboMiniMapSaveFileName, sdata );
		Utility.Log("Save Mini Map Data!!");
	}
	
	public void LoadPix(int eid,int try_num,int floor){
		
		string sdata;
		
		try{
			sdata = SaveLoadUtility.LoadFile<string>(ChocoboMiniMapSaveFileName);
		}catch( System.Exception ){
			Utility.Log("File Not Found!!");
			return;
		}
		
		SaveData savedata = JsonReader.Deserialize<SaveData>(sdata);
		
		if(savedata.eid != eid || savedata.try_num != try_num || savedata.floor != floor){
			
			return;
		}
		
		// The decoded mask replaces the current one and must hold width * height bytes for the
		// loop below.
		pixOpen = System.Convert.FromBase64String( savedata.base64 );
		
		Color[] pixs = texMiniMap.GetPixels(0,0,mapData.width,mapData.height);
		for(int j = 0;j < mapData.height;j++){
			for(int k = 0;k < mapData.width;k++){
				int index = mapData.width * j + k;
				
				if( pixOpen[ index] == 1){
					pixs[index] = GetMapColor(k,j);
				}else{
					pixs[index] = colorBG;
				}
			}
		}
		
		texMiniMap.SetPixels(0,0,mapData.width,mapData.height,pixs);
		
		texMiniMap.Apply();

		Utility.Log("Load Mini Map Data!!");
	}

	/// <summary>
	/// Only passable cells get a color other than the background; the object type then picks the
	/// item, enemy, boss or goal color, else the floor color.
	/// </summary>
	private Color GetMapColor(int x, int y) {
		Color color = colorBG;
		if (mapData.IsPassageChip(x,y)) {
			// 通行可能なチップならアイテムや敵の情報色を反映
			MapFormat.MapObjectType type = mapData.GetObjType(x, y);
			switch(type) {
			case MapFormat.MapObjectType.item:
			case MapFormat.MapObjectType.treasure:
				color = colorItem;
				break;
			case MapFormat.MapObjectType.enemy:
				color = colorEnemy;
				break;
			case MapFormat.MapObjectType.boss:
				color = colorBoss;
				break;
			case MapFormat.MapObjectType.transfer:
			case MapFormat.MapObjectType.stairway:
				color = colorGoal;
				break;
			default:
				color = colorFloor;
				break;
			}
		}
		return color;
	}
	
	/// <summary>
	/// Reveals every cell and marks the chocobo at (x, y).
	/// </summary>
	public void AllDraw(int x,int y){
		Color[] pixs = texMiniMap.GetPixels(0, 0, mapData.width, mapData.height);
		for(int j = 0; j < mapData.height; j ++) {
			for(int k = 0; k < mapData.width; k ++) {
				int index = mapData.width * j + k;
				pixs[index] = GetMapColor(k,j);
				
				pixOpen[ index] = 1;
			}
		}
		
		texMiniMap.SetPixels(0, 0, mapData.width, mapData.height, pixs);
		
		texMiniMap.SetPixel(x,y,colorChocobo);
		
		texMiniMap.Apply();
	}
	
	/// <summary>
	/// Flips between the full and partial sprite, with one active at a time.
	/// </summary>
	private void MapViewChange(){
		if(!btnEnable){ return; }
		
		isAllMapView = !isAllMapView;
		
		spriteMiniMapPart.gameObject.SetActive(!isAllMapView);
		spriteMiniMap.gameObject.SetActive(isAllMapView);
	}

	/// <summary>
	/// DestroyTex nulls the field, so a second call does nothing.
	/// </summary>
	void OnDestroy(){
		DestroyTex();
	}
}
