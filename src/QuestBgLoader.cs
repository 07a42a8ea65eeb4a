using UnityEngine;
using System.Collections;

/// <summary>
/// クエスト(バトル)背景のアトラスをアセットバンドルから読む。読み込み中の依頼は待って順に読む
/// </summary>
public class QuestBgLoader : MonoBehaviour
{
	static public GameObject thisObj = null;
	static int mbgLoadReq = -1;
	static public string mUrl = null;
	static public UIAtlas sprBg = null;
	static public bool mIsLoading = false;
	static public bool mIsLoadEnd = false;
	int mLoadId = 0;
	int mVersion = 0;

	void Awake()
	{
		Initialize();
	}

	public void Initialize()
	{
		thisObj = this.gameObject;
		sprBg = null;
	}

	public void BgLoadSub(int bgId)
	{
		mLoadId = bgId;
		string name = "QuestBG";
		mVersion = AssetLoader.GetAssetVersion(name);
		mUrl = DefineURL.AssetBundleURL + "battle/" + AssetLoader.GetDayPath(name) + name + ".unity3d";
		sprBg = null;
		mIsLoadEnd = false;
		StartCoroutine("LoadAssets");
	}

	public static void BgLoad(int bgId)
	{
		// 読み込み中・まだ物がないときは依頼だけ残す
		if (thisObj == null || mIsLoading)
		{
			mbgLoadReq = bgId;
			mIsLoadEnd = false;
			sprBg = null;
			return;
		}
		thisObj.GetComponent<QuestBgLoader>().BgLoadSub(bgId);
	}

	public static bool IsLoadEnd()
	{
		return mIsLoadEnd;
	}

	public static UIAtlas GetAtlas()
	{
		return sprBg;
	}

	void Update()
	{
		if (mIsLoading)
		{
			return;
		}
		if (mbgLoadReq >= 0)
		{
			BgLoadSub(mbgLoadReq);
			mbgLoadReq = -1;
		}
	}

	public IEnumerator LoadAssets()
	{
		mIsLoading = true;
		while (!Caching.ready)
		{
			yield return null;
		}
		WWW www = WWW.LoadFromCacheOrDownload(mUrl, mVersion);
		yield return www;
		if (www.error != null)
		{
			mIsLoading = false;
			Utility.Log("Download error:" + www.error + mUrl);
			yield break;
		}
		AssetBundle bundle = www.assetBundle;
		AssetBundleRequest request = bundle.LoadAssetAsync(string.Format("QuestBG_{0:D3}.prefab", mLoadId), typeof(GameObject));
		yield return request;
		sprBg = ((GameObject)request.asset).GetComponent<UIAtlas>();
		mIsLoadEnd = true;
		mIsLoading = false;
		bundle.Unload(false);
		www.Dispose();
	}
}
