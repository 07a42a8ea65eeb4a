/*
 * Shows a large plate image whose tiles are darkened by per-tile progress, using static state
 * shared by every instance. HugePlateLoad reuses or creates one root prefab, parks it far to the
 * side and sets startPlateLoad. The next Update builds the tile mask, which sets flgUpDate, so
 * that same Update starts the asset bundle coroutine. The coroutine copies the downloaded texture
 * onto the plate, waits two frames, shows it, moves the root to rootLocalPos and sets isLoaded.
 */
using UnityEngine;
using System.Collections;

public class Menu_ExaHugePlate : MonoBehaviour {

	static bool flgUpDate = false;
	/// <summary>
	/// 0 means idle, 1 the menu mask and 2 the battle mask. setHugePlate reads it, so Update clears
	/// it only after that call.
	/// </summary>
	static int startPlateLoad = 0;
	public static bool isLoaded = false;
	static GameObject goHugePlateRoot = null;
    /// <summary>
    /// Final root position, applied when loading completes, or at once by SetLocalPos if loading
    /// has already finished.
    /// </summary>
    static Vector3 rootLocalPos = new Vector3(0,7.0f,-20.0f);

    static string FileName;
	Texture2D maskTexture = null;
	Texture2D hugeTexture = null;

	// Use this for initialization
	void Awake () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if ( startPlateLoad != 0 )
		{
			setHugePlate();
			startPlateLoad = 0;
		}
		if ( flgUpDate )
		{
			flgUpDate = false;
			StartCoroutine( HugePlateAssetBundleLoad( FileName ) );
		}
	}

	static public GameObject HugePlateLoad( Transform parent, bool battle = true )
	{
		isLoaded = false;
		flgUpDate = false;
		startPlateLoad = 0;

		// Returns null without touching the root when there is no plate data.
		if( Menu_ExaBattlia.plateList.Count == 0 || Menu_ExaBattlia.exDat==null){
			Utility.Log( "Plate Data Not Found");
			return null;
		}
		FileName = Menu_ExaBattlia.exDat.plateFileName;

		if ( goHugePlateRoot == null )
		{
			goHugePlateRoot = Instantiate(Resources.Load("Prefab/Exa_HugePlate")) as GameObject;
			goHugePlateRoot.name = "Exa_HugePlate";
			Utility.Log( "HugePlateLoad goHugePlateRoot Load" );
		}
		goHugePlateRoot.SetActive(true);
		goHugePlateRoot.transform.parent = parent;
		// Parked at x 10000 while loading; the coroutine moves it to rootLocalPos when done.
		goHugePlateRoot.transform.localPosition = new UnityEngine.Vector3( 10000, 0 , -20);
		goHugePlateRoot.transform.localScale = UnityEngine.Vector3.one;
		if( battle ){
			startPlateLoad = 2;	//Battle
		}else{
			startPlateLoad = 1;
		}

		return goHugePlateRoot;
	}

	static public void SetLocalPos( UnityEngine.Vector3 localPos )
	{
		rootLocalPos = localPos;
		if( isLoaded && goHugePlateRoot != null )
		{		
			goHugePlateRoot.transform.localPosition = localPos;
		}
	}

	static public void HugePalateDestroy()
	{
		Utility.Log( "HugePalateDestroy");
		if ( goHugePlateRoot != null )
		{
			GameObject.Destroy( goHugePlateRoot );
			goHugePlateRoot = null;
			Utility.Log( "goHugePlateRoot Destroy");
		}
		Resources.UnloadUnusedAssets();
	}

	void setHugePlate(){

        Texture2D tex2D;
        if (startPlateLoad == 2)
        {
            tex2D = Resources.Load("Texture/Menu_HugePlate_Mask_Battle") as Texture2D;
        }else{
            tex2D = Resources.Load("Texture/Menu_HugePlate_Mask") as Texture2D;
        }

        GameObject goPlateMask = goHugePlateRoot.transform.FindChild("Menu_HugePlate_Mask").gameObject as GameObject;
        UISprite sprPlateMask = goPlateMask.GetComponent<UISprite>();

        int width = tex2D.width;
		int height = tex2D.height;

		// The source mask is copied into the lower-left width-by-height corner of a 1024x512
		// texture, so it must fit inside that size.
		maskTexture = new Texture2D(1024,512,TextureFormat.ARGB32,false);
		maskTexture.SetPixels( 0,0,width,height,tex2D.GetPixels(0,0,width,height));

		Color [] colors = maskTexture.GetPixels(0,0,width,height);

		int pic_x = Menu_ExaBattlia.exDat.split_x;
		int pic_y = Menu_ExaBattlia.exDat.split_y;

		// Block size rounds up so the tiles cover the whole mask. For example, width 1000 with
		// split_x 3 gives 333 remainder 1, so blocks are 334 wide.
		int block_w = width/pic_x;
		int block_h = height/pic_y;
		if( width % pic_x > 0 ){
			block_w ++;
		}
		if( height % pic_y > 0){
			block_h ++;
		}

		Utility.Log( "block_w = "+block_w);
		Utility.Log( "block_h = "+block_h);

		for (int y = 0; y < pic_y; y++ ){
			for ( int x = 0; x < pic_x; x++ ){
				// Texture rows count up from the bottom, so row y reads list row pic_y-y-1: with a
				// 4x3 split, y 0 and x 0 read entry 8. A prop of 1 gives pro 0, a fully
				// transparent black tile; a prop of 0 gives alpha 1 with the colour unchanged.
				float pro = 1.0f - Menu_ExaBattlia.plateList[pic_x*(pic_y-y-1)+x].prop;
				int start_x = x*block_w;
				int start_y = y*block_h;

				for ( int by = start_y; by < start_y + block_h; by ++ ){
					for ( int bx = start_x; bx < start_x + block_w; bx ++ ){
						int pixel = width * by + bx;
						// Keeps the index inside the colors array when the rounded-up blocks of
						// the top row extend past the mask.
						if( pixel < width*height ){
							colors[pixel].a = pro;
							colors[pixel].r *= pro;
							colors[pixel].g *= pro;
							colors[pixel].b *= pro;
						}
					}
				}
			}
		}
		maskTexture.SetPixels(0,0,width,height,colors);
		maskTexture.Apply();
        // The mask goes onto the atlas material, so every sprite drawn from that atlas shows it.
        sprPlateMask.atlas.spriteMaterial.mainTexture = maskTexture;
        sprPlateMask.atlas.MarkAsDirty();

        // Update checks this flag right after this call returns, so the download starts in the
        // same frame.
        flgUpDate = true;

	}

    IEnumerator HugePlateAssetBundleLoad( string fileName )
    {
		int cnt = 2;
		GameObject plateObj = null;

		// LoadFromCacheOrDownload needs the cache system to be ready first.
		while( !UnityEngine.Caching.ready ){
			yield return null;
		}
   		
		string url = DefineURL.AssetBundleURL+"hugeplate/"+fileName;

        Utility.Log("Start Load AssetBundle");
        Utility.Log( "URL = "+url);
        // WWWクラスをキャッシュ付きで初期化
        WWW www = WWW.LoadFromCacheOrDownload(url, DefineURL.IUnityVersion);

        // WWWの読み込み完了を待つ
        yield return www;

        // 例外処理
		AssetBundle AB_HugePlate;
        if (www.error == null)
		{
			AB_HugePlate = www.assetBundle;
            plateObj = setTexture(AB_HugePlate.mainAsset as Texture2D);
		}
		else
		{
			Utility.Log(www.error);
			Utility.Log("Hugeplate AssetBundle Load Error");
            // On failure isLoaded is still set, but the root stays at its parked position and no
            // plate is shown.
            isLoaded = true;
			yield break;
		}

		// cnt starts at 2, so this yields twice and delays the reveal by two frames.
		do{
			cnt -- ;
			yield return cnt;
		}while( cnt > 0 );

        if(plateObj!=null){
            plateObj.SetActive(true);
        }

        Utility.Log("End Load AssetBundle");
        goHugePlateRoot.transform.localPosition = rootLocalPos;

        // Unload(true) also frees the bundle's texture. setTexture has already copied its pixels
        // into hugeTexture, which stays on the atlas.
        AB_HugePlate.Unload(true);
        Resources.UnloadUnusedAssets();
        isLoaded = true;
        yield break;
	}

    GameObject setTexture( Texture2D src )
    {
        Utility.Log("HugePlate Texture Set Start");

		GameObject goHugePlate = goHugePlateRoot.transform.FindChild("HugePlate").gameObject as GameObject;
		UISprite srPlate = goHugePlate.GetComponent<UISprite>();

 		int width = src.width;
		int height = src.height;
		// Same copy into a 1024x512 texture as the mask. The plate is left inactive for the
		// coroutine to show after its wait.
		hugeTexture = new Texture2D(1024,512,TextureFormat.ARGB32,false);
		hugeTexture.SetPixels( 0,0,width,height,src.GetPixels(0,0,width,height));
		hugeTexture.Apply();

        srPlate.atlas.spriteMaterial.mainTexture = hugeTexture;
        srPlate.atlas.MarkAsDirty();

		srPlate.spriteName = "Menu_HugePlate_0000";
        goHugePlate.SetActive(false);
        return goHugePlate;
	}

	void OnDestroy()
	{
		if( hugeTexture != null)
		{
			Destroy( hugeTexture );
			hugeTexture = null;
		}
		if( maskTexture != null)
		{
			Destroy( maskTexture );
			maskTexture = null;
		}
		// Also destroys the shared static root and unloads unused assets.
		HugePalateDestroy();

		Utility.Log("Menu_ExaHugePlate OnDestroy");
	}
}
