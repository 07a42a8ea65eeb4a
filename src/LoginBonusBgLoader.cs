/*
 * Loads one login-bonus background atlas from an asset bundle, using static state shared across
 * the scene. BgLoad forwards to the live loader in thisObj, or stores the id in mbgLoadReq when no
 * loader exists. Update starts the pending request once no load is running. LoadAssets downloads
 * the bundle, cached by master version, and loads the prefab named after the id. It stores that
 * prefab's UIAtlas in sprBg and sets mIsLoadEnd; callers poll IsLoadEnd and then read GetAtlas.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginBonusBgLoader : MonoBehaviour
{
	static public GameObject thisObj = null;
	/// <summary>
	/// -1 means no request is pending, and any id of 0 or more is loaded by Update.
	/// </summary>
	static int mbgLoadReq = -1;
	static public string mUrl = null;
	static public UIAtlas sprBg = null;
	static public bool mIsLoading = false;
	static public bool mIsLoadEnd = false;
	int mLoadId = 0;
	int mVersion = 0;

	void Awake() {
		Initialize ();
	}
	public void Initialize ()
	{
		thisObj = this.gameObject;
		sprBg = null;
		
	}

	public void BgLoadSub( int bgId)
	{
		mLoadId = bgId;
		int id = AssetLoader.GetMasterId ("Menu_DailyBonusBG");
		string assetDay = MasterData.AssetData [id].AssetDay;
		
		mVersion = MasterData.AssetData [id].AssetVersion;
		string tag = "menu/" + assetDay + "/Menu_DailyBonusBG";
		mUrl = DefineURL.AssetBundleURL + tag + ".unity3d";
		
		// アセット取得開始
		StartCoroutine( "LoadAssets" );
		sprBg = null;
		mIsLoadEnd = false;
	}
	public static void BgLoad( int bgId)
	{
		if (thisObj == null)
		{
			mbgLoadReq = bgId;
			mIsLoadEnd = false;
			sprBg = null;
			return;
		}
		
		thisObj.GetComponent<LoginBonusBgLoader> ().BgLoadSub (bgId);
	}

	public static bool IsLoadEnd ()
	{
		return mIsLoadEnd;
	}

	public static UIAtlas GetAtlas ()
	{
		return sprBg;
	}
	
	void Update ()
	{
		// If thisObj has become null, this instance registers itself again so that BgLoad calls
		// reach it.
		if (thisObj == null)
		{
			Initialize ();
		}
		if (mIsLoading)
			return;
		if (mbgLoadReq >= 0)
		{
			BgLoadSub (mbgLoadReq);
			mbgLoadReq = -1;
		}
	}
	
	public IEnumerator LoadAssets()
	{
		mIsLoading = true;

		while (!Caching.ready) {
			yield return null;
		}
		
		WWW www = WWW.LoadFromCacheOrDownload (mUrl, mVersion);
		yield return www;
		// On error mIsLoadEnd stays false and sprBg stays null, so polling IsLoadEnd never reports
		// this request as done.
		if(www.error != null){
			mIsLoading = false;
			Utility.Log("Download error:" + www.error + mUrl);
			
			yield break;
		}
		Utility.Log("Load Success");
		
		AssetBundle bundle = www.assetBundle;
		
		// アイテムデータ割り出し
		string atlasName = string.Format( "DailyBonusBG_{0:D3}.prefab", mLoadId );
		// Example: mLoadId 7 gives "DailyBonusBG_007.prefab".
		AssetBundleRequest request = bundle.LoadAssetAsync(atlasName, typeof(GameObject));
		
		yield return request;
		
		sprBg = ((GameObject)request.asset).GetComponent<UIAtlas>();
		
		mIsLoadEnd = true;
		
		// Unload(false) below frees the bundle but keeps the already-loaded prefab, so sprBg stays
		// usable.
		mIsLoading = false;
		// 後片付け	
		bundle.Unload (false);
		bundle = null;

		www.Dispose();
		
		yield break;
	}
}
