/*
 * Builds five support character objects from one template, one per support slot in GameResData,
 * and routes skill starts and parameter lookups to enabled slots with a matching skill. Initialize
 * must run first, since it fills gobjChara, which the other methods index by slot number. Slot 0
 * always holds the template itself; other disabled slots stay null.
 */
using UnityEngine;

public class SupportCharaController : MonoBehaviour
{
	GameObject[] gobjChara;
	public GameObject gobjCopyBase;
	
	public void Initialize()
	{
		// Fixed at five, so GameResData.support needs at least five entries for these loops.
		gobjChara = new GameObject[5];	
		
		gobjChara[0] = gobjCopyBase;
		// The template is hidden when slot 0 is unused, but the clones are made from it anyway, so
		// they copy that inactive state until CopyObject activates them.
		if( !GameResData.support[0].enable ){
			gobjChara[0].SetActive( false );	
		}
		
		// Copy object
		for( int i=1; i<gobjChara.Length; ++i ){
			if( !GameResData.support[i].enable ){
				continue;	
			}
			
			CopyObject( i );
		}
		
		// Each enabled slot is activated so its Update can poll the material load; SupportChara
		// hides itself again once loaded.
		for( int i=0; i<gobjChara.Length; ++i ){
			if( !GameResData.support[i].enable ){
				continue;	
			}
			
			gobjChara[i].SetActive( true );
			gobjChara[i].GetComponent<SupportChara>().Initialize( i );
		}
	}
	
	//-------------------------------------------------
	// @brief キャラ生成
	//-------------------------------------------------
	void CopyObject( int id )
	{
		GameObject copyObj = GameObject.Instantiate( gobjCopyBase ) as GameObject;
		copyObj.SetActive( true );
		copyObj.transform.parent = gobjCopyBase.transform.parent;
		copyObj.transform.localPosition = Vector3.zero;
		copyObj.transform.localScale = Vector3.one;
		
		// Stores the object carrying SupportChara, which may be a child of the clone rather than
		// the clone root.
		gobjChara[id] = copyObj.GetComponentInChildren<SupportChara>().gameObject;
		
		// Set initial position
		gobjChara[id].transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
	}
	
	//-------------------------------------------------
	// @brief ジョブスキル開始
	//-------------------------------------------------
	public void SetJobSkill( Define.eSkill skillId, Vector3 setTrans )
	{
		for( int i=0; i<gobjChara.Length; ++i ){
			if( !GameResData.support[i].enable ){
				continue;	
			}
			
			// Every enabled slot with the matching skill is shown, so several supports can appear
			// for one skill.
			if( GameResData.support[i].skillId != (int)skillId ){
				continue;	
			}
			
			gobjChara[i].GetComponent<SupportChara>().Set( setTrans );
		}
	}
	
	//-------------------------------------------------
	// @brief ジョブスキルパラメータ
	//-------------------------------------------------
	public int GetJobSkillParam( Define.eSkill skillId, int paramId )
	{
		for( int i=0; i<gobjChara.Length; ++i ){
			if( !GameResData.support[i].enable ){
				continue;	
			}
			
			// Only the first enabled slot with this skill is read; paramId 0 returns param0, any
			// other value returns param1, and 0 is returned when no slot matches.
			if( GameResData.support[i].skillId == (int)skillId ){
				if( paramId == 0 ){
					return( GameResData.support[i].param0 );	
				}
				else {
					return( GameResData.support[i].param1 );	
				}
			}
		}
		
		return( 0 );
	}
}
