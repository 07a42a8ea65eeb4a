/*
 * Drives one sprite character whose animations live in several child objects listed in
 * gobjAnimList: base clips in the object at mBaseAnimOfs, and attack clips in objects instantiated
 * and appended later. Materials are swapped by writing into each object's
 * Script_SpriteStudio_Root.TableMaterial, and objects are activated before each lookup because
 * GetComponentInChildren skips inactive objects by default. Loading is deferred to Update. After
 * attack objects are added, mLoadCnt waits until every object has children and the data has a base
 * material. A request recorded by InitCharacterBasicPre waits until its data is ready, then
 * replays the last state given to ChangeSsAnim. IsLoadEnd reports both waits.
 */
using UnityEngine;

public class CharaMgr : MonoBehaviour {

	/// <summary>
	/// Values are cast to int and used as clip indices of the base object; ChangeSsAnim sends any
	/// value not below that object's clip count to the attack objects instead.
	/// </summary>
	public enum eCharaStat
	{
		Stay,
		Stand,
		Joy,
		Down,
		Max,
	};

	public enum eStatus
	{
		actionEnd,
		damage,
		heal,
		sound,
		position,
		drain,
		max,
	}

	/// <summary>
	/// Indices into gobjAnimList of the basic and mystic attack objects, or -1 when none was added;
	/// SubAnim resets both.
	/// </summary>
	int mAtkAnimId = -1;
	int mSpAnimId = -1;
	
	/// <summary>
	/// Index of the object whose clips serve eCharaStat values; 0 unless SetAnimOfs changes it.
	/// </summary>
	int mBaseAnimOfs;
	/// <summary>
	/// Pending-request state written by InitCharacterBasicPre (id) and ChangeSsAnim (loop flag),
	/// consumed and cleared by Update.
	/// </summary>
	bool mIsRequest;
	int mRequestId = -1;
	bool mReqLoop;
	/// <summary>
	/// Only compared with zero: nonzero means attack objects still need materials, which also makes
	/// ChangeSsAnim refuse to play.
	/// </summary>
	int mLoadCnt = 0;

	public GameObject[] gobjAnimList = null;

	int mId = 0;

	/// <summary>
	/// Last state passed to ChangeSsAnim; GetActiveObject uses it to find the shown object, and
	/// Update replays it after a pending request.
	/// </summary>
	int mActiveId;

	Material mCharacterMaterial;

	Material mWeaponMaterial = null;

	Vector3 basePosition;

	public void SetActive(bool isActive)
	{
		for (int i = 0; i < gobjAnimList.Length; ++i)
		{
			gobjAnimList[i].SetActive(isActive);
		}
	}

