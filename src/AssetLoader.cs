/*
 * Keeps one persistent loader that downloads three fixed asset bundles (character, item, monster)
 * in turn and holds them, and atlases taken from them, in static fields. LoadStart unloads
 * everything and sets the first stage. When no coroutine is running, Update builds the URL for the
 * current stage from the day path and version in MasterData.AssetData, then starts LoadAssets.
 * LoadAssets stores the result and moves to the next stage, and IsLoadEnd reports when every stage
 * is done. LoadIllust loads the illustration pack on its own, using the same mUrl, mAssetVersion,
 * mIsLoading and mIsLoadEnd fields.
 */
using UnityEngine;
using System.Collections;
public class AssetLoader : MonoBehaviour
{
	public static GameObject	thisObj;

	private enum	eAssets{
		none = 0,

		menuChara,
		menuItem,
		monster,

		max
	}

	public static string 		mUrl;
	
	public static AssetBundle	bundleChara;
	public static AssetBundle	bundleItem;
	public static AssetBundle	bundleMonster;
	public static AssetBundle	bundleIllust;

	private bool	mIsLoading = false;
	private static bool	mIsLoadEnd = false;
	
	private int 	mAssetVersion = 0;

	private eAssets	loadStat = eAssets.none;
	
	private static UIAtlas	atlasChara;
	private static UIAtlas	atlasCharaCut;
	private static UIAtlas	atlasCharaIllust;
	private static UIAtlas	atlasCharaCutIn;

	private static UIAtlas	atlasSlotItem;

	private int mIllustId = 0;

