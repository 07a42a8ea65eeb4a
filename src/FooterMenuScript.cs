/*
 * Handles a tap on one footer button. Taps are ignored while a menu window is shown or characters
 * are loading. In the tutorial, finishCheckUrl is called directly; otherwise an
 * EventParam_checkurl request is started with this component. finishCheckUrl opens the
 * collaboration reward screen when a reward list exists. Otherwise it runs footerFunc for itemType
 * and plays the tap effect and icon animation.
 */
using UnityEngine;

public class FooterMenuScript : MonoBehaviour
{
	public MenuCommon.MenuType itemType;
	
	private GameObject footerIconObject;
    private GameObject tapEffectObject;
	
	// Use this for initialization
	void Start ()
	{
		footerIconObject = this.gameObject.transform.FindChild("FooterIcon").gameObject;
        tapEffectObject = this.gameObject.transform.FindChild("TouchEffect_Control").gameObject;
        tapEffectObject.SetActive(false);
	}
	
	private void pushFooterButton()
	{
		if (MainMenuScript.IsMenuWindowDisplay)
			return;

		if(CharacterLoader.IsLoading2()) return;

		if((MainMenuScript.IsTutorial == true))
		{
			finishCheckUrl();
		} else {
			GameObject apiObj = new GameObject("checkurl_apiobj");
			EventParam_checkurl api = apiObj.AddComponent<EventParam_checkurl>();
			api.startGet( this );
		}
	}


	public void finishCheckUrl()
	{
		// A pending reward list takes priority over the menu this button would open.
		if(Menu_CollaboRewardScript.RewardList != null){
			MainMenuScript.dispFooterInputMask();
			MainMenuScript.changeBodyMenu( "Menu_CollaboReward", Menu_CollaboRewardScript.MenuCollaboRewardScriptObject, "dispCollaboReward", null, true, true );
			
		} else {
			footerFunc( itemType );

	        tapEffectObject.SetActive(true);
	        tapEffectObject.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay();
		
			// Stopping first restarts TapIcon from its beginning even if it is still playing.
			footerIconObject.GetComponent<Animation>().Stop();
	        footerIconObject.GetComponent<Animation>().Play("TapIcon");
		} 
	}
	public static void footerFunc( MenuCommon.MenuType type )
	{
		// Reset before the guard, so it happens even when the switch is skipped.
		Menu_PartyScript.IsReturnSupport = false;
		
		if (MainMenuScript.IsMenuWindowDisplay)
			return;
		
		// Every condition must hold; otherwise the tap does nothing.
		if (!CharacterLoader.IsLoading2()
            && MainMenuScript.AsyncChangeAnimationObject == null
            && !API_Access.AccessSemaphore
		    && !DeployMenuScript.DeployMenuLoading)
		{
			// In endless mode the fixed party is restored first, and the menu change waits for
			// characters to load behind an input mask.
			if (Menu_PartyScript.IsEndless)
			{
				Menu_PartyScript.ReturnFixParty();
				
				MainMenuScript.startWaitCharacterLoad( type );
				MainMenuScript.dispMenuInputMask();
				
			}
			else
				MainMenuScript.footerProc( type );	//メニュー切り替え
		}
	}
}