	void Update() {
		
		// Returning here keeps mLoadCnt set, so the check repeats next frame until every object
		// has a child and the base material exists.
		if (mLoadCnt > 0)
		{
			for (int i = 0; i < gobjAnimList.Length; ++i)
			{

				if (gobjAnimList[i].transform.childCount == 0)
				{
					return;
				}

			}

			CharacterLoader.CharaData data;
			data = CharacterLoader.GetData(mId) ;
			if (data.baseMaterial == null)
			{
				return ;
			}

			string baseObjName = "Job_" + mId.ToString("000");

			for (int i = 0; i < gobjAnimList.Length; ++i)
			{
				// Objects stay active until the loop further down so the component lookups here
				// and in SetWeaponMaterialSub can find them.
				gobjAnimList[i].SetActive(true);
				Script_SpriteStudio_Root study =gobjAnimList[i].GetComponentInChildren<Script_SpriteStudio_Root>();

				mCharacterMaterial = data.baseMaterial;
				data.baseMaterial.shader = Shader.Find("Custom/SpriteStudio5/Mix");
				// Only every fourth entry from 0 is checked. After a swap the entry carries the
				// new material's name, so a later pass matches it only if that name also contains
				// "Job".
				for (int j = 0; j < study.TableMaterial.Length; j = j + 4)
				{
					if (study.TableMaterial[j].name.IndexOf("Job") >= 0)
					{
						study.TableMaterial[j] = data.baseMaterial;
					}
				}

			}

			// Weapon material goes to the basic attack object, and to the mystic one only if it
			// was added.
			if (mWeaponMaterial != null)
			{
				SetWeaponMaterialSub(mAtkAnimId, mWeaponMaterial);
				if (mSpAnimId != -1)
				{
					SetWeaponMaterialSub(mSpAnimId, mWeaponMaterial);
				}
			}

			// Leaves only object 0 visible and clears mLoadCnt, which unblocks ChangeSsAnim and
			// IsLoadEnd.
			for (int i = 0; i < gobjAnimList.Length; ++i)
			{
				gobjAnimList[i].SetActive(false);
			}
			gobjAnimList[0].SetActive(true);
			mLoadCnt = 0;

		}




		// Second phase: finishes a request from InitCharacterBasicPre; each early return keeps the
		// request pending for the next frame.
		if (!mIsRequest )
		{
			return ;
		}

		CharacterLoader.CharaData data2 = CharacterLoader.GetData(mRequestId) ;
		if (data2 == null || data2.baseMaterial == null)
		{
			return ;
		}

		if (gobjAnimList == null)
		{
			return;
		}

		mCharacterMaterial = data2.baseMaterial;
		mId = mRequestId;
		for (int i = 0; i < gobjAnimList.Length; ++i)
		{

			if (gobjAnimList[i] == null)
			{
				continue;
			}

			gobjAnimList[i].SetActive(true);
			Script_SpriteStudio_Root study =gobjAnimList[i].GetComponentInChildren<Script_SpriteStudio_Root>();
			// Only table slot 0 is replaced here, not the stride-4 name matches.
			study.TableMaterial[0] = data2.baseMaterial;

			gobjAnimList[i].SetActive(false);
		}
		gobjAnimList[0].SetActive(true);

		mIsRequest = false;
		mRequestId = -1;

		// Replays the state ChangeSsAnim stored while the request was pending, with its saved loop
		// flag.
		if (mActiveId != -1)
		{
			ChangeSsAnim((eCharaStat)mActiveId, mReqLoop);
		}

	}

	// アクティブが一つでもあればTrue
	public bool IsPlaying()
	{
		// Null, inactive and component-less entries are skipped, so an empty list yields false.
		for (int i = 0; i < gobjAnimList.Length; ++i)
		{
			if( gobjAnimList[i] == null )
			{
				continue ;
			}

			if( gobjAnimList[i].activeSelf == false )
			{
				continue ;
			}
			Script_SpriteStudio_Root ss5 = gobjAnimList[i].GetComponentInChildren<Script_SpriteStudio_Root>();
			if( ss5 == null )
			{
				continue ;
			}

			if( ss5.StatusIsPlaying == true )
			{
				return true;
			}
		}
		return false ;
	}

	public void InitListCharacter(int id)
	{
		mId = id;
	}


	public void SetAnimOfs(int ofs)
	{
		mBaseAnimOfs = ofs;
	}

	/// <summary>
	/// Every fourth table entry whose name contains "Job" or "Mon" but not "Weapon" gets mat; each
	/// object's prior active state is restored afterward.
	/// </summary>
	public void SetMaterial(Material mat)
	{
		if (gobjAnimList == null)
		{
			return;
		}
		mCharacterMaterial = mat;

		for (int i = 0; i < gobjAnimList.Length; ++i)
		{

			if (gobjAnimList[i] == null)
			{
				continue;
			}
			bool isActive = gobjAnimList[i].activeSelf;
			gobjAnimList[i].SetActive(true);
			Script_SpriteStudio_Root study = gobjAnimList[i].GetComponentInChildren<Script_SpriteStudio_Root>();
			for (int j = 0;j < study.TableMaterial.Length;j+= 4)
			{
				if (study.TableMaterial[j].name.IndexOf("Weapon") >= 0)
				{
					continue;
				}
				if ( (study.TableMaterial[j].name.IndexOf("Job") >= 0) ||
				    (study.TableMaterial[j].name.IndexOf("Mon") >= 0)){

					study.TableMaterial[j] = mat;
				}
			}
			gobjAnimList[i].SetActive(isActive);
		}
	}

	/// <summary>
	/// Resets to object 0 visible, appends the attack objects, and sets mLoadCnt so Update applies
	/// materials once they have children.
	/// </summary>
	public void AddAttackAnim(GameObject basicAnim,GameObject mysticAnim)
	{

		for (int i = 0; i < gobjAnimList.Length; ++i)
		{
			gobjAnimList[i].SetActive(false);
		}
		gobjAnimList[0].SetActive(true);

		mAtkAnimId = AddAnim(basicAnim);
		if (mysticAnim != null)
		{
			mSpAnimId = AddAnim(mysticAnim);
		}

		mLoadCnt = 10;
	}

