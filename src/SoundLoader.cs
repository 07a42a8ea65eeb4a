/*
 * Fetches sound asset bundles through Unity's cache one at a time and passes their contents to
 * SoundDrv. LoadStart arms a state machine that runs in eLoadStat order: seven SE packs, the BGM
 * index, then battle BGM entries not yet cached. Update builds the URL for the current state and
 * starts LoadAssets, and mIsLoading holds back the next step until that coroutine ends. LoadBgm is
 * a separate path that fetches one BGM bundle and registers it with SoundDrv for playback. Load
 * state is static, so the instance stored by Initialize drives the work.
 */
using UnityEngine;
using System.Collections;


public class SoundLoader : MonoBehaviour {
	/// <summary>
	/// Order matters: the code advances with ++, none means idle, and max or beyond means done.
	/// </summary>
	public enum eLoadStat {
		none,
		se00,
		se01,
		se02,
		se03,
		se04,
		se05,
		se06,
		idxres,
		bgm,
		max,
	}

	#region[Property]
	/// <summary>
	/// mUrl and mAssetVersion are written just before a coroutine starts and read by it once
	/// Caching is ready.
	/// </summary>
	public static string mUrl;
	private static GameObject thisObj;
	#endregion
	#region[Field]
	public static IdxResCS.File<IdxResCS.BgmData> idxResBgmData = null;
	/// <summary>
	/// During the bgm state this is an index into idxResBgmData; LoadBgmSub reuses it as the
	/// requested BGM number.
	/// </summary>
	private int bgmCnt;
	#endregion
	#region[Private_Member]
	private static eLoadStat mLoadStat;
	private static bool mIsLoading;
	private static int mOptId;
	/// <summary>
	/// Level 1 stops after the se06 pack; level 100 skips fetching battle BGM.
	/// </summary>
	private int mLoadLevel;
	private int mAssetVersion;
	#endregion


	public void Initialize() {
		thisObj = this.gameObject;
		mLoadStat = eLoadStat.none;
		idxResBgmData = null;
		Utility.Log("SoundLoaderInitialize");
	}

	/// <summary>
	/// Rewinds to the first SE pack; Update starts the first fetch on its next frame.
	/// </summary>
	void LoadSound(int level) {

		mLoadLevel = level;
		mLoadStat = eLoadStat.se00;
		mOptId = 0;
		bgmCnt = 0;
	}

