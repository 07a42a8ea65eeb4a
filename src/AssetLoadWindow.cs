/*
 * Drives a loading window that walks the MasterData.AssetData table, downloading each uncached
 * asset bundle. When that is done it can run SoundLoader and then AssetLoader before it finishes.
 * A caller starts it with LoadStart, which reaches the single instance that Awake stored in
 * thisObj and calls Initialize. After that, Update moves a state machine through the download,
 * sound and asset stages, and SetNextStat picks the order. mNowNum counts finished work, while
 * mDispNum follows it one step per frame to animate the gauge. A stalled or failed download sets
 * the static error flag, which freezes Update until SetRetry starts the same bundle again.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// アセットロードウィンドウの制御
/// </summary>
public class AssetLoadWindow : MonoBehaviour
{
	/// <summary>
	/// Stages of the state machine in Update; max means every stage is done and Update takes no
	/// more action.
	/// </summary>
	public enum eLoadStat{
		none = 0,
		download,
		sound,
		asset,
		max
	}

	/// <summary>
	/// Marks the sound or asset stage as skipped; SetNextStat runs a stage only when its level
	/// differs from this value.
	/// </summary>
	private const int LOAD_NONE = -2;

	/// <summary>
	/// Every static accessor reaches the component through this field, so none of them may be
	/// called before Awake has run.
	/// </summary>
	public static GameObject thisObj;

	public GameObject 			gobjOkBtn;

	//ゲージのオブジェクト
	public GameObject 			gobjGauge;
	public GameObject 			gobjMainWindow;

	public float 		mGaugeValue = 0.0f;

	public GameObject 			gobjInfoText;
	public GameObject 			gobjInfoComp;

	//ロードの最大数
	private int 		mMaxNum;
	/// <summary>
	/// Gauge denominator: the row count plus one for each enabled extra stage, e.g. 40 rows with
	/// both stages on gives 42.
	/// </summary>
	private int 		mLoadTotal;
	//ロード済み数
	private int 		mNowNum;
	//表示中の数
	private float		mDispNum;
	/// <summary>
	/// Counts rows handled, whether downloaded, cached or skipped; reaching mMaxNum ends the
	/// download stage.
	/// </summary>
	private int 		mLoadCnt = 0;

	/// <summary>
	/// Current key into AssetData; keys may have gaps, which SetNextKey steps over.
	/// </summary>
	private int 		mLoadOfs = 0;

	private string		mUrl;
	private int 		mVersion;

	public  UILabel textRateNum;
	
	public bool 		mIsActive = false;
	private static bool	mIsLoading = false;
	/// <summary>
	/// True while a WWW is in flight, so Update only watches for a stall; false lets Update choose
	/// the next row.
	/// </summary>
	private static bool	mLoadingWait = false;

	/// <summary>
	/// -1 loads every row; any other value loads only rows whose FirstLoading equals it.
	/// </summary>
	private int			mLoadLevel = -1;
	private bool		mIsWindow;

	//まだ存在しないファイルの数
	private int			mUpdateMax;

	//ダウンロードしたファイル数
	public int			mUpdateNum;

	//アセットロード、サウンドロードのステータス
	private int			mAssetLv;
	private int			mSoundLv;

	//ダウンロードに失敗したか
	private static bool			mIsErrorWindow = false;
	
	//ダウンロードに関わるアセットがすべて入ったら進める
	private eLoadStat	mLoadStat;

	//今のロード進行度
	private static float		mProgress = 0.0f;
	private static float		mProgressCnt = 0.0f;

	private WWW			www;


	//ロードする
	public static void LoadStart(int level = -1,bool isWindow=true,int soundLv=LOAD_NONE,int assetLv=LOAD_NONE)
	{
		thisObj.GetComponent<AssetLoadWindow>().Initialize(level,isWindow,soundLv,assetLv);
	}

	public static bool	IsError()
	{
		return	mIsErrorWindow;
	}
	
	void	Awake()
	{
		thisObj = gameObject;

		thisObj.transform.localPosition = Vector3.zero;

		mGaugeValue = 0.0f;
		mIsLoading = false;
		mLoadingWait = true;
		gobjOkBtn.SetActive(false);
		SetGaugeValue();
		gobjMainWindow.SetActive(false);
	}

	void	Update()
	{
		if( mIsErrorWindow )	return;
	
		// The float is compared after the int converts to float; the display climbs one per frame
		// even when several cached rows finish in a single frame.
		if( mDispNum.CompareTo(mNowNum) < 0 )
		{
			mDispNum += 1;
			SetGaugeValue();

			if( mDispNum.CompareTo( mMaxNum ) == 0 )
			{
				// The OK button appears once the displayed count reaches the asset count, whichever
				// stage the load is in.
				if( mDispNum.CompareTo( mMaxNum ) == 0 || mDispNum.CompareTo( mMaxNum ) > 0 )
				{
					mDispNum = mMaxNum;
					if( mIsWindow )	{
						gobjInfoText.SetActive(false);
						gobjInfoComp.SetActive(true);
						gobjOkBtn.SetActive(true);
					}
				}
			}
		}

		switch( mLoadStat )
		{
		case	eLoadStat.download :
			if( mIsLoading == false )	break;

			if( mLoadingWait )
			{
				// If progress stays the same for 601 frames in a row, the download is treated as
				// failed.
				if( mProgress == www.progress )
				{
					mProgressCnt += 1.0f;
					if( mProgressCnt > 600.0f )
					{
						// LoadAssets is started by reference, so every coroutine on this window is
						// stopped here.
						StopAllCoroutines();
						mIsErrorWindow = true;
						mLoadingWait = false;
						mProgressCnt = 0.0f;
					}

					break;
				}
				mProgress = www.progress;
				mProgressCnt = 0.0f;
				break;
			}
			Utility.Log("LoadStat.download : " + mUrl);
			bool	loadComp=false;
			// A cached row calls SetNextLoad and loops again in the same frame, so a run of cached
			// rows is used up at once; the loop stops at the first row that needs a download.
			do
			{
				loadComp = false;
				if( mLoadLevel != -1 )
				{
					int		fLevel = 0;
					if( MasterData.AssetData.ContainsKey(mLoadOfs) )	fLevel = MasterData.AssetData[mLoadOfs].FirstLoading;
					// Rows for other load levels count as done, so mLoadCnt and the gauge still
					// reach mMaxNum; if the skip runs off the end, the stage changes and Update
					// returns.
					while( fLevel != mLoadLevel )
					{
						mLoadCnt++;
						mNowNum++;
						SetNextKey();
						if( mLoadCnt >= mMaxNum )
						{
							mIsLoading = false;
							SetNextStat();
							return;
						}
						if( MasterData.AssetData.ContainsKey(mLoadOfs) )	fLevel = MasterData.AssetData[mLoadOfs].FirstLoading;
					}
				}
				// A key can be missing here only after SetNextKey ran out of its 500-step search;
				// that row counts as done.
				if( MasterData.AssetData.ContainsKey(mLoadOfs) == false )
				{
					SetNextLoad();
				}
				else
				{
					string pass = MasterData.AssetData[mLoadOfs].AssetRocation;
					string file = MasterData.AssetData[mLoadOfs].AssetName+".unity3d";
					int ver = MasterData.AssetData[mLoadOfs].AssetVersion;
					Utility.Log(file + " : " + ver);
					// GetUpdateFileNum builds the same URL string, so its count of uncached files
					// matches what this stage downloads.
					mUrl = DefineURL.AssetBundleURL + pass + file;
					mVersion = ver;

					if( Caching.IsVersionCached(mUrl,mVersion) )
					{
						SetNextLoad();
						loadComp = true;
						Utility.Log("Chasing : " + mUrl);
					}
					else
					{
						mProgress = -1.0f;
						StartCoroutine( LoadAssets());
					}
					// SetNextLoad may have ended the download stage, and then the loop must stop.
					if( mLoadStat != AssetLoadWindow.eLoadStat.download )	break;
				}
			}while( loadComp );
	
			break;
		// Each extra stage adds one unit to the gauge and to mUpdateNum; resetting its level stops
		// SetNextStat from choosing it again.
		case	eLoadStat.sound :
			if( SoundLoader.isLoadFinished() )
			{
				mSoundLv = LOAD_NONE;
				SetGaugeValue();
				mNowNum++;
				mUpdateNum++;
				SetNextStat();
			}
			break;
		case	eLoadStat.asset :
			if( AssetLoader.IsLoadEnd() )
			{
				mAssetLv = LOAD_NONE;
				SetGaugeValue();
				mNowNum++;
				mUpdateNum++;
				SetNextStat();
			}
			break;
		case	eLoadStat.max :
			break;
		}
	}

	/// <summary>
	/// Chooses the next stage in a fixed order: sound if enabled, then asset, otherwise it finishes
	/// and marks the window inactive.
	/// </summary>
	void	SetNextStat()
	{
		if( mSoundLv != LOAD_NONE )
		{
			SoundLoader.LoadStart(mSoundLv);
			mLoadStat = eLoadStat.sound;
		}
		else if( mAssetLv != LOAD_NONE )
		{
			AssetLoader.LoadStart();
			mLoadStat = eLoadStat.asset;
		}
		else
		{
			SetGaugeValue();
			mIsActive = false;
			mLoadStat = eLoadStat.max;
		}
		Utility.Log("SetNextStat End");
	}

	public void	Initialize(int level,bool isWindow,int soundLv,int assetLv)
	{
		mLoadLevel = level;
		mNowNum = 0;
		mLoadCnt = 0;
		// Starts at -1 so the SetNextKey call at the end lands on the lowest existing key from 0
		// upward.
		mLoadOfs = -1;
		mIsLoading = true;
		mLoadingWait = false;
		mIsActive = true;
		mIsWindow = isWindow;
		mSoundLv = soundLv;
		mAssetLv = assetLv;
		mLoadStat = eLoadStat.download;
		mMaxNum = MasterData.AssetData.Count;
		mLoadTotal = mMaxNum;
		Utility.Log("max = "+mMaxNum);
		if( mSoundLv != LOAD_NONE )	mLoadTotal++;
		if( mAssetLv != LOAD_NONE )	mLoadTotal++;

		if( isWindow )
		{
			gobjInfoText.SetActive(true);
			gobjInfoComp.SetActive(false);
			gobjMainWindow.SetActive(true);
		}

		SetNextKey();
	}

	public void	View()
	{
		gobjInfoText.SetActive(true);
		gobjMainWindow.SetActive(true);
		gobjGauge.SetActive(true);
		gobjInfoComp.SetActive(false);
	}

	void	SetGaugeValue()
	{
		// The zero check skips the division while nothing is shown, as in Awake before mLoadTotal
		// is set; e.g. 21 of 42 gives 0.5 and the label "50".
		mGaugeValue = (mDispNum != 0) ? mDispNum / mLoadTotal : 0.0f;

		textRateNum.text = ((int)(mGaugeValue*100)).ToString();

		UISlider uislder = gobjGauge.GetComponent<UISlider>();

		uislder.sliderValue = mGaugeValue;
	}

	private void OnLoadOk()
	{
		mIsActive = false;
		gobjMainWindow.SetActive(false);
	}

	//ダウンロード数の取得
	public static int	GetUpdate(int level=-1)	{return thisObj.GetComponent<AssetLoadWindow>().GetUpdateFileNum(level);}

	public static int	GetUpdateNum()	{return thisObj.GetComponent<AssetLoadWindow>().mUpdateNum;}

	public static bool	IsActive()					{ return thisObj.GetComponent<AssetLoadWindow>().mIsActive;}
	public static float	GetDownloadLen()			{ return thisObj.GetComponent<AssetLoadWindow>().mGaugeValue;}

	public static void SetView()
	{
		thisObj.GetComponent<AssetLoadWindow>().View();
	}

	public static float	GetUpdateValue()
	{
		return thisObj.GetComponent<AssetLoadWindow>().GetUpdateNowValue();
	}

	/// <summary>
	/// Restarts the download of the current mUrl and mVersion; clearing the flags lets Update run
	/// again and the stall check start fresh.
	/// </summary>
	public static void SetRetry()
	{
		mProgress = -1.0f;
		mIsErrorWindow = false;
		mLoadingWait = false;
		thisObj.GetComponent<AssetLoadWindow>().RetryLoad();
	}
	private void RetryLoad()
	{
		StartCoroutine( LoadAssets());
	}

	/// <summary>
	/// On a WWW error the row stays current, so SetRetry downloads it again. On success,
	/// Unload(false) frees the loaded bundle but keeps the cached copy for later
	/// LoadFromCacheOrDownload calls.
	/// </summary>
	private IEnumerator LoadAssets()
	{
		if( Caching.IsVersionCached( mUrl, mVersion ) )
		{
			SetNextLoad();
			yield break;
		}
		while(mIsErrorWindow)	yield return false;

		while (!Caching.ready)
			yield return null;
		
		www = WWW.LoadFromCacheOrDownload (mUrl, mVersion);
		mLoadingWait = true;
		yield return www;
		
		if (www.error != null)
		{
			Utility.Log("Download error:" + www.error );
			Utility.Log(mUrl);
			mIsErrorWindow = true;
			yield break;
		}
		
		SetNextLoad();
		mUpdateNum++;
		AssetBundle bundle = www.assetBundle;
		// Unload the AssetBundles compressed contents to conserve memory
		bundle.Unload(false);
		www.Dispose();
	
		Utility.Log("Download success:" + mUrl );
	}
	
	//プライベート
	private	void	SetNextLoad()
	{
		mLoadCnt++;
		mLoadingWait = false;
		SetNextKey();
		if( mLoadCnt >= mMaxNum )
		{
			mIsLoading = false;
			SetNextStat();
		}
		mNowNum++;
	}
	
	/// <summary>
	/// Scans at most 500 keys ahead; if none exists, mLoadOfs is left on a missing key.
	/// </summary>
	private	void	SetNextKey()
	{
		for( int i=0;i<500;i++ )
		{
			mLoadOfs++;
			if( MasterData.AssetData.ContainsKey(mLoadOfs) )	return;
		}
	}
	
	/// <summary>
	/// cnt counts only existing keys, so the loop ends once every row is seen, or at the first gap
	/// past key 500; the result is stored for GetUpdateNowValue.
	/// </summary>
	private	int	GetUpdateFileNum(int level)
	{
		int		num=0;
		int		cnt;
		int		c=0;
		for( cnt=0;cnt<MasterData.AssetData.Count;c++ )
		{
			if( MasterData.AssetData.ContainsKey(c) == false )
			{
				if( c > 500 )	break;
				continue;
			}
			cnt++;
			if( level != -1 )
			{
				if( MasterData.AssetData[c].FirstLoading != level )	continue;
			}
			string strFile = MasterData.AssetData[c].AssetRocation;
			string strAsset = MasterData.AssetData[c].AssetName+".unity3d";
			int aAsset      = MasterData.AssetData[c].AssetVersion;
			if( Caching.IsVersionCached( DefineURL.AssetBundleURL+strFile+strAsset, aAsset ) == false )	num++;
		}
		mUpdateMax = num;
		Utility.Log("updateNum = "+num);
		return	mUpdateMax;
	}
	
	/// <summary>
	/// Example: 8 uncached files and both stages on gives a denominator of 10, so 5 finished items
	/// return 0.5.
	/// </summary>
	private	float	GetUpdateNowValue()
	{
		if( mUpdateNum == 0 )	return 0.0f;
		int		addNum = 0;
		if( mSoundLv != LOAD_NONE )	addNum++;
		if( mAssetLv != LOAD_NONE )	addNum++;
		return	(float)mUpdateNum / (mUpdateMax + addNum);
	}
}