	//	ゲッター-----------------------------------
	public static string GetDayPath(string strName)
	{
		// An unknown name returns an empty string, so the path becomes "character/" plus the file
		// name.
		if( MasterData.AssetData == null )	return "20140101/";

		foreach (m_asset tbl in MasterData.AssetData.Values)
		{
			if( strName == tbl.AssetName )
			{
				Utility.Log("GetDayPath:" + strName + " > " + tbl.AssetDay);
				return tbl.AssetDay;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Version 1 is used when the table is missing or no row has that name.
	/// </summary>
	public static int GetAssetVersion(string strName)
	{
		if( MasterData.AssetData == null )	return 1;

		foreach (m_asset tbl in MasterData.AssetData.Values)
		{
			if( strName == tbl.AssetName )
			{
				return tbl.AssetVersion;
			}
		}
		return 1;
	}

	public static int GetMasterId(string strName)
	{
		if( MasterData.AssetData == null )	return 1;

		foreach (m_asset tbl in MasterData.AssetData.Values)
		{
			if( strName == tbl.AssetName )
			{
				Utility.Log("GetMasterId:" + strName + " > " + tbl.Id);
				return tbl.Id;
			}
		}
		return 1;
	}

	/// <summary>
	/// Matches a substring of the asset name, unlike the exact matches in the lookups above.
	/// </summary>
	public static bool IsValid(string checkStr)
	{
		if( MasterData.AssetData == null )	return false;

		foreach (m_asset tbl in MasterData.AssetData.Values)
		{
			if( tbl.AssetName.IndexOf(checkStr) >= 0 )
			{
				return true;
			}
		}
		return false;
	}

	void		Awake()
	{
		// The list includes this object, so more than one means another tagged loader already
		// exists and this one removes itself.
		GameObject[] obj = GameObject.FindGameObjectsWithTag("AssetLoader");
		if( obj.Length > 1 )
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		thisObj = gameObject;
		loadStat = eAssets.none;
		mIsLoadEnd = false;
	}

	public static void	LoadStart()
	{
		Unload();
		thisObj.GetComponent<AssetLoader>().LoadStartSub();
		Utility.Log("AssetLoader Start");
	}

	private void	LoadStartSub()
	{
		mIsLoadEnd = false;
		loadStat = eAssets.menuChara;
		Utility.Log(mUrl);
	}

	/// <summary>
	/// Does nothing until LoadStart moves loadStat off none, and nothing while a coroutine holds
	/// mIsLoading.
	/// </summary>
	void		Update()
	{
		if( mIsLoadEnd )	return;
		if( mIsLoading )	return;

		string strPass;
		string strAssetDay;
		string strFile;

		switch( loadStat )
		{
		case	eAssets.none :
			return;
		case	eAssets.menuChara :
			strFile = "CharaAtlasPack";
			strAssetDay = GetDayPath(strFile);
			mAssetVersion = GetAssetVersion(strFile);
			strPass = "character/"+strAssetDay+strFile;
			mUrl = DefineURL.AssetBundleURL + strPass + ".unity3d";
			break;
		case	eAssets.menuItem :
			strFile = "MenuItemPack";
			strAssetDay = GetDayPath(strFile);
			mAssetVersion = GetAssetVersion(strFile);
			strPass = "character/"+strAssetDay+strFile;
			mUrl = DefineURL.AssetBundleURL + strPass + ".unity3d";
			break;
		case	eAssets.monster :
			strFile = "MonsterMaterialPack";
			strAssetDay = GetDayPath(strFile);
			mAssetVersion = GetAssetVersion(strFile);
			strPass = "character/"+strAssetDay+strFile;
			mUrl = DefineURL.AssetBundleURL + strPass + ".unity3d";
			break;
		case	eAssets.max :
			mIsLoadEnd = true;
			break;
		}
		StartCoroutine( "LoadAssets" );
	}

	public	IEnumerator LoadAssets()
	{
		// Set before the first yield, which runs inside StartCoroutine, so the next Update cannot
		// start a second load.
		mIsLoading = true;
		while (!Caching.ready)
			yield return null;

		WWW www = WWW.LoadFromCacheOrDownload (mUrl, mAssetVersion);
		yield return www;

		// A failed bundle is skipped rather than retried, so one missing pack does not block the
		// later stages.
		if (www.error != null)
		{
			mIsLoading = false;
			Utility.Log("Download error:" + www.error + mUrl);
			loadStat++;
			if( loadStat == eAssets.max )	mIsLoadEnd = true;
			yield break;
		}
		// The character pack gives two atlases from prefabs and the item pack gives one; the
		// monster bundle is kept whole for material lookups.
		switch( loadStat )
		{
		case	eAssets.menuChara :
			bundleChara = www.assetBundle;
			AssetBundleRequest requestCut = bundleChara.LoadAssetAsync<GameObject>("Quest_CharaCut.prefab");
			yield return requestCut;

			GameObject cutObject = requestCut.asset as GameObject;
			atlasCharaCut = cutObject.GetComponent<UIAtlas>();

			AssetBundleRequest requestJob = bundleChara.LoadAssetAsync<GameObject>("Menu_Job.prefab");
			yield return requestJob;
			
			GameObject jobObject = requestJob.asset as GameObject;
			atlasChara = jobObject.GetComponent<UIAtlas>();

			break;
		case	eAssets.menuItem :
			bundleItem  = www.assetBundle;
			AssetBundleRequest requestItem = bundleItem.LoadAssetAsync<GameObject>("SlotItem.prefab");
			yield return requestItem;

			GameObject itemObject = requestItem.asset as GameObject;
			atlasSlotItem = itemObject.GetComponent<UIAtlas>();
			break;
		case	eAssets.monster :
			bundleMonster = www.assetBundle;
			break;
		}
		// After monster the increment reaches max, which marks the whole load as done.
		loadStat++;
		Utility.Log("Load Success");
		if( loadStat == eAssets.max )	mIsLoadEnd = true;
		mIsLoading = false;
	}

	public static bool	IsLoadEnd()
	{
		return	mIsLoadEnd;
	}

	public static UIAtlas GetCharaAtlas()
	{
		return atlasChara;
	}
	public static UIAtlas GetCharaCutAtlas()
	{
		return atlasCharaCut;
	}
	public static Texture2D GetCharaTexture( int id )
	{
		if( bundleChara == null )
		{
			Utility.Log("CharaTexError");
			return null;
		}

		// The request is read at once, which makes Unity finish the load synchronously; id 7 asks
		// for "Menu_Job_007_0.png".
		AssetBundleRequest request = bundleChara.LoadAssetAsync<Texture2D>("Menu_Job_"+id.ToString("000")+"_0.png");
		return request.asset as Texture2D;
	}


	public static UIAtlas GetItemAtlas()
	{
		return atlasSlotItem;
	}

	public static Texture2D GetItemTexture( int itemType,int itemId )
	{
		if( bundleItem == null )	return null;

		string str = MenuCommon.GetIconSprName(itemType,itemId);

		return GetItemTexture(str);
	}

	public static Texture2D GetItemTexture( string str )
	{
		AssetBundleRequest request = bundleItem.LoadAssetAsync<Texture2D>(str+".png");

		return request.asset as Texture2D;
	}

	public static Material GetMonsterMaterial( int id )
	{
		if( bundleMonster == null )	return null;

		// Loaded synchronously by name; id 12 becomes "Mon_0012.mat".
		return bundleMonster.LoadAsset<Material>("Mon_"+id.ToString("0000")+".mat");
	}

	public static Material GetMonsterMaterialAsync( int id )
	{
		if( bundleMonster == null )	return null;

		AssetBundleRequest request = bundleMonster.LoadAssetAsync<Material>("Mon_"+id.ToString("0000")+".mat");

		return request.asset as Material;
	}

	/// <summary>
	/// Unload(true) also destroys atlases taken from the previous pack. Clearing mIsLoadEnd makes
	/// IsLoadEnd false until LoadIllustAssets finishes.
	/// </summary>
	public static void LoadIllust(int id)
	{
		if( bundleIllust != null )	bundleIllust.Unload(true);
		atlasCharaIllust = null;
		mIsLoadEnd = false;
		thisObj.GetComponent<AssetLoader>().LoadIllustSub(id);

	}

	public void	LoadIllustSub(int id)
	{
		mIllustId = id;

		string strFile = "CharaIllustPack";
		string strAssetDay = GetDayPath(strFile);
		mAssetVersion = GetAssetVersion(strFile);
		string strPass = "character/"+strAssetDay+strFile;
		mUrl = DefineURL.AssetBundleURL + strPass + ".unity3d";
		StartCoroutine( "LoadIllustAssets" );
	}

	public static UIAtlas GetCharaIllustAtlas(int id)
	{
		if( atlasCharaIllust == null )	return null;
		if( atlasCharaIllust.GetSprite(string.Format("Illust_Job_{0:D3}",id)) != null )
		{
			return  atlasCharaIllust;
		}

		return atlasCharaIllust;
	}

	/// <summary>
	/// Returns the atlas only if its texture name matches the id, e.g. 3 needs "Illust_CutIn_003".
	/// </summary>
	public static UIAtlas GetCharaCutInAtlas(int id)
	{
		if( atlasCharaCutIn == null )	return null;

		if( atlasCharaCutIn.texture.name == "Illust_CutIn_" + id.ToString("000") )	return  atlasCharaCutIn;
		return null;
	}
	
	/// <summary>
	/// Unload(false) after both prefabs are read drops the bundle data but keeps the extracted
	/// atlases usable; a missing prefab leaves its atlas null.
	/// </summary>
	public	IEnumerator LoadIllustAssets()
	{
		mIsLoading = true;
		while (!Caching.ready)
			yield return null;
		
		WWW www = WWW.LoadFromCacheOrDownload (mUrl, mAssetVersion);
		yield return www;
		
		if (www.error != null)
		{
			mIsLoading = false;
			Utility.Log("Download error:" + www.error + mUrl);
			yield break;
		}
		bundleIllust = www.assetBundle;
		AssetBundleRequest requestIllust = bundleIllust.LoadAssetAsync<GameObject>("Illust_"+mIllustId.ToString("000")+".prefab");
		yield return requestIllust;
		
		GameObject illustObj = requestIllust.asset as GameObject;
		if( illustObj == null )
		{
			atlasCharaIllust = null;
		}
		else
		{
			atlasCharaIllust = illustObj.GetComponent<UIAtlas>();
		}
		
		AssetBundleRequest requestCutIn = bundleIllust.LoadAssetAsync<GameObject>("Illust_CutIn_"+mIllustId.ToString("000")+".prefab");
		yield return requestCutIn;
		
		GameObject cutInObj = requestCutIn.asset as GameObject;
		if( cutInObj == null )
		{
			atlasCharaCutIn = null;
		}
		else
		{
			atlasCharaCutIn = cutInObj.GetComponent<UIAtlas>();
		}
		
		bundleIllust.Unload(false);
		www.Dispose();
		
		mIsLoadEnd = true;
		Utility.Log("Load Success");
		mIsLoading = false;
	}



	/// <summary>
	/// Unload(true) destroys objects loaded from each bundle, so the atlas references are cleared
	/// along with them.
	/// </summary>
	public static void	Unload()
	{
		if( bundleChara != null )	bundleChara.Unload(true);
		if( bundleItem != null )	bundleItem.Unload(true);
		if( bundleMonster != null )	bundleMonster.Unload(true);
		if( bundleIllust != null )	bundleIllust.Unload(true);

		atlasChara = null;
		atlasCharaCut = null;
		atlasCharaIllust = null;
		atlasCharaCutIn = null;
		atlasSlotItem = null;
	}
}
