/*
 * Downloads asset bundle content for up to five party members and keeps it in the static charaData
 * slots. Each slot walks a chain of load states, charaTex, weaponTex, weaponEffect, attackAnim,
 * then none. Update picks the first enabled slot with work, sets the shared URL, version and asset
 * name for its step, and starts LoadAssets, which stores the assets and advances the slot. Update
 * starts a new load only while mIsLoading is false, since all loads share these statics.
 * LoadRequestAll and LoadRequestWeapon reset a slot and ask Update to abort the running load. A
 * separate support request fills supportMaterial from the character bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CharacterLoader : MonoBehaviour {
	private string		dayPath = "20130925/";
	public enum	eLoadStat{
		none = 0,
		charaTex,
		weaponTex,
		weaponEffect,
		attackAnim,
		supportMemoria,
		max,
	};
	/// <summary>
	/// Jobs whose weapon kind Update replaces: JID_REDXIII and JID_CHOCOBO use kind 23, JID_BARRETT
	/// uses kind 17, and each uses weapon id 0. LoadAssets repeats part of this.
	/// </summary>
	private const int JID_REDXIII			= 42;
	private const int JID_BARRETT			= 92;
	private const int JID_CHOCOBO			= 445;
	/// <summary>
	/// Slot index that the running LoadAssets writes into; Update sets it just before starting the
	/// coroutine.
	/// </summary>
	private static int	mActiveId			= -1;

	/// <summary>
	/// Loaded assets of one party member. loadStat names the next step still to load, and is none
	/// when the chain is done.
	/// </summary>
	public class	CharaData {
		public eLoadStat loadStat;
		public GameObject attackAnim;
		public GameObject attackAnimW;
		public Material baseMaterial;
		public GameObject weaponEffect;
		public Material weaponMaterial;
		public Material skill_011_Iai;
		public Material skill_015_Charge;
		public Material skill_022_Dance;
		public Material skill_026_Arithmetic;
		public Material skill_033_Mystery;
		public Material skill_042_Homeru;
		public Material skill_046_CatchOut;
		public Material skill_048_Meikyo;

		public CharaData(){
			loadStat = eLoadStat.none;
			attackAnim = null;
			attackAnimW = null;
			baseMaterial = null;
			weaponMaterial = null;
			skill_011_Iai = null;
			skill_015_Charge = null;
			skill_022_Dance = null;
			skill_026_Arithmetic = null;
			skill_033_Mystery = null;
			skill_042_Homeru = null;
			skill_046_CatchOut = null;
			skill_048_Meikyo = null;
		}
	};

	/// <summary>
	/// Five slots, created by Initialize and read with the same index as GameResData.player.
	/// </summary>
	public static CharaData[] charaData;
	
	/// <summary>
	/// One material per support slot. LoadSupportMemoria replaces the array, and slots that the
	/// load skips stay null.
	/// </summary>
	public static Material[] supportMaterial;
	private static bool supportReq = false;

	static string			mFileName;	// ロードしたいファイル名
	static string			mUrl;
	static eLoadStat		mLoadStat;
	static int				mVersion;
	
	static bool				mIsLoading;
	static bool				mStopReq;
	/// <summary>
	/// Bundle of the running load, kept so that an aborted load can still unload it.
	/// </summary>
	static AssetBundle		mBundle;
	
	/// <summary>
	/// The tag search finds this object too, so more than one result means a copy already exists
	/// and this one removes itself. The survivor persists across scenes and starts with fresh
	/// slots.
	/// </summary>
	void Start()
	{
		GameResData.PlayerWorkInit();
		
		GameObject[] obj = GameObject.FindGameObjectsWithTag("CharaLoader");
		if (obj.Length > 1)
		{
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad( gameObject );
		Initialize ();
	}

	public static void Initialize(){
		charaData = new CharaData[5];

		for(int i=0; i<charaData.Length; i++ ){
			charaData[i]  = new CharaData();
		}
	}

	public static void AllLoad(){
		for(int i=0; i<charaData.Length; i++){
			// プレイヤーパーティにいない場合は処理しない
			if(!GameResData.player[i].enable){
				continue;
			}
			LoadRequestAll(i);
		}
	}

	/// <summary>
	/// Restarts a slot from charaTex and clears its references so stale assets are not read. Skill
	/// materials are left to be overwritten by the next charaTex step.
	/// </summary>
	public static void LoadRequestAll(int id){
		charaData[id].loadStat = eLoadStat.charaTex;
		charaData[id].baseMaterial = null;
		charaData[id].weaponMaterial = null;
		charaData[id].weaponEffect = null;
		charaData[id].attackAnim = null;
		charaData[id].attackAnimW = null;

		// Aborts whatever load is running on the next Update, even one for another slot. A slot's
		// loadStat advances only after its step finishes, so that step is simply run again.
		mStopReq = true;
	}
	/// <summary>
	/// Like LoadRequestAll, but keeps the base and skill materials and restarts at weaponTex.
	/// </summary>
	public static void LoadRequestWeapon(int id){
		charaData[id].loadStat = eLoadStat.weaponTex;
		charaData[id].weaponMaterial = null;
		charaData[id].weaponEffect = null;
		charaData[id].attackAnim = null;
		charaData[id].attackAnimW = null;

		mStopReq = true;
	}
	public static CharaData GetData(int id){
		return charaData[id];
	}
	/// <summary>
	/// True while the slot has any step pending, whether or not the member is enabled.
	/// </summary>
	public static bool IsLoading(int id){
		return ! ( charaData[id].loadStat == eLoadStat.none );
	}
	public static bool IsLoading(){
		for(int i=0; i<charaData.Length; i++){
			if(!GameResData.player[i].enable){
				continue;
			}
			if(charaData[i].loadStat != eLoadStat.none){
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Checks every existing slot without consulting GameResData.player, so pending work of
	/// disabled members counts here.
	/// </summary>
	public static bool IsLoading2()
	{
		for(int i=0; i<charaData.Length; i++){
			if( charaData[i] == null ){
				continue;
			}
			if(charaData[i].loadStat != eLoadStat.none){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Only the request is set here. Update starts the load on a later frame, once no other load
	/// is running.
	/// </summary>
	public static void LoadSupportMemoria()
	{
		supportMaterial = new Material[5];
		supportReq = true;
	}
	
	/// <summary>
	/// Returns null before the first support request, and for slots that the support load skipped.
	/// </summary>
	public static Material GetSupportMemoria( int id )
	{
		if( supportMaterial == null ){
			return null;
		}
		
		return supportMaterial[id];
	}
	
	public static bool IsLoadState(){
		return mIsLoading;
	}
	


	/// <summary>
	/// The order matters. A pending support request wins and ends the frame. An abort request is
	/// handled before the busy check, so a new step can start in the same frame. Then the first
	/// enabled slot with work is loaded.
	/// </summary>
	void Update () {
		
		// The support load waits until no load is running, because LoadAssets uses shared statics.
		if( supportReq && !mIsLoading )
		{
			// Support materials come from the character texture bundle. mFileName is not set
			// because LoadAssets builds each support name itself.
			string dayPath = AssetLoader.GetDayPath("CharaBasicMaterialPack");
			string fileName = "character/" + dayPath + "CharaBasicMaterialPack";
			mVersion = AssetLoader.GetAssetVersion("CharaBasicMaterialPack");
			mUrl = DefineURL.AssetBundleURL + fileName + ".unity3d";
			mLoadStat = eLoadStat.supportMemoria;
			
			StartCoroutine(
				"LoadAssets"
			);
			
			supportReq = false;
			return;
		}
		
		// 途中でジョブが変わったらロードを中止する
		if(mStopReq){
			if(mIsLoading)
			{
				StopCoroutine("LoadAssets");
			}
			// Unload(false) frees the bundle but leaves assets already loaded from it usable.
			if(mBundle != null){
				mBundle.Unload( false );
				mBundle = null;
			}
			
			mIsLoading = false;
			mStopReq = false;
		}
		if(mIsLoading){
			return;
		}
				
		for(int i=0; i<charaData.Length; i++){
			// プレイヤーパーティにいない場合は処理しない
			if(!GameResData.player[i].enable){
				continue;
			}
			if(charaData[i].loadStat == eLoadStat.none){
				continue;
			}
			
			// ロードに必要な情報が揃うまで処理しない
			int job = GameResData.player[i].jobId;
			int weaponType = GameResData.player[i].equipMainWeapon.kind;
			// Example: equipMainWeapon id 12034 with kind 5 gives weaponId 34 and unitWeaponId
			// 5034. If UnitWeaponData has that key, weaponId becomes its Gid.
			int weaponId = GameResData.player[i].equipMainWeapon.id % 1000;
			
			if(job == JID_REDXIII || job == JID_CHOCOBO){
				weaponType = 23;	// kind for Jump
				weaponId = 0;
			}
			if(job == JID_BARRETT){
				weaponType = 17;	// kind for Gunner
				weaponId = 0;
			}

			int unitWeaponId = weaponType*1000 + weaponId;
			if(MasterData.UnitWeaponData.ContainsKey(unitWeaponId))
			{
				weaponId = MasterData.UnitWeaponData[unitWeaponId].Gid;
			}
			
			
			string fileName = string.Empty;
			mActiveId = i;
			mLoadStat  = charaData[i].loadStat;
			
			// Builds the bundle URL, cache version and asset name for the slot's current step. For
			// example, job 7 gives "Job_007", and kind 5 with id 34 gives "Job_Weapon_05_034".
			switch(mLoadStat){
				case eLoadStat.charaTex:
					dayPath = AssetLoader.GetDayPath("CharaBasicMaterialPack");
					fileName = "character/" + dayPath + "CharaBasicMaterialPack";
					mVersion = AssetLoader.GetAssetVersion("CharaBasicMaterialPack");
					mFileName = "Job_" + job.ToString("000");
					mUrl = DefineURL.AssetBundleURL + fileName + ".unity3d";
					Utility.Log("stat: charaTex  filename:" + mFileName + "  index:" + i.ToString());
					break;
				case eLoadStat.weaponTex:
					dayPath = AssetLoader.GetDayPath("WeaponMaterialPack");
					fileName = "weapon/" + dayPath + "WeaponMaterialPack";
					mVersion = AssetLoader.GetAssetVersion("WeaponMaterialPack");
					mFileName = "Job_Weapon_" + weaponType.ToString("00") + "_" + weaponId.ToString("000");
					mUrl = DefineURL.AssetBundleURL + fileName + ".unity3d";
					Utility.Log("stat: weaponTex  filename:" + mFileName + "  index:" + i.ToString());
					break;
				case eLoadStat.weaponEffect:
					dayPath = AssetLoader.GetDayPath("WeaponEffectPackSS5");
					fileName = "weapon/" + dayPath + "WeaponEffectPackSS5";
					mVersion = AssetLoader.GetAssetVersion("WeaponEffectPackSS5");
					mFileName = "WeaponEffect_" + weaponType.ToString("00") + "_" + weaponId.ToString("000");
					mUrl = DefineURL.AssetBundleURL + fileName + ".unity3d";
					Utility.Log("stat: weaponEffect  filename:" + mFileName + "  index:" + i.ToString());
					break;
				case eLoadStat.attackAnim:
					dayPath = AssetLoader.GetDayPath("JobCommonAttackPackSS5");
					fileName = "character/" + dayPath + "JobCommonAttackPackSS5";
					mVersion = AssetLoader.GetAssetVersion("JobCommonAttackPackSS5");
					mFileName = "Job_Common_Attack_" + weaponType.ToString("00") + "_Control";
					mUrl = DefineURL.AssetBundleURL + fileName + ".unity3d";
					Utility.Log("stat: attackAnim  filename:" + mFileName + "  index:" + i.ToString());
					break;
			}
			
			// Started by name so that StopCoroutine("LoadAssets") can abort it. Returning here
			// keeps it to one slot per frame.
			StartCoroutine(
				"LoadAssets"
			);
			return;
		}
		
	}
	
	/// <summary>
	/// Sets mIsLoading before its first yield, so later frames see a load running. On a download
	/// error the slot's loadStat is left as it is, so a later Update tries the same step again.
	/// </summary>
	public IEnumerator LoadAssets(){
		mIsLoading = true;
		
		while( Caching.ready == false ) {
			yield return null;
		}
		
		WWW www = WWW.LoadFromCacheOrDownload( mUrl , mVersion );
		yield return www;
		if(www.error != null) {
			mIsLoading = false;
			Utility.Log("Download error:" + www.error);
			Utility.Log(mActiveId.ToString() + " : " + mUrl);
			yield break;
		}
		Utility.Log( "Load Success" );

		AssetBundle bundle = www.assetBundle;
		mBundle = bundle;
		AssetBundleRequest request = null;
		switch(mLoadStat){
			case eLoadStat.charaTex:
				// 先にキャラテクスチャを取得
				request = bundle.LoadAssetAsync<Material>( mFileName );
				yield return request;

				// The state moves to weaponTex before the skill materials load, so an abort during
				// those loads resumes at weaponTex with whatever skill materials were already set.
				charaData[mActiveId].baseMaterial = (request.asset  as Material);
				// ベースまで終わったら武器指定
				charaData[mActiveId].loadStat = eLoadStat.weaponTex;

				// アビリティ用マテリアル取得
				string skillName = mFileName + "_Com_011";
				AssetBundleRequest skillReq = bundle.LoadAssetAsync<Material>( skillName );
				yield return skillReq;
					charaData[mActiveId].skill_011_Iai = (skillReq.asset as Material);

				skillName = mFileName + "_Com_015";
				skillReq = bundle.LoadAssetAsync<Material>( skillName );
				yield return skillReq;
					charaData[mActiveId].skill_015_Charge = (skillReq.asset as Material);

				skillName = mFileName + "_Com_022";
				skillReq = bundle.LoadAssetAsync<Material>( skillName );
				yield return skillReq;
					charaData[mActiveId].skill_022_Dance = (skillReq.asset as Material);

				skillName = mFileName + "_Com_026";
				skillReq = bundle.LoadAssetAsync<Material>( skillName );
				yield return skillReq;
					charaData[mActiveId].skill_026_Arithmetic = (skillReq.asset as Material);

				skillName = mFileName + "_Com_033";
				skillReq = bundle.LoadAssetAsync<Material>( skillName );
				yield return skillReq;
					charaData[mActiveId].skill_033_Mystery = (skillReq.asset as Material);

				skillName = mFileName + "_Com_042";
				skillReq = bundle.LoadAssetAsync<Material>( skillName );
				yield return skillReq;
					charaData[mActiveId].skill_042_Homeru = (skillReq.asset as Material);

				skillName = mFileName + "_Com_046";
				skillReq = bundle.LoadAssetAsync<Material>( skillName );
				yield return skillReq;
					charaData[mActiveId].skill_046_CatchOut = (skillReq.asset as Material);

				skillName = mFileName + "_Com_048";
				skillReq = bundle.LoadAssetAsync<Material>( skillName );
				yield return skillReq;
					charaData[mActiveId].skill_048_Meikyo = (skillReq.asset as Material);
				break;
			case eLoadStat.weaponTex:
				request = bundle.LoadAssetAsync<Material>( mFileName );
				yield return request;
					charaData[mActiveId].weaponMaterial = (request.asset as Material);
				if(charaData[mActiveId].weaponMaterial != null){
					// シェーダーを再度指定してみる
					charaData[mActiveId].weaponMaterial.shader = Shader.Find("Custom/SpriteStudio5/Mix");
				}	

				charaData[mActiveId].loadStat = eLoadStat.weaponEffect;
				break;
			case eLoadStat.weaponEffect:
				request = bundle.LoadAssetAsync<GameObject>( mFileName );
				yield return request;
					charaData[mActiveId].weaponEffect = (request.asset as GameObject);
				// Falls back to the default effect for the kind, so kind 5 gives
				// "WeaponEffect_05_000". Here only JID_BARRETT overrides the kind.
				if(charaData[mActiveId].weaponEffect == null){
					// キャラ固有の条件で取れないので、武器種別のデフォルトを入れる
					int weaponType = GameResData.player[mActiveId].equipMainWeapon.kind;
					if(GameResData.player[mActiveId].jobId == JID_BARRETT){
						weaponType = 17;	// kind for Gunner
					}
					mFileName = "WeaponEffect_" + weaponType.ToString("00") + "_000";
					request = bundle.LoadAssetAsync<GameObject>( mFileName );
					yield return request;
						charaData[mActiveId].weaponEffect = (request.asset as GameObject);
					Utility.Log(charaData[mActiveId].weaponEffect);
				}
				
				charaData[mActiveId].loadStat = eLoadStat.attackAnim;
				break;
			case eLoadStat.attackAnim:
				request = bundle.LoadAssetAsync<GameObject>( mFileName );
				yield return request;
					charaData[mActiveId].attackAnim = (request.asset as GameObject);
				
				// Recomputes the kind with the same job overrides, since the value from Update is
				// not kept. It names the second attack animation, "Job_Common_AttackW_" plus the
				// kind.
				int weaponType2 = GameResData.player[mActiveId].equipMainWeapon.kind;

				if(GameResData.player[mActiveId].jobId == JID_BARRETT){
					weaponType2 = 17;	// kind for Gunner
				}
				else if(GameResData.player[mActiveId].jobId == JID_REDXIII ||
					 	GameResData.player[mActiveId].jobId == JID_CHOCOBO){
					weaponType2 = 23;	// kind for Jump
				}
				
				mFileName = "Job_Common_AttackW_" + weaponType2.ToString("00") + "_Control";
				request = bundle.LoadAssetAsync<GameObject>( mFileName );
				yield return request;
					charaData[mActiveId].attackAnimW = (request.asset as GameObject);
				
				// Last step of the chain; from here the slot no longer counts as loading.
				charaData[mActiveId].loadStat = eLoadStat.none;
				break;
			case eLoadStat.supportMemoria:
				// Only enabled supports with cid above 0 load, each under a name ending in ".mat",
				// so cid 12 gives "Job_012.mat".
				for(int i=0;i<5;i++){
					if(!GameResData.support[i].enable){
						continue;
					}
					// サポートそれぞれに専用マテリアルを個別に読み込む
					if(GameResData.support[i].cid > 0){
						string supportName = "Job_" + GameResData.support[i].cid.ToString("000") + ".mat";
						request = bundle.LoadAssetAsync<Material>( supportName );
						yield return request;
						supportMaterial[i] = (request.asset as Material);
					}
				}
				break;
		}
		Utility.Log( mFileName );
		// A null request means no asset load ran, for example when every support slot was skipped.
		// The bundle is still unloaded here.
		if(request == null){
			bundle.Unload( false );
			mBundle = null;
			mIsLoading = false;
			Utility.Log("request null");
			yield break;
		}
		// Frees the bundle without destroying the stored assets. Clearing mIsLoading lets Update
		// start the next step.
		bundle.Unload( false );
		bundle = null;
		mBundle = null;
		mIsLoading = false;

		yield break; 
	} 

}
