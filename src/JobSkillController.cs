/*
 * Treats the child objects under this object as one skill effect and passes calls through to each
 * child's AttackEffect component. Initialize caches the children, adds an AttackEffect to any
 * child that lacks one and initializes it once. Set offers the effect name to the children in
 * order and stops at the first one that accepts it, then tags that child with a skill state.
 * JoinSkill picks a prefab by skill id and places an inactive copy under another object.
 * Initialize must run before the forwarding methods, because they read the cached child array.
 */
using UnityEngine;

public class JobSkillController : MonoBehaviour {

	public enum eSkillState
	{
		none = 0,
		charaLock,
		premium,
		
		max,
	}

	public GameObject gobjChara;
	/// <summary>
	/// Filled once by Initialize with the children present at that time, so children added later
	/// are not included.
	/// </summary>
	private GameObject[] gobjChild;
	private int mChildNum;
	/// <summary>
	/// These materials reach the children only through Set, and only when its mat argument is true.
	/// </summary>
	private Material mParentCharaMaterial;
	private Material mWeaponMaterial;
	private Material mEffectMaterial;

	// Use this for initialization
	public void Initialize (GameObject player, Material mat, Material weaponMat = null, Material effectMat = null) {
		mChildNum = gameObject.transform.childCount;
		mParentCharaMaterial = mat;
		mWeaponMaterial = weaponMat;
		mEffectMaterial = effectMat;

		gobjChild = new GameObject[mChildNum];
		for ( int i = 0 ; i < mChildNum; ++i ) {
			gobjChild[i] = gameObject.transform.GetChild(i).gameObject;
			AttackEffect attackEffect = gobjChild[i].GetComponent<AttackEffect>();
			if ( attackEffect == null ) {
				gobjChild[i].AddComponent<AttackEffect>();
			}
			// Every child starts active, so IsPlaying returns true after Initialize until the
			// children are deactivated.
			gobjChild[i].SetActive(true);
			// Calling Initialize again does not re-initialize a child whose AttackEffect reports
			// that it is already initialized.
			if ( !gobjChild[i].GetComponent<AttackEffect>().IsInitialize() ) {
				gobjChild[i].GetComponent<AttackEffect>().Initialize( player, gobjChara );
			}
		}
	}

	/// <summary>
	/// A null argument keeps the stored material, so this method cannot clear a material.
	/// </summary>
	public void SetMaterial( Material charaMat, Material weaponMaterial = null, Material weaponEffect = null ) {
		if ( charaMat != null )
		{
			mParentCharaMaterial = charaMat;
		}

		if ( weaponMaterial != null )
		{
			mWeaponMaterial = weaponMaterial;
		}

		if ( weaponEffect != null )
		{
			mEffectMaterial = weaponEffect;
		}
	}

	/// <summary>
	/// Returns true at the first child whose AttackEffect accepts str, and later children are left
	/// untouched. If no child accepts it, or there are no children, it logs the name and returns
	/// false.
	/// </summary>
	public bool Set( int sId, string str, Vector3 targetTrans, Vector3 transOfs, bool isExSet = false, bool isAnimTrans = false, bool mat = false ) {
		for ( int i = 0 ; i < mChildNum; ++i ) {
			if ( mat ) {
				gobjChild[i].GetComponent<AttackEffect>().SetMaterial( mParentCharaMaterial, mWeaponMaterial, mEffectMaterial );
			} else {
				gobjChild[i].GetComponent<AttackEffect>().SetMaterial( null, null, null );
			}
			bool _ret = gobjChild[i].GetComponent<AttackEffect>().Set( str, targetTrans, transOfs, isAnimTrans, false, false );
			if( _ret ) {
				AttackEffect attackEffect = gobjChild[i].GetComponent<AttackEffect>();
				attackEffect.ResetFellow();
				// Seven listed skills get charaLock, and every other id gets none. isExSet is
				// passed through unchanged.
				switch( ( Define.eSkill)sId ) {
					case Define.eSkill.s010_Berserk:
					case Define.eSkill.s012_AlterEgo:
					case Define.eSkill.s015_Charge:
					case Define.eSkill.s024_Sing:
					case Define.eSkill.s026_Arithmetic:
					case Define.eSkill.s001_OverPower:
					case Define.eSkill.s036_WarCry:
						attackEffect.SetSkillState( eSkillState.charaLock, isExSet );
						break;
					default:
						attackEffect.SetSkillState( eSkillState.none, isExSet );
						break;
				}
				Debug.Log( i + " " + gobjChild[i].transform );
				// Id 101 then replaces the state set above with premium, and isExSet is forced to
				// false.
				if( sId == 101 ) {
					attackEffect.SetSkillState( eSkillState.premium, false );
				}
				return true;
			}
		}
		Utility.Log( "Error Effect:" + str + " none" );
		return false;
	}

