/*
 * Wraps a native sound library through P/Invoke and keeps two static registries, one for
 * background music (BGM) and one for sound effects (SE), each keyed by string id. Awake keeps one
 * tagged instance alive across scenes, starts the native system, creates the empty dictionaries
 * and initializes the SoundLoader on the same object. The load methods copy bank bytes into
 * unmanaged memory, register them to get a bank id, and store a SoundData entry; the play methods
 * create sound index 0 from a bank and start it. Update finishes deferred BGM requests once the
 * loader is idle and steps the fade of the current BGM volume. On quit, ReleaseAll stops the
 * sounds, removes the banks and frees the unmanaged copies before the native system is released.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class SoundDrv : MonoBehaviour {
	#region[SoundCToCs]

	#region[const]
	/// <summary>
	/// UnregisterBank skips a bank id of zero; the registration paths in this class use -1 as their
	/// own failure value instead.
	/// </summary>
	public const int INVALID_BANK_ID = 0;
	/// <summary>
	/// PlaySound treats a created sound id of zero as failure, returning 0 without starting
	/// anything.
	/// </summary>
	public const int INVALID_SOUND_ID = 0;
	public const string INVALID_STR_ID = "";
	#endregion

	#region[Method]
	//-Default Method

	[DllImport("sdlib_android")]
	private static extern int SdSoundSystem_Create(string config);
	[DllImport("sdlib_android")]
	private static extern void SdSoundSystem_Release();
	[DllImport("sdlib_android")]
	private static extern int SdSoundSystem_Suspend();
	[DllImport("sdlib_android")]
	private static extern int SdSoundSystem_Resume();
	/// <summary>
	/// InitializePlugin starts both timers with the same 16 ms interval and default priority.
	/// </summary>
	[DllImport("sdlib_android")]
	private static extern void SdSoundSystem_StartTimerMSEC(int intervalTimeMSec, int priority);
	[DllImport("sdlib_android")]
	private static extern void SdSoundSystem_StartTimerVSYNC(int intervalTimeMSec, int priority);

	//-BankId
	[DllImport("sdlib_android")]
	private static extern int SdSoundSystem_AddData(System.IntPtr scdBin);
	[DllImport("sdlib_android")]
	private static extern int SdSoundSystem_RemoveData(int bankID);
	[DllImport("sdlib_android")]
	private static extern int SdSoundSystem_CreateSound(int bankID, int soundIndex);

	//-SoundCtrl
	[DllImport("sdlib_android")]
	private static extern int SdSoundSystem_SoundCtrl_Start(int soundID, int transTimeMSec);
	[DllImport("sdlib_android")]
	private static extern void SdSoundSystem_SoundCtrl_Stop(int soundID, int transTimeMSec);
	[DllImport("sdlib_android")]
	private static extern int SdSoundSystem_SoundCtrl_IsExist(int soundID);
	[DllImport("sdlib_android")]
	private static extern void SdSoundSystem_SoundCtrl_SetPause(int soundID, int pauseOn, int transTimeMSec);
	[DllImport("sdlib_android")]
	private static extern int SdSoundSystem_SoundCtrl_IsPaused(int soundID);
	[DllImport("sdlib_android")]
	private static extern void SdSoundSystem_SoundCtrl_SetVolume(int soundID, float volume, int transTimeMSec);
	[DllImport("sdlib_android")]
	private static extern float SdSoundSystem_SoundCtrl_GetVolume(int soundID);
	[DllImport("sdlib_android")]
	private static extern void SdSoundSystem_SoundCtrl_SetPitch(int soundID, float pitch, int transTimeMSec);
	[DllImport("sdlib_android")]
	private static extern void SdSoundSystem_SoundCtrl_SetPanning(int soundID, float panning, int transTimeMSec);
	#endregion
	#endregion

	#region [Define]
	/// <summary>
	/// One registered bank: its native bank id, the last sound id created from it, the pointer to
	/// its unmanaged byte copy, and the BGM fade state that Update steps. An id of -1 means unset,
	/// which ReleaseAll relies on to skip entries.
	/// </summary>
	public class SoundData {
		public SoundData() {
			id = -1;
			bankId = -1;
			soundId = -1;
			volume = 1;
			isFadeVol = false;
			scdBin = IntPtr.Zero;
		}
		/// <summary>
		/// Set to true just before an entry is added; a failed registration never adds an entry, so
		/// stored entries always hold true.
		/// </summary>
		public bool enable;
		public int id; //-CSVID
		public int bankId;	//-CRI部分の管理‚中に作られるもの
		public int soundId;	//-CRI部分の管理‚中に作られるもの
		public System.IntPtr scdBin;	//-CRI部分の管理‚中に作られるもの
		public bool isFadeVol;	//-フェード中フラグ
		/// <summary>
		/// Only the fade in Update changes this; PlayBgm and ChangeBgmOnOff set the native volume
		/// directly without touching it.
		/// </summary>
		public float volume;	//-現在のvolume
		public float targetVol;	//-ターゲットvolume
		/// <summary>
		/// Subtracted from volume once per frame: positive fades down, negative fades up.
		/// </summary>
		public float volSpeed;	//-volume変化量
	}
	#endregion
	#region[Field]
	/// <summary>
	/// Makes InitializePlugin and FinalizePlugin take effect once each per start/stop pairing.
	/// </summary>
	private static bool m_isInitialized = false;
	/// <summary>
	/// Native id of the BGM sound most recently started by PlayBgm; Update sends fade volumes to it
	/// and IsPlaying polls it. StopBgm does not reset it.
	/// </summary>
	private static int mPlaySoundId = -1;
	#endregion
	#region[Property]
	/// <summary>
	/// Null until the surviving instance's Awake runs; some methods check for null, others index
	/// directly and need Awake first.
	/// </summary>
	public static Dictionary<string, SoundData> bgmList = null;
	public static Dictionary<string, SoundData> seList = null;
	/// <summary>
	/// Key into bgmList of the current BGM, or empty when none; PlayBgm sets it and StopBgm clears
	/// it.
	/// </summary>
	private static string playBgmId = string.Empty;
	/// <summary>
	/// Set by PlayBgmOnLoad and consumed by Update once the loader reports it is not loading.
	/// </summary>
	private static bool mBgmRequest = false;
	#endregion

	/// <summary>
	/// Unmanaged buffer from the most recent RegisterBank call; each load method copies it into its
	/// new entry right after registering.
	/// </summary>
	private static IntPtr m_scdBin = IntPtr.Zero;

	/// <summary>
	/// When more than one object carries the SoundDrv tag, this one is destroyed, so only the first
	/// survives scene loads. The surviving branch needs a SoundLoader component on the same
	/// GameObject.
	/// </summary>
	void Awake() {
		Utility.Log("SoundDrvAwake");
		GameObject[] instance = GameObject.FindGameObjectsWithTag("SoundDrv");

		if(instance.Length > 1)
		{
			Destroy(this.gameObject);
			Utility.Log("SoundDrvDestroy");
		}
		else 
		{
			DontDestroyOnLoad(gameObject);
			InitializePlugin();
			
			seList = new Dictionary<string, SoundDrv.SoundData>();
			bgmList = new Dictionary<string, SoundDrv.SoundData>();
			//-ロードクラス用
			gameObject.GetComponent<SoundLoader>().Initialize();
		}
	}

	/// <summary>
	/// Registers one SE bank under id. An id already present is skipped, and a failed registration
	/// leaves seList unchanged. Call after Awake has created seList.
	/// </summary>
	public static void Initialize_LoadSe(TextAsset se, string id) {
		if(seList != null && seList.ContainsKey(id)) {
			return;
		}

		int seBankId = RegisterBank(se);
		Utility.Log(se + " : " + seBankId);
		SoundData seData = new SoundData();
		seData.enable = false;
		if(seBankId == -1)
			return;
		
		seData.enable = true;
		seData.bankId = seBankId;
		seData.scdBin = m_scdBin;
		seList.Add(id, seData);
		Utility.Log("Initialize_LoadSe : " + id);
	}
	/// <summary>
	/// Coroutine that reads the index asset "IdxRes_Sound" plus a two-digit id (id 3 gives
	/// "IdxRes_Sound03"). For each row's strId it loads strId + ".akb.bytes" from the same bundle
	/// and registers it. Each asset load yields, so the pass spans several frames. Ids already in
	/// seList are skipped before their load. A missing index ends the coroutine with nothing
	/// loaded.
	/// </summary>
	public static IEnumerator Initialize_LoadSe2(AssetBundle bundle, int id) {
		AssetBundleRequest request = null;
		request = bundle.LoadAssetAsync("IdxRes_Sound" + id.ToString("00"), typeof(TextAsset));
		yield return request;
		TextAsset idxResLoad = request.asset as TextAsset;
		if(idxResLoad == null) {

			yield break;
		}
		
		IdxResCS.File<IdxResCS.Sound_SeData00> idxResSound = new IdxResCS.File<IdxResCS.Sound_SeData00>(idxResLoad.bytes);
		for(int i = 0; i<idxResSound.Count; i++) {
			SoundDrv.SoundData dataTmp = new SoundDrv.SoundData();
			string strId = idxResSound[i][0].strId;
			string seStr = strId + ".akb.bytes";
			if(seList.ContainsKey(strId)) {
				continue;
			}

			request = bundle.LoadAssetAsync(seStr, typeof(TextAsset));
			yield return request;
			TextAsset loadSe = request.asset as TextAsset;
			// loadSe is null when the asset is absent; RegisterBank then returns -1 and the row is
			// skipped.
			int bank = RegisterBank(loadSe);
			dataTmp.enable = false;
			if(bank == -1) {
				continue;
			}
			dataTmp.enable = true;
			dataTmp.bankId = bank;
			dataTmp.scdBin = m_scdBin;
			seList.Add(strId, dataTmp);
		}
	}

	/// <summary>
	/// Returns false before Awake has created bgmList; SoundLoader uses it to avoid fetching a BGM
	/// that is already registered.
	/// </summary>
	public static bool ContainBgmKey(string id) {
		if(bgmList == null) {
			return false;
		}

		return bgmList.ContainsKey(id);
	}
	/// <summary>
	/// Same rules as Initialize_LoadSe, for bgmList; SoundLoader.LoadBgmAsset calls this after
	/// fetching one BGM bundle.
	/// </summary>
	public static void Initialize_LoadBgm(TextAsset bgm, string id) {
		if(bgmList != null && bgmList.ContainsKey(id)) {
			return;
		}
		int bankId = RegisterBank(bgm);
		SoundData data = new SoundData();
		data.enable = false;
		if(bankId == -1)
			return;
		
		data.enable = true;
		data.bankId = bankId;
		data.scdBin = m_scdBin;
		bgmList.Add(id, data);
		data = null;
	}
	/// <summary>
	/// Reads the index "IdxRes_Bgm" plus a two-digit id from the bundle. Each listed BGM is loaded
	/// by the path strId + ".akb" through Resources, using the string overload of RegisterBank, not
	/// from the bundle.
	/// </summary>
	public static void Initialize_LoadBgm(AssetBundle bundle, int id) {
		AssetBundleRequest request = null;
		request = bundle.LoadAssetAsync("IdxRes_Bgm" + id.ToString("00"), typeof(TextAsset));
		TextAsset idxResLoad = request.asset as TextAsset;
		
		IdxResCS.File<IdxResCS.BgmData> idxResBgmData = new IdxResCS.File<IdxResCS.BgmData>(idxResLoad.bytes);
		for(int i = 0; i<idxResBgmData.Count; i++) {
			SoundDrv.SoundData dataTmp = new SoundDrv.SoundData();
			string strId = idxResBgmData[i][0].strId;
			if(bgmList != null && bgmList.ContainsKey(strId)) {
				continue;
			}
			string seStr = strId + ".akb";
			int bank = RegisterBank(seStr);
			dataTmp.enable = false;
			if(bank == -1) {
				continue;
			}
			dataTmp.enable = true;
			dataTmp.bankId = bank;
			dataTmp.scdBin = m_scdBin;
			bgmList.Add(strId, dataTmp);
		}

	}

	/// <summary>
	/// Creates the native system with an empty config string. A negative result logs and returns
	/// false with m_isInitialized still false, so a later call tries again.
	/// </summary>
	private static bool InitializePlugin() {
		if(m_isInitialized) {
			return true;
		}
		int result = SdSoundSystem_Create(string.Empty);
		if(result < 0) {
			Utility.Log("Initialize error");
			return false;
		}
		int intervalTImeMSec = 16;
		int priority = -1;//defaultの優先度を使うには-1を渡します。
		SdSoundSystem_StartTimerMSEC(intervalTImeMSec, priority);
		SdSoundSystem_StartTimerVSYNC(intervalTImeMSec, priority);
		m_isInitialized = true;
		Utility.Log("SdSoundSystem_InitializePlugin");
		return true;
	}

	/// <summary>
	/// Does nothing unless InitializePlugin succeeded.
	/// </summary>
	private static void FinalizePlugin() {
		if(!m_isInitialized) {
			return;
		}
		SdSoundSystem_Release();
		m_isInitialized = false;
	}

	/// <summary>
	/// Public entry to the same start-up that Awake performs; repeat calls return early.
	/// </summary>
	public static void Initialize() {
		InitializePlugin();
	}

	/// <summary>
	/// A pending PlayBgmOnLoad request is played from QuestResData.bgm as soon as the loader is
	/// idle, then cleared.
	/// </summary>
	void Update() {
		if(mBgmRequest && SoundLoader.isBgmLoadEnd()) {
			PlayBgm(QuestResData.bgm);
			mBgmRequest = false;
		}

		//-BgmフェードVol
		if(playBgmId != string.Empty && bgmList[playBgmId].isFadeVol) {
			// Fade step. The sign of volSpeed decides which crossing ends the fade, and volume is
			// clamped to targetVol. Example: volume 1, target 0.4, 60 frames gives volSpeed 0.01,
			// reaching 0.4 after about 60 frames. With volSpeed 0 the upward check passes at once
			// and the fade ends on the first frame.
			bgmList[playBgmId].volume -= bgmList[playBgmId].volSpeed;
			if(bgmList[playBgmId].volSpeed > 0) {
				if(bgmList[playBgmId].volume <= bgmList[playBgmId].targetVol) {
					bgmList[playBgmId].isFadeVol = false;
					bgmList[playBgmId].volume = bgmList[playBgmId].targetVol;
				}
			} else {
				if(bgmList[playBgmId].volume >= bgmList[playBgmId].targetVol) {
					bgmList[playBgmId].isFadeVol = false;
					bgmList[playBgmId].volume = bgmList[playBgmId].targetVol;
				}
			}

			// Each frame's value goes to the native sound with a 30 ms transition.
			SdSoundSystem_SoundCtrl_SetVolume(mPlaySoundId, bgmList[playBgmId].volume, 30);
		}
	}

	public static string GetNowBgmId() {
		return playBgmId;
	}

	/// <summary>
	/// Builds the key as "plusp_bgm" plus a three-digit id, so 7 gives "plusp_bgm007".
	/// </summary>
	public static void PlayBgm(int id) {
		if(id == mPlaySoundId) {
			return;
		}

		PlayBgm("plusp_bgm" + id.ToString("000"));
	}
	///<summary>
	/// Play Bgm On Load
	/// CRI Load Is Async For Android
	///</summary>
	public static void PlayBgmOnLoad(int id) {
		SoundLoader.LoadBgm(id);
		string name = "plusp_bgm" + id.ToString("000");
		QuestResData.bgm = name;
		mBgmRequest = true;
	}
	/// <summary>
	/// Ignores unknown ids and the id already current. Otherwise it stops the current BGM and
	/// starts sound index 0 of the bank. The id becomes current only if the native side reports the
	/// sound exists. With the BGM option off it still plays, at volume 0, so ChangeBgmOnOff can
	/// raise it later.
	/// </summary>
	public static void PlayBgm(string id) {
		if(bgmList == null) {
			return;
		}

		if(bgmList.Count == 0) {
			return;
		}

		if(!bgmList.ContainsKey(id)) {
			return;
		}
		if(id == playBgmId) {
			return;
		}

		Utility.Log("PlayBgm : " + id);

		StopBgm();
		SoundDrv.SoundData data = bgmList[id];
		int bankId = data.bankId;
		if(bankId == -1) {
			Utility.Log("SoundDrv Play BankId " + bankId);
		}
		int soundId = PlaySound(bankId, 0, 0);
		// The entry keeps the new sound id so StopBgm and ChangeBgmOnOff can address it.
		data.soundId = soundId;
		if(SdSoundSystem_SoundCtrl_IsExist(soundId) == 0) {
			Utility.Log("SoundExist");
			return;
		}
		playBgmId = id;
		mPlaySoundId = soundId;

		//-Option BGM 
		Utility.Log("PlayBgm : " + SdSoundSystem_SoundCtrl_GetVolume(soundId));
		if(!MenuCommon.Option.BgmOn) {
			SdSoundSystem_SoundCtrl_SetVolume(soundId, 0, 0);
			Utility.Log("PlayBgm : Volume 0");
		}
	}

	/// <summary>
	/// Sets the current BGM to 1 or 0 per the option over 30 ms; SoundData.volume and any running
	/// fade are left as they are.
	/// </summary>
	public static void ChangeBgmOnOff() {
		if(playBgmId == string.Empty) {
			return;
		}
		int soundId = bgmList[playBgmId].soundId;
		float vol = MenuCommon.Option.BgmOn ? 1 : 0;
		SdSoundSystem_SoundCtrl_SetVolume(soundId, vol, 30);
	}

	/// <summary>
	/// A null Option counts as SE on. Each call creates a new sound instance, and the entry keeps
	/// only the latest id, which is the one StopSe stops.
	/// </summary>
	public static void PlaySe(string id) {
		if(seList == null) {
			return;
		}

		if(MenuCommon.Option != null && !MenuCommon.Option.SeOn) {
			return;
		}
		if(!seList.ContainsKey(id)) {
			Utility.Log("PlaySe : " + id + " is none");
			return;
		}

		SoundData data = seList[id];
		int bankId = data.bankId;
		if(bankId == -1) {
			Utility.Log("SoundDrv Play BankId " + bankId);
		}
		int soundId = PlaySound(bankId, 0, 0);
		data.soundId = soundId;
		if(SdSoundSystem_SoundCtrl_IsExist(soundId) == 0) {
			Utility.Log("SoundExist");
			return;
		}
	}

	/// <summary>
	/// An empty id means the current BGM. The sound stops at once (0 ms), and playBgmId is cleared
	/// even when another id was passed.
	/// </summary>
	public static void StopBgm(string id="") {
		if(playBgmId == string.Empty) {
			return;
		}
		if(id == string.Empty) {
			id = playBgmId;
		}
		int nowId = bgmList[id].soundId;
		if(nowId == -1) {
			return;
		}
		SdSoundSystem_SoundCtrl_Stop(nowId, 0);
		playBgmId = string.Empty;
	}

	/// <summary>
	/// Looks the id up directly, so it must already be registered in seList.
	/// </summary>
	public static void StopSe(string id) {
		int nowId = seList[id].soundId;
		if(nowId == -1) {
			return;
		}
		SdSoundSystem_SoundCtrl_Stop(nowId, 0);
	}
	
	/// <summary>
	/// Returns false only before any BGM has started; otherwise it asks the native side whether
	/// that sound still exists.
	/// </summary>
	public static bool IsPlaying() {
		if(mPlaySoundId == -1) {
			return false;
		}
		return (0 != SdSoundSystem_SoundCtrl_IsExist(mPlaySoundId));
	}

	///<summary>
	/// tagVol : 0~1
	/// frame : def 60 Frames
	///</summary>
	public static void SetFadeVolume(float tagVol, int frame = 60) {
		if(!MenuCommon.Option.BgmOn) {
			return;
		}
		if(!m_isInitialized) {
			return;
		}

		if(playBgmId == string.Empty) {
			return;
		}
		bgmList[playBgmId].isFadeVol = true;
		float nowVol = bgmList[playBgmId].volume;
		bgmList[playBgmId].targetVol = tagVol;
		float speed = (nowVol - tagVol) / frame;
		bgmList[playBgmId].volSpeed = speed;
	}

	///<summary>
	/// GameEnd Release CRI Memory
	///</summary>
	public static void ReleaseAll() {

		// For every entry in both lists, stops its sound, removes its bank and frees its buffer.
		// Each field is reset before its release, so a second call finds nothing left to release.
		// Both lists must exist.
		foreach(SoundData sd in seList.Values) {
			int soundId = sd.soundId;
			if(soundId != -1) {
				sd.soundId = -1;
				SdSoundSystem_SoundCtrl_Stop(soundId, 0);
			}
			int bankId = sd.bankId;
			if(bankId != -1) {
				sd.bankId = -1;
				UnregisterBank(bankId);
			}
			System.IntPtr scdBin = sd.scdBin;

			if(scdBin != System.IntPtr.Zero) {
				sd.scdBin = System.IntPtr.Zero;
				UnregisterScdBin(scdBin);
			}

		}

		foreach(SoundData sd in bgmList.Values) {
			int soundId = sd.soundId;
			if(soundId != -1) {
				sd.soundId = -1;
				SdSoundSystem_SoundCtrl_Stop(soundId, 0);
			}
			int bankId = sd.bankId;
			if(bankId != -1) {
				sd.bankId = -1;
				UnregisterBank(bankId);
			}
			System.IntPtr scdBin = sd.scdBin;

			if(scdBin != System.IntPtr.Zero) {
				sd.scdBin = System.IntPtr.Zero;
				UnregisterScdBin(scdBin);
			}

		}
	}

	/// <summary>
	/// Loads a TextAsset from Resources, returning -1 if absent. Copies its bytes into newly
	/// allocated unmanaged memory and passes that pointer to the native side. The buffer is not
	/// freed here: the pointer is left in m_scdBin for the caller to store, and only ReleaseAll
	/// frees it.
	/// </summary>
	private static int RegisterBank(string resourceID) {
		TextAsset ta = Resources.Load(resourceID) as TextAsset;
		if(null == ta) {
			return -1;
		}
		byte[] bytes = ta.bytes;
		System.IntPtr scdBin = Marshal.AllocHGlobal(ta.bytes.Length);
		Marshal.Copy(bytes, 0, scdBin, ta.bytes.Length);
		// The native return is passed through unchanged; only a missing asset makes this method
		// return -1.
		int bankId = SdSoundSystem_AddData(scdBin);

		m_scdBin = scdBin;
		return bankId;
	}

	/// <summary>
	/// Same steps as the string overload, for an asset the caller has already loaded.
	/// </summary>
	private static int RegisterBank(TextAsset ta) {
		if(null == ta) {
			return -1;
		}
		byte[] bytes = ta.bytes;
		System.IntPtr scdBin = Marshal.AllocHGlobal(ta.bytes.Length);
		Marshal.Copy(bytes, 0, scdBin, ta.bytes.Length);
		int bankId = SdSoundSystem_AddData(scdBin);

		m_scdBin = scdBin;
		return bankId;
	}

	/// <summary>
	/// Skips INVALID_BANK_ID (0).
	/// </summary>
	private static void UnregisterBank(int bankId) {
		if(bankId != INVALID_BANK_ID) {
			SdSoundSystem_RemoveData(bankId);
		}
	}

	/// <summary>
	/// Assigning Zero here changes only the local parameter; ReleaseAll clears its own field before
	/// calling.
	/// </summary>
	private static void UnregisterScdBin(System.IntPtr scdBin) {
		if(System.IntPtr.Zero != scdBin) {
			Marshal.FreeHGlobal(scdBin);
			scdBin = System.IntPtr.Zero;
		}
	}

	/// <summary>
	/// When creation returns 0 nothing is started; otherwise timeSec is passed through as the start
	/// transition in milliseconds.
	/// </summary>
	private static int PlaySound(int bankId, int soundIndex, int timeSec) {
		int soundId = SdSoundSystem_CreateSound(bankId, soundIndex);
		if(soundId == INVALID_SOUND_ID) {
			return 0;
		}
		SdSoundSystem_SoundCtrl_Start(soundId, timeSec);
		return soundId;
	}

	/// <summary>
	/// The native system is suspended when the app pauses and resumed when it returns.
	/// </summary>
	public void OnApplicationPause(bool pause) {
		if(pause) {
			SdSoundSystem_Suspend();
		} else {
			SdSoundSystem_Resume();
		}

	}

	/// <summary>
	/// Banks and buffers are released before the native system is torn down.
	/// </summary>
	public void OnApplicationQuit() {
		Utility.Log("OnApplicationQuit");
		ReleaseAll();
		FinalizePlugin();
		m_isInitialized = false;
	}

}
