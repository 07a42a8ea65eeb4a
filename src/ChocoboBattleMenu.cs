/*
 * Mirrors the saved sound options on two on/off buttons. Initialize sets each button sprite from
 * MenuCommon.Option. Each toggle handler flips a flag, saves the options, plays a click sound and
 * swaps the sprite, with sprite suffix 0 meaning on and 1 meaning off.
 */
using UnityEngine;

public class ChocoboBattleMenu : MonoBehaviour {

	public GameObject	gobjSeVolumeBtn;
	public GameObject	gobjBgmVolumeBtn;

	public void Initialize()
	{
		UISprite	spSe	= gobjSeVolumeBtn.GetComponent<UISprite>();
		spSe.spriteName		= ( MenuCommon.Option.SeOn != true ) ? "Com_OnOffButton_1" : "Com_OnOffButton_0";
		
		UISprite	spBgm	= gobjBgmVolumeBtn.GetComponent<UISprite>();
		spBgm.spriteName	= ( MenuCommon.Option.BgmOn != true ) ? "Com_OnOffButton_1" : "Com_OnOffButton_0";
	}

	/*
	 * @brief	SE ON／OFF切り替え
	 */
	private void OnSeOnOff()
	{
		//データOnOff
		bool	bSave	= true;
		// XOR with true flips the flag, so on becomes off and off becomes on. The save follows
		// immediately so the change persists.
		MenuCommon.Option.SeOn	^= bSave;
		MenuCommon.SaveOption();
		
		//サウンド再生
		SoundDrv.PlaySe( "se1001" );

		//スプライト
		if( MenuCommon.Option.SeOn == true )
		{
			gobjSeVolumeBtn.GetComponent<UISprite>().spriteName	= "Com_OnOffButton_0";
		}else
		{
			gobjSeVolumeBtn.GetComponent<UISprite>().spriteName	= "Com_OnOffButton_1";
		}
	}
	
	/*
	 * @brief	BGM ON/OFF切り替え
	 */
	private void OnBgmOnOff()
	{
		//データOnOff
		bool	bSave	= true;
		MenuCommon.Option.BgmOn	^= bSave;
		MenuCommon.SaveOption();
		
		//サウンド再生
		SoundDrv.PlaySe( "se1001" );
		SoundDrv.ChangeBgmOnOff();
		
		//スプライト
		if( MenuCommon.Option.BgmOn == true )
		{
			gobjBgmVolumeBtn.GetComponent<UISprite>().spriteName	= "Com_OnOffButton_0";
		}else
		{
			gobjBgmVolumeBtn.GetComponent<UISprite>().spriteName	= "Com_OnOffButton_1";
		}
	}
}
