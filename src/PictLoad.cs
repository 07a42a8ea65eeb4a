/*
 * Loads the data for the selected puzzle id and builds PictResData.prs, which the game scene polls
 * for. LoadAssets is a coroutine: it waits for the cache, fetches the asset bundle at its recorded
 * version, and reads a text asset named after the id; a download error or missing asset falls back
 * to LoadDummyPrsData, which reads a built-in copy from Resources. mIsLoading is true while the
 * coroutine runs and is cleared on each exit path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PrsEditor;
using PrsRes;


public class PictLoad : MonoBehaviour {

	//テキストを保持したAssetbundle
	private static string fileName = "PictlogicaPack";
	private static string charaPath = "pictlogica/";

	private static bool mIsLoading;

	//メインメニューから開くときにロードをスタートさせます。
	public static IEnumerator LoadAssets()
	{
		while (!Caching.ready)
			yield return null;

		int id = PictResData.mondaiData.id;//とりあえず今来てるIDで表示させる
		
		string url = DefineURL.AssetBundleURL + charaPath + fileName + ".unity3d";
		int version = AssetLoader.GetAssetVersion(fileName);

		// Id 7 gives "Pict_Job_007"; ids of four or more digits are not padded further.
		string dataName = "Pict_Job_" + id.ToString("000");
		Utility.Log(dataName);

		mIsLoading = true;


		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		
		yield return www;
		
		if (www.error != null) {
			mIsLoading = false;
			Utility.Log("Download error:" + www.error);
			LoadDummyPrsData();
			yield break;
		}

		Utility.Log("Load Success");
		
		AssetBundle bundle = www.assetBundle;
		
		Utility.Log(bundle);
		
		AssetBundleRequest request = bundle.LoadAssetAsync<TextAsset>(dataName);

		yield return request;

		if(request == null || request.asset == null){
			bundle.Unload(false);
			www.Dispose();
			mIsLoading = false;
			LoadDummyPrsData();
			yield break;
		}

		TextAsset ta = request.asset as TextAsset;

		PictResData.resData = PrsRes.PrsResReader.Read(ta.bytes);
		PictResData.prs = new PrsEditor.Prs_Play (PictResData.resData, false);

		bundle.Unload(false);
		//解放しないと後からbundleロードした時に重複のエラーになりゲームが止まる。
		www.Dispose();
		mIsLoading = false;
	}

	//ダウンロードに失敗した時は最初から持ってるデータを読み込む
	private static void LoadDummyPrsData()
	{
		Utility.Log("LoadDummy");
		TextAsset ta = Resources.Load("Mondai/Pict_Job_" + PictResData.mondaiData.id.ToString("000")) as TextAsset;

		if(ta == null){
			// An id with no built-in copy falls back to puzzle 001 so a board is still built.
			ta = Resources.Load("Mondai/Pict_Job_001") as TextAsset;
		}

		PictResData.resData = PrsRes.PrsResReader.Read(ta.bytes);
		PictResData.prs = new PrsEditor.Prs_Play (PictResData.resData, false);
	}

	public static bool IsLoading()
	{
		return mIsLoading;
	}
}
