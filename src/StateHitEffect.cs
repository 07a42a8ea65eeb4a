using UnityEngine;

/// <summary>
/// One pooled effect slot; ssEffect is indexed by the effect ID, and entries may be null.
/// </summary>
public class StateHitEffect : MonoBehaviour 
{
	
	public GameObject[] ssEffect;
	
	bool mIsActive;
	int mId;
	
	void Start()
	{
		mIsActive = false;
		foreach( GameObject obj in ssEffect ){
			if( obj == null ){
				continue;	
			}
			
			obj.SetActive( false );
		}	
	}
	
	void Update()
	{
		if( mIsActive ){
			// The slot frees itself once the SpriteStudio animation stops, which makes it
			// available to the controller again.
			if( !ssEffect[mId].GetComponentInChildren<Script_SpriteStudio_Root>().StatusIsPlaying ){
				mIsActive = false;
				ssEffect[mId].SetActive( false );
			}
		}
	}
	
	// 有効かどうか
	public bool IsActive()
	{
		return( mIsActive );
	}
	
	// エフェクトの設定
	public void Play( int id, Vector3 setPos )
	{
		// An ID beyond the array or with no effect is ignored and the slot stays inactive.
		// Negative IDs are not checked here.
		if( ssEffect.Length <= id || ssEffect[id] == null ){
			return;
		}
		mId = id;
		
		transform.localPosition = setPos;
		
		ssEffect[id].SetActive( true );
		ssEffect[mId].GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay(
			-1,
            1,
			-1,
			0.0f,
            Script_SpriteStudio_Root.PlayStyle.NO_CHANGE,
            string.Empty,
			int.MinValue,
			string.Empty,
			int.MaxValue
		);
		
		mIsActive = true;
	}
}