	public void SetFellow( string str, GameObject target = null ) {
		for( int i = 0 ; i < mChildNum; ++i ) {
			gobjChild[i].GetComponent<AttackEffect>().SetFellow( str, target );
		}
	}

	public void SetAnimEnd( bool isParentHide = true ) {
		for( int i = 0 ; i < mChildNum; ++i ) {
			gobjChild[i].GetComponent<AttackEffect>().SetAnimEnd( isParentHide );
		}
	}

	public void SetAnimEnd( string name ) {
		for( int i = 0 ; i < mChildNum; ++i ) {
			gobjChild[i].GetComponent<AttackEffect>().SetAnimEnd( name );
		}
	}

	public void SetLoopAnimEnd() {
		for( int i = 0 ; i < mChildNum; ++i ) {
			gobjChild[i].GetComponent<AttackEffect>().SetLooppAnimEnd();
		}
	}

	public void JoinSkill( Define.eSkill id, GameObject parentObj, int charaId, int opt = -1 ) {

		if ((int)id <= 0) {
			return;
		}

		int sid = (int)id;

		GameObject obj = null;

		if( id == Define.eSkill.s006_Holy ) {
			obj = Resources.Load( "AbilityPrefab/Ability_014" ) as GameObject;
		}
		else if( id == Define.eSkill.s008_Flare ) {
			obj = Resources.Load( "AbilityPrefab/Ability_013" ) as GameObject;
		}
		else if( id == Define.eSkill.s021_Bahamut ) {
			obj = Resources.Load( "AbilityPrefab/Summon_003" ) as GameObject;
		}
		else if( id == Define.eSkill.s014_Disturbance ) {
			// The variant comes from the player's weapon type, padded to two digits; for example,
			// weaponType 3 loads "Command_014_w03".
			int disID = GetDisturbanceId( charaId );
			obj = Resources.Load( "AbilityPrefab/Command_014_w" + disID.ToString("00") ) as GameObject;
		}
		else if( id == Define.eSkill.s039_ShadowAlterEgo ) {
			int disID = GetDisturbanceId( charaId );
			obj = Resources.Load( "AbilityPrefab/Command_039_w" + disID.ToString("00") ) as GameObject;
		}
		else if( id == Define.eSkill.s044_Comet ) {
			// Options 1 to 3 select a variant. Any other value, including the default -1, loads
			// Ability_190.
			if( opt == 1 ) {
				obj = Resources.Load( "AbilityPrefab/Ability_158" ) as GameObject;
			} else if( opt == 2 ){
				obj = Resources.Load( "AbilityPrefab/Ability_159" ) as GameObject;
			} else if( opt == 3 ) {
				obj = Resources.Load( "AbilityPrefab/Ability_160" ) as GameObject;
			} else {
				obj = Resources.Load( "AbilityPrefab/Ability_190" ) as GameObject;
			}

		} else if (id == Define.eSkill.s047_ElementalBurst) {
			obj = Resources.Load( "AbilityPrefab/Ability_177" ) as GameObject;
			
		}
		else {
			// For example, id 36 loads "Command_036".
			obj = Resources.Load( "AbilityPrefab/Command_" + sid.ToString("000") ) as GameObject;
		}

		// A missing prefab is skipped without any log message.
		if( obj == null ) {
			return;
		}

		// The copy sits at the parent's origin at unit scale, starts inactive, and is not added to
		// gobjChild.
		GameObject insObj = GameObject.Instantiate( obj );
		insObj.transform.parent = parentObj.transform;
		insObj.transform.localScale = Vector3.one;
		insObj.transform.localPosition = Vector3.zero;
		insObj.SetActive( false );
	}

	public bool IsPlaying() {
		for( int i = 0; i < mChildNum; ++i ) {
			if( gobjChild[i].activeSelf == true ) {
				return true;
			}
		}
		return false;
	}

	public int GetDisturbanceId( int id ) {
		return GameResData.player[id].weaponType;
	}

	public void ResetPosition() {
		for( int i = 0; i < mChildNum; ++i ) {
			gobjChild[i].GetComponent<AttackEffect>().ResetPosition();
		}
	}

	public void ChangeMonsterMaterial( Material mat ) {
		// Walks the current children instead of the cache and expects each child to carry an
		// AttackEffect.
		foreach( Transform trans  in gameObject.transform ) {
			trans.gameObject.GetComponent<AttackEffect>().ChangeMonsterMaterial( mat );
		}
	}
}