	/// <summary>
	/// Only one bundle is handled at a time; nothing runs while idle or after the last state.
	/// </summary>
	void Update() {
		if(mIsLoading) {
			return;
		}

		if(mLoadStat == eLoadStat.none) {
			return;
		}

		if(mLoadStat >= eLoadStat.max) {
			return;
		}

		string fName = string.Empty;
		string day = string.Empty;
		string path = string.Empty;
		
		switch(mLoadStat) {

			// mOptId selects the pack index that LoadAssets passes to Initialize_LoadSe2, giving
			// "IdxRes_SoundNN".
			case eLoadStat.se00: fName = "SeDataPack00"; mOptId = 0; break;
			case eLoadStat.se01: fName = "SeDataPack01"; mOptId = 1; break;
			case eLoadStat.se02: fName = "SeDataPack02"; mOptId = 2; break;
			case eLoadStat.se03: fName = "SeDataPack03"; mOptId = 3; break;
			case eLoadStat.se04: fName = "SeDataPack04"; mOptId = 4; break;
			case eLoadStat.se05: fName = "SeDataPack05"; mOptId = 5; break;
			case eLoadStat.se06: fName = "SeDataPack06"; mOptId = 6; break;
			case eLoadStat.idxres: fName = "IdxRes_Bgm"; break;//bgmCD
			case eLoadStat.bgm:
			{
				//-このチャプターに登場するボスのBgmだけとりあえずDL
				if(idxResBgmData == null) {
					break;
				}
				// Scans from bgmCnt and skips entries that AssetLoader.IsValid rejects (unless
				// sound test is on), entries not marked battle, and bundles already cached. The
				// scan stops at the first uncached battle entry. It takes at most 200 steps per
				// frame and resumes from bgmCnt on the next frame; an exhausted index advances the
				// state.
				int whileCnt = 0;
				while(true) {
					whileCnt++;
					if(whileCnt > 200) {
						return;
					}

					if(idxResBgmData.Count <= bgmCnt) {
						mLoadStat++;
						return;
					}

					if(!DebugResData.isSoundTest && !AssetLoader.IsValid(idxResBgmData[bgmCnt][0].strId)) {
						bgmCnt++;
					} else {
						if(idxResBgmData[bgmCnt][0].isBattle && mLoadLevel != 100) {
							fName = idxResBgmData[bgmCnt][0].strId + ".akb";
							day = AssetLoader.GetDayPath(fName);
							path = "sound/" + day + "/" + fName;
							mUrl = DefineURL.AssetBundleURL + path + ".unity3d";
							mAssetVersion = AssetLoader.GetAssetVersion(fName);
							if(!Caching.IsVersionCached(mUrl, mAssetVersion)) {
								// Leaves the while loop with bgmCnt on the entry to fetch.
								break;
							} else {
								bgmCnt++;
							}
						} else {
							bgmCnt++;
						}
					}
				}
				fName = idxResBgmData[bgmCnt][0].strId + ".akb";
				mOptId = 0;

			} break;
		}
		day = AssetLoader.GetDayPath(fName);
		path = "sound/" + day + "/" + fName;
		mUrl = DefineURL.AssetBundleURL + path + ".unity3d";
		mAssetVersion = AssetLoader.GetAssetVersion(fName);
		mIsLoading = true;
		StartCoroutine("LoadAssets");
	}

	/// <summary>
	/// Waits for Caching.ready, then loads by URL and version from the cache or the network. On
	/// error, the failed step is skipped: in the bgm state only that entry is skipped, and the
	/// state stays until the index is exhausted.
	/// </summary>
	public IEnumerator LoadAssets() {
		while(!Caching.ready) {
			yield return null;
		}
		
		using(WWW www = WWW.LoadFromCacheOrDownload(mUrl, mAssetVersion)) {
			yield return www;

			if(www.error != null) {
				Utility.Log("Download error:" + www.error + mUrl);
				if(mLoadStat == eLoadStat.bgm) {
					bgmCnt++;
					if(idxResBgmData == null || idxResBgmData.Count <= bgmCnt) {
						mLoadStat++;
					}
				} else {
					mLoadStat++;
				}
				mIsLoading = false;
				yield break;
			}

			Utility.Log("Load Success" + mUrl);
			AssetBundle bundle = www.assetBundle;
			AssetBundleRequest request = null;
			
			if(mLoadStat >= eLoadStat.se00 && mLoadStat < eLoadStat.idxres) {

				// Setting max before the ++ below leaves the state past max, which isLoadFinished
				// still counts as finished.
				if(mLoadLevel == 1 && mLoadStat == eLoadStat.se06) {
					mLoadStat = eLoadStat.max;
				}

				//-Se取得
				yield return StartCoroutine(SoundDrv.Initialize_LoadSe2(bundle, mOptId));
				mLoadStat++;
			
			} else  if(mLoadStat == eLoadStat.idxres) {
				//-このチャプターに登場するボスのBgmだけとりあえずDL
				request = bundle.LoadAssetAsync("IdxRes_Bgm", typeof(TextAsset));
				yield return request;
				TextAsset idxResLoad = request.asset as TextAsset;
				// Stored statically for the bgm scan in Update.
				idxResBgmData = new IdxResCS.File<IdxResCS.BgmData>(idxResLoad.bytes);
				Utility.Log(idxResBgmData);
				mLoadStat++;
			} else if (mLoadStat == eLoadStat.bgm) {
			
				// The loaded asset is not passed to SoundDrv here; the bundle ends up in the
				// cache, and LoadBgm registers a BGM later.
				string strId = idxResBgmData[bgmCnt][0].strId;
				string seStr = strId + ".akb.bytes";
				request = bundle.LoadAssetAsync(seStr, typeof(TextAsset));
				yield return request;
				bgmCnt++;
				if(idxResBgmData.Count <= bgmCnt) {
					mLoadStat++;
				}

  			}
			
			//-Unload(false) : Createしてるものには影響しない。オブジェクトにAssetBundleが付いてればいいっぽい。
			bundle.Unload(false);
			bundle = null;
			www.Dispose();
			// Clearing the flag lets Update start the next step.
			mIsLoading = false;
		}
	}