	/// <summary>
	/// Applies the base material to slot 0 of every object, then adds one basic attack object and
	/// defers material setup to Update via mLoadCnt.
	/// </summary>
	public void InitCharacter(int id, int weaponType = -1 , int weaponId = -1) {

		string baseObjName = "Job_" + id.ToString("000");
		mId = id;
		mId = id;


		// 1枚目の共通パーツにマテリアルを割り当て
		if (gobjAnimList == null)
		{
			return;
		}

		CharacterLoader.CharaData data;
		data = CharacterLoader.GetData(mId) ;

		for (int i = 0; i < gobjAnimList.Length; ++i)
		{

			if (gobjAnimList[i] == null)
			{
				continue;
			}

			gobjAnimList[i].SetActive(true);
			Script_SpriteStudio_Root study =gobjAnimList[i].GetComponentInChildren<Script_SpriteStudio_Root>();

			study.TableMaterial[0] = data.baseMaterial;
			mCharacterMaterial = data.baseMaterial;
			gobjAnimList[i].SetActive(false);
		}
		gobjAnimList[0].SetActive(true);

		for (int i = 0; i < gobjAnimList.Length; ++i)
		{
			gobjAnimList[i].SetActive(false);
		}
		gobjAnimList[0].SetActive(true);

		weaponId = 0;
		// weaponId was set to 0 above, so the path always ends in "Job_Common_Attack_00_Control".
		string attackAnimPath = "Character/BasicAttackAnimation/Job_Common_Attack_" + weaponId.ToString("00") + "_Control";
		GameObject basicAnim =  Resources.Load(attackAnimPath) as GameObject;

		mAtkAnimId = AddAnim(basicAnim);

		mLoadCnt = 10;
		return ;
	}

	/// <summary>
	/// Grows the array by one, copying existing entries, and puts the new instance at local origin
	/// with unit scale under this object. Example: a list of length 1 yields index 1 and length 2.
	/// </summary>
	int AddAnim(GameObject spAnim)
	{

		GameObject[] backup;
		backup =  gobjAnimList;
		int index = gobjAnimList.Length;
		gobjAnimList = new GameObject[index + 1];
		for (int i = 0; i < index; ++i)
		{

			gobjAnimList[i] = backup[i] ;

		}

		gobjAnimList[index] =	Instantiate(spAnim) as GameObject;
		gobjAnimList[index].transform.parent = this.gameObject.transform;
		gobjAnimList[index].transform.localPosition = new Vector3(0,0,0);
		gobjAnimList[index].transform.localScale = new Vector3(1,1,1);


		return index;
	}

	/// <summary>
	/// Keeps only the first Length - subCnt entries. Example: [base, atk, sp] with both ids set
	/// keeps [base]; this matches the attack objects only when they are the last entries, as
	/// AddAnim appends them.
	/// </summary>
	public void SubAnim()
	{
		int subCnt = 0;
		if (mAtkAnimId != -1)
		{
			subCnt++;
			// Only the basic attack object is destroyed here; the mystic slot is cut from the list
			// without Destroy.
			Destroy (gobjAnimList[mAtkAnimId]);
		}
		if (mSpAnimId != -1)
		{
			subCnt++;
		}

		if (subCnt == 0)
		{
			return;
		}

		GameObject[] backup;
		backup =  gobjAnimList;
		int index = gobjAnimList.Length - subCnt;
		gobjAnimList = new GameObject[index];
		for (int i = 0; i < index; ++i)
		{

			gobjAnimList[i] = backup[i] ;

		}

		mAtkAnimId = -1;
		mSpAnimId = -1;
	}

	public void SetWeaponMaterial(Material mat)
	{
		mWeaponMaterial = mat;
	}

	public void SetWeaponUpdate()
	{
		SetWeaponMaterialSub(mAtkAnimId,mWeaponMaterial);
	}

	public Material GetWeaponMaterial()
	{
		return mWeaponMaterial;
	}


