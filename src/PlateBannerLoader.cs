/*
 * Loads plate banner atlases out of one asset bundle and keeps them in a static dictionary keyed
 * by banner id. Awake stores this GameObject and an empty dictionary. The static Load forwards to
 * LoadSub on that instance, which starts the LoadAssets coroutine for ids not yet held. Callers
 * poll IsLoadEnd and then fetch each atlas with GetAtlas, which returns null for ids that were not
 * loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレート(モーグリ探索)のバナーのアトラスを一つのアセットバンドルから読み、IDごとに静的に持つ
/// </summary>
public class PlateBannerLoader : MonoBehaviour
{
	public static GameObject thisObj;

	/// <summary>
	/// Replaced by Initialize, so calling it again drops every loaded atlas.
	/// </summary>
	public static Dictionary<int, UIAtlas> banner;

	/// <summary>
	/// Both flags change when LoadSub starts a load and again when LoadAssets ends, whether or not
	/// the download succeeded.
	/// </summary>
	public static bool mIsLoading = false;
	public static bool mIsLoadEnd = false;

	List<int> mLoadId;

	void Awake()
	{
		Initialize();
	}

	public void Initialize()
	{
		thisObj		= gameObject;
		banner		= new Dictionary<int, UIAtlas>();
	}

	/// <summary>まだ持っていないIDのバナーだけ読む。読むものが無ければIsLoadEndは前の値のまま</summary>
	public void LoadSub(List<int> bannerId)
	{
		List<int> new_id = new List<int>();
		foreach (int id in bannerId) {
			// Skips ids already held and duplicates within the request: [5, 5, 1] with 1 held
			// loads only [5].
			if (!banner.ContainsKey(id) && !new_id.Contains(id)) {
				new_id.Add(id);
			}
		}
		if(new_id.Count > 0) {
			mLoadId = new_id;
			mIsLoading = true;
			mIsLoadEnd = false;
			// Started by name, so the string must match the coroutine method.
			StartCoroutine("LoadAssets");
		}
	}

	public static void Load(List<int> bannerId)
	{
		// Requires Awake to have run; before that thisObj is null and the call throws.
		thisObj.GetComponent<PlateBannerLoader>().LoadSub(bannerId);
	}

	public static bool IsLoadEnd()
	{
		return mIsLoadEnd;
	}

	public static UIAtlas GetAtlas(int id)
	{
		// The null check covers calls made before Awake created the dictionary.
		if(banner != null && banner.ContainsKey(id)) {
			return banner[id];
		}
		return null;
	}

	//------------------------------------------------------------
	// ロード(非同期)
	public IEnumerator LoadAssets()
	{
		// LoadFromCacheOrDownload needs Unity's cache to be ready, so this waits one frame at a
		// time.
		while (!Caching.ready) {
			yield return null;
		}

		string assetName = "MogSearchBanner";
		string assetPath = "menu/" + AssetLoader.GetDayPath(assetName) + assetName;
		string url = DefineURL.AssetBundleURL + assetPath + ".unity3d";
		// The version comes from AssetLoader; Unity reuses the cached bundle when the version
		// matches and downloads it otherwise.
		WWW www = WWW.LoadFromCacheOrDownload(url, AssetLoader.GetAssetVersion(assetName));
		yield return www;
		if (www.error != null) {
			// 読めなかったバナーはアトラス無しで表示する
			Utility.Log("Download error:" + www.error + url);
			mIsLoading = false;
			mIsLoadEnd = true;
			yield break;
		}

		AssetBundle bundle = www.assetBundle;
		// Ids are loaded one after another, each waiting on its own async request.
		foreach (int load_id in mLoadId) {
			// id 7 は "MogSearch_Banner007.prefab"
			var request = bundle.LoadAssetAsync<GameObject>(string.Format("MogSearch_Banner{0:D3}.prefab", load_id));
			yield return request;
			banner[load_id] = ((GameObject)request.asset).GetComponent<UIAtlas>();
		}

		// Unload(false) frees the bundle but keeps the loaded objects, so the stored atlases stay
		// usable.
		bundle.Unload(false);
		bundle	= null;
		www.Dispose();
		mIsLoading = false;
		mIsLoadEnd = true;
	}
}