	/// <summary>
	/// Returns false before Initialize has stored the instance.
	/// </summary>
	public static bool LoadStart(int level=0) {
		if(thisObj == null) {
			return false;
		}
		thisObj.GetComponent<SoundLoader>().LoadSound(level);
		return true;
	}
	public static bool isLoadFinished() {
		if(mLoadStat >= eLoadStat.max) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Needs Initialize first; thisObj is read without a null check.
	/// </summary>
	public static void LoadBgm(int id) {
		thisObj.GetComponent<SoundLoader>().LoadBgmSub(id);
	}

	/// <summary>
	/// A negative id is ignored, and an already registered id returns without fetching and leaves
	/// mIsLoading as it was.
	/// </summary>
	public void LoadBgmSub(int id) {
		bgmCnt = id;
		if(bgmCnt < 0) {
			return;
		}
		string strId = "plusp_bgm" + id.ToString("000");

		if(SoundDrv.ContainBgmKey(strId)) {
			return;
		}

		string fName = strId + ".akb";
		string day = AssetLoader.GetDayPath(fName);
		string path = "sound/" + day + "/" + fName;
		mUrl = DefineURL.AssetBundleURL + path + ".unity3d";
		mAssetVersion = AssetLoader.GetAssetVersion(fName);

		mIsLoading = true;
		StartCoroutine("LoadBgmAsset");
	}

	/// <summary>
	/// On error it only clears mIsLoading, so a waiting PlayBgmOnLoad request finds no entry and
	/// PlayBgm ignores it. Unload(true) after registering is possible because RegisterBank has
	/// already copied the bytes to unmanaged memory.
	/// </summary>
	public IEnumerator LoadBgmAsset() {
		while(!Caching.ready) {
			yield return null;
		}

		using(WWW www = WWW.LoadFromCacheOrDownload(mUrl, mAssetVersion)) {
			yield return www;

			if(www.error != null) {
				Utility.Log("Download error:" + www.error + mUrl);
				mIsLoading = false;
				yield break;
			}

			Utility.Log("Load Success");
			AssetBundle bundle = www.assetBundle;
			AssetBundleRequest request = null;

			// Rebuilds the name from bgmCnt set by LoadBgmSub, so 12 loads
			// "plusp_bgm012.akb.bytes".
			string bgmName = "plusp_bgm" + bgmCnt.ToString("000");
			string strId = bgmName;
			string seStr = strId + ".akb.bytes";
			request = bundle.LoadAssetAsync(seStr, typeof(TextAsset));
			yield return request;
			TextAsset loadSe = request.asset as TextAsset;
			SoundDrv.Initialize_LoadBgm(loadSe, strId);
			bundle.Unload(true);
			bundle = null;
			www.Dispose();
			mIsLoading = false;
		}

	}
	///<summary>
	/// Load終わったか取得
	///</summary>
	public static bool isBgmLoadEnd() {
		return !mIsLoading;
	}
	///<summary>
	/// BGM IDX取得
	///</summary>
	public IdxResCS.File<IdxResCS.BgmData> GetIdxResBgmData() {
		return idxResBgmData;
	}

	///<summary>
	/// BGM Cavche Cnt Num
	///</summary>
	public int GetBgmLoadCnt() {
		return bgmCnt;
	}
}
