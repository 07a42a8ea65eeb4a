/*
 * Hands a status-effect animation to the first idle StateHitEffect slot and reports whether any
 * slot is still playing.
 */
using UnityEngine;

public class StateHitEffectController : MonoBehaviour {
	
	// ビットと状態異常エフェクトの対応表
	public static int[] stateEffectIdTbl = new int[]{
		0,
		1,
		-1,
		-1,
		-1,
		-1,
		3,
		-1,
		2,
		4,
		5,
		-1,
		6,
		-1,
		10,
		11,
		12,
		-1,
		-1,
		-1,
	};
		
		
		
	public GameObject[]	gobjEffects;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	// エフェクト再生
	public void SetEffect( int eId, Vector3 trans )
	{
		// Slots are tried in array order; if every slot is busy the request is dropped silently.
		foreach( GameObject obj in gobjEffects ){
			if( !obj.GetComponent<StateHitEffect>().IsActive() ){
				// z is set to -1 for every effect, whatever the passed position held.
				trans.z = -1;
				obj.GetComponent<StateHitEffect>().Play( eId, trans );
				
				return;
			}
		}
	}
	
	public bool IsPlaying()
	{
		foreach( GameObject obj in gobjEffects ){
			if( obj.GetComponent<StateHitEffect>().IsActive() ){
				return( true );
			}
		}
		
		return( false );
	}
}
