/*
 * After Initialize, polls each frame until its slot's material has loaded, applies it with a fixed
 * shader and hides itself; Set later shows it next to a given position in the stand animation.
 */
using UnityEngine;

public class SupportChara : MonoBehaviour
{
	bool mIsLoad;
	int mId;
	
	//-------------------------------------------------
	// @brief 初期化
	//-------------------------------------------------
	public void Initialize( int id )
	{
		mId = id;
		mIsLoad = true;
	}
	
	//-------------------------------------------------
	// @brief 更新
	//-------------------------------------------------
	void Update()
	{
		if( mIsLoad ){
			Material mtl = CharacterLoader.GetSupportMemoria( mId );
			if( mtl != null ){
				CharaMgr loader = gameObject.GetComponentInChildren<CharaMgr>();
				mtl.shader = Shader.Find("Custom/SpriteStudio5/Mix");
				loader.SetMaterial( mtl );
				
				// ready state
				mIsLoad = false;
				gameObject.SetActive( false );
			}
			
		}
	}
	
	public void Set( Vector3 trans )
	{
		gameObject.SetActive( true );
		
		// Example: a position of (100, 50, 0) places the character at (140, 50, 1).
		trans.x += 40;
		trans.z += 1;			// 敵のメモリアと同じ高さ
		
		gameObject.transform.localPosition = trans;
		gameObject.GetComponentInChildren<CharaMgr>().ChangeSsAnim( CharaMgr.eCharaStat.Stand, false );
	}
}
