/*
 * Loads character illustration atlases from one asset bundle and caches them in a static
 * dictionary keyed by id. LoadSub drops ids already cached and starts the LoadAssets coroutine,
 * which waits for the cache, downloads or reuses the bundle for its version and stores one atlas
 * per id. Callers poll the static flags, then read atlases through GetAtlas, which returns null
 * for ids never loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RookieIllustLoader : MonoBehaviour
{
	public static GameObject thisObj;

	public static Dictionary<int, UIAtlas> illust;

	public static bool mIsLoading = false;
	public static bool mIsLoadEnd = false;

	List<int> mLoadId;
	int mLoadIndex;

	void Awake()
	{ 
		Initialize();
	}

	public void Initialize()
	{
		thisObj		= gameObject;
		// A new dictionary drops every atlas cached so far; Update calls Initialize again if
		// thisObj becomes null.
		illust		= new Dictionary<int, UIAtlas>();
	}

	public void LoadSub(List<int> bgId)
	{
		List<int> new_id = new List<int>();
		foreach (int id in bgId) {
			// Skipping cached and repeated ids keeps illust.Add from throwing on a duplicate key:
			// {5, 5, 9} with 9 cached loads only 5. If no id is left, no load starts and
			// mIsLoadEnd keeps its previous value.
			if (!illust.ContainsKey(id) && !new_id.Contains(id)) {
				new_id.Add(id);
			}
		}
		if(new_id.Count > 0) {
			mLoadId = new_id;
			mLoadIndex = 0;
			mIsLoading = true;
			StartCoroutine("LoadAssets");
			mIsLoadEnd = false;
		}
	}

	public static void Load(List<int> bgId)
	{
		thisObj.GetComponent<RookieIllustLoader>().LoadSub(bgId);
	}

	public static bool IsLoadEnd()
	{
		return mIsLoadEnd;
	}

	public static UIAtlas GetAtlas(int id)
	{
		if(illust.ContainsKey(id)) {
			return illust[id];
		}
		return null;
	}

	//============================================================

	// Update
	void Update()
	{
		if(thisObj == null) {
			Initialize();
		}
		
		if(mIsLoading) {
			return;
		}

		return;
	}

	
	//------------------------------------------------------------
	// ロード(非同期)
	public IEnumerator LoadAssets()
	{
		// キャッシュ初期化完了を待つ
		while (!Caching.ready) {
			yield return null;
		}

		// AssetBundle読み込み
		string assetName = "CharaIllustPack";
		string dayPath   = AssetLoader.GetDayPath(assetName);
		string assetPath = "character/" + dayPath + assetName;
		string url = DefineURL.AssetBundleURL + assetPath + ".unity3d";
		int ver = AssetLoader.GetAssetVersion(assetName);
		WWW www = WWW.LoadFromCacheOrDownload(url, ver);
		yield return www;
		// 最後まで読み込む
		if (www.error != null) {
			// On a download error the load still ends: the ids stay out of the cache and have no atlas.
			mIsLoading = false;
			mIsLoadEnd = true;
			Utility.Log("Download error:" + www.error + url);
			yield break;
		}
		Utility.Log("Load Success");

		// AssetBundleから読み替え
		AssetBundle bundle = www.assetBundle;

		//--------------
		// プレート読み込み

		foreach (int load_id in mLoadId) {
			// The id is padded to at least three digits, so id 7 gives Illust_007.prefab.
			var request = bundle.LoadAssetAsync<GameObject>(string.Format("Illust_{0:D3}.prefab", load_id));
			yield return request;
			var assetObj = (GameObject)request.asset;

			var loadAtlas = assetObj.GetComponent<UIAtlas>();
			illust.Add(load_id, loadAtlas);
		}

		// AssetBundle破棄
		bundle.Unload(false);
		// Unload(false) frees the bundle but keeps the loaded atlases that the dictionary still
		// holds.
		bundle	= null;
		www.Dispose();
		//------------------------------------------------------------
		mIsLoading = false;
		mIsLoadEnd = true;
		yield break;
	}
	
}
