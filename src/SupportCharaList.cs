/*
 * One entry in the support list: Initialize binds it to a slot, sets its memoria sprite and hides
 * the turn counter when num is zero or below, and a tap forwards the slot number to msgObject.
 */
using UnityEngine;

public class SupportCharaList : MonoBehaviour
{
	public GameObject gobjIcon;
	public GameObject gobjMemoria;
	public GameObject gobjTurnNum;
	
	public GameObject msgObject;		//!< OnSupportCharaのメッセージ送り先
	
	int mId;
	
	//-------------------------------------------------
	// @brief 初期化
	//-------------------------------------------------
	public void Initialize( int id )
	{
		mId = id;

		// memoria
		UISprite memoria = gobjMemoria.GetComponentInChildren<UISprite>();
		gobjMemoria.GetComponent<UISprite>().atlas = AssetLoader.GetCharaCutAtlas();
		// Example: cid 7 gives the sprite name CharaCut_007_0.
		memoria.spriteName = "CharaCut_"+GameResData.support[mId].cid.ToString( "000" )+"_"+"0";
		
		if( GameResData.support[mId].num <= 0 ){
			gobjTurnNum.SetActive( false );	
		}
	}
	
	//-------------------------------------------------
	// @brief ボタンコールバック
	//-------------------------------------------------
	void OnSupport()
	{
		msgObject.SendMessage( "OnSupport", mId );
	}
	
	public void SetIn()
	{
		gameObject.SetActive( true );	
	}
	
	public void SetOut()
	{
		gameObject.SetActive( false );	
	}
}