	/// <summary>
	/// Returns without change if no active Script_SpriteStudio_Root is found under the object;
	/// otherwise replaces every fourth entry whose name contains "Weapon".
	/// </summary>
	void SetWeaponMaterialSub(int id , Material mat)
	{
		Script_SpriteStudio_Root study;
		study = gobjAnimList[id].GetComponentInChildren<Script_SpriteStudio_Root> ();
		if (study == null)
		{
			return;
		}

		for (int j = 0;j < study.TableMaterial.Length;j+= 4)
		{
			if (study.TableMaterial[j].name.IndexOf("Weapon") >= 0)
			{
				study.TableMaterial[j] = mat;
			}
		}
	}

	/// <summary>
	/// Replaces the basic attack object at its existing index. Example: type 3 loads
	/// "..._03_Control". mLoadCnt makes Update reapply materials to the new instance.
	/// </summary>
	public void DebugChangeAttackAnim(int type)
	{
		if (mAtkAnimId == -1)
		{
			return ;
		}
		string attackAnimPath = "Character/BasicAttackAnimation/Job_Common_Attack_" + type.ToString("00") + "_Control";
		GameObject basicAnim =  Resources.Load(attackAnimPath) as GameObject;
		if (basicAnim == null)
		{
			Utility.Log("AttackAnim == NULL");
		}
		Destroy (gobjAnimList[mAtkAnimId]);

		gobjAnimList[mAtkAnimId] =	Instantiate(basicAnim) as GameObject;
		gobjAnimList[mAtkAnimId].transform.parent = this.gameObject.transform;
		gobjAnimList[mAtkAnimId].transform.localPosition = new Vector3(0,0,0);
		gobjAnimList[mAtkAnimId].transform.localScale = new Vector3(1,1,1);

		mLoadCnt = 10;
	}

	/// <summary>
	/// Negative ids are ignored. If data or its base material is not ready, all objects are hidden
	/// and the id is stored for Update; otherwise slot 0 is filled now and object 0 left visible.
	/// </summary>
	public void InitCharacterBasicPre(int id ) {

		if (id < 0)
		{
			return;
		}
		CharacterLoader.CharaData data;
		data = CharacterLoader.GetData(id) ;
		if (data == null)
		{
			mIsRequest = true;
			mRequestId = id;
			for (int i = 0; i < gobjAnimList.Length; ++i)
			{

				if (gobjAnimList[i] == null)
				{
					continue;
				}
				gobjAnimList[i].SetActive(false);
			}
			return;
		}
		else if (data.baseMaterial == null)
		{
			mIsRequest = true;
			mRequestId = id;
			for (int i = 0; i < gobjAnimList.Length; ++i)
			{

				if (gobjAnimList[i] == null)
				{
					continue;
				}
				gobjAnimList[i].SetActive(false);
			}
			return;
		}
		else
		{
			if (gobjAnimList == null)
			{
				return;
			}
			mId = id;
			for (int i = 0; i < gobjAnimList.Length; ++i)
			{

				if (gobjAnimList[i] == null)
				{
					continue;
				}
				gobjAnimList[i].SetActive(true);
				Script_SpriteStudio_Root study =gobjAnimList[i].GetComponentInChildren<Script_SpriteStudio_Root>();

				study.TableMaterial[0] = data.baseMaterial;
				mCharacterMaterial = data.baseMaterial;
				
				gobjAnimList[i].SetActive(false);
			}
			gobjAnimList[0].SetActive(true);
		}
		Utility.Log("InitCharacterBasicPre : " + id);

	}

	/// <summary>
	/// False while a request is pending or attack objects await materials.
	/// </summary>
	public bool IsLoadEnd()
	{
		if (mIsRequest == true || mLoadCnt != 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns null without recording the state while mLoadCnt is nonzero; isLoop true passes 0 to
	/// AnimationPlay, false passes 1.
	/// </summary>
	public GameObject ChangeSsAnim(eCharaStat id , bool isLoop = true)
	{

		if (mLoadCnt > 0)
		{
			return null;
		}

		GameObject activeObj = gobjAnimList[mBaseAnimOfs];
		gobjAnimList[mBaseAnimOfs].SetActive(true);
		Script_SpriteStudio_Root study = gobjAnimList[mBaseAnimOfs].GetComponentInChildren<Script_SpriteStudio_Root>();
		int cnt = study.DataAnimation.CountGetAnimation();
		// Example: with four base clips, Stay..Down (0–3) play here and Max (4) goes to the basic
		// attack object.
		if(cnt >  (int)id)
		{
			study.AnimationPlay((int)id, (isLoop==true?0:1), -1 , 0.0f , Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "" , int.MinValue, "" , int.MaxValue);
			if (mAtkAnimId != -1)
			{
				gobjAnimList[mAtkAnimId].SetActive(false);
			}
			if (mSpAnimId != -1)
			{
				gobjAnimList[mSpAnimId].SetActive(false);
			}
		}
		else
		{
			// A value equal to the base count plays the basic attack object, any higher value
			// plays the mystic one (the basic one if none was added); each attack object plays
			// its clip 0.
			gobjAnimList[mBaseAnimOfs].SetActive(false);
			int idx = mAtkAnimId;
			if (cnt != (int)id && mSpAnimId != -1)
			{
				idx = mSpAnimId;
			}
			gobjAnimList[idx].SetActive(true);
			study = gobjAnimList[idx].GetComponentInChildren<Script_SpriteStudio_Root>();
			study.AnimationPlay(0, (isLoop==true?0:1), -1 , 0.0f , Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "" , int.MinValue, "" , int.MaxValue);
			activeObj = gobjAnimList[idx];
		}
		mActiveId = (int)id;
		// While a request is pending, everything is hidden and null returned; Update later replays
		// mActiveId with mReqLoop.
		if (mIsRequest == true)
		{
			// ロードキャンセル
			for (int i = 0; i < gobjAnimList.Length; ++i)
			{
				if (gobjAnimList[i] == null)
				{
					continue;
				}
				gobjAnimList[i].SetActive(false);
			}
			mActiveId = (int)id;
			mReqLoop = isLoop;
			
			
			return null;
		}
		return activeObj;
	}

	/// <summary>
	/// Uses the same routing as ChangeSsAnim, applied to the stored mActiveId.
	/// </summary>
	GameObject GetActiveObject()
	{
		GameObject activeObj = gobjAnimList[mBaseAnimOfs];
		Script_SpriteStudio_Root study = gobjAnimList[mBaseAnimOfs].GetComponentInChildren<Script_SpriteStudio_Root>();
		int cnt = study.DataAnimation.CountGetAnimation();
		if(cnt >  mActiveId)
		{
			return gobjAnimList[mBaseAnimOfs];
		}
		else if (cnt == mActiveId || mSpAnimId == -1)
		{
			return gobjAnimList[mAtkAnimId];
		}
		return gobjAnimList[mSpAnimId];
	}

	public void HideChara()
	{
		GameObject obj = GetActiveObject();
		Script_SpriteStudio_Root study = obj.GetComponentInChildren<Script_SpriteStudio_Root>();
		// Sets the forced-hide flag only on the object GetActiveObject picks, not on every listed
		// object.
		study.FlagHideForce =true;
	}


	public void ShowChara()
	{
		GameObject obj = GetActiveObject();
		Script_SpriteStudio_Root study = obj.GetComponentInChildren<Script_SpriteStudio_Root>();
		study.FlagHideForce =false;
	}

	public void StopAnim(int id)
	{
		// Plays state id once, without looping.
		ChangeSsAnim((eCharaStat)id, false);
	}

	public void ChangeAnimation(string animStr)
	{
		
		// Uses the first Animation component found under this object, which is separate from the
		// sprite objects' playback.
		Animation	anim = base.gameObject.GetComponentInChildren<Animation>();
		anim.Play(animStr);
	}

	/// <summary>
	/// Gets the animation trans.
	/// </summary>
	/// <returns>The animation trans.</returns>
	public Vector3 GetAnimTrans()
	{
		// Reads the local position of the "Chara_Move" child under the active sprite root, or a
		// zero vector when the root or child is not found.
		GameObject obj = GetActiveObject();
		GameObject targetObject = obj.GetComponentInChildren<Script_SpriteStudio_Root>().gameObject;
		if (targetObject == null)
		{
			return new Vector3 (0 , 0, 0);
		}

		//Character Root
		Transform t = targetObject.transform.FindChild("Chara_Move");
		if (t == null)
		{
			return new Vector3 (0 , 0, 0);
		}

		return t.localPosition;
	}

	public Material GetBaseMaterial()
	{
		// Last base material applied by initialization, Update or SetMaterial.
		return mCharacterMaterial;
	}
}
