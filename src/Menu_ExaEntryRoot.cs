/*
 * Each frame, this picks which open window should carry the funds display and calls
 * Menu_Funds.DispMenuFunds on it once. Hosts are tried in a fixed priority order: the eP menu, the
 * utility window, the continue window and then the entry screen. The first active one wins.
 * fundsLayer remembers the last host, so the call is not repeated every frame.
 */
using UnityEngine;

public class Menu_ExaEntryRoot : MonoBehaviour {

	enum eFundsLayer : int {
		non = 0,
		nextBattle,
		epWindow,
		utilityWinndow,
		retryWinndow,
	}

	eFundsLayer fundsLayer;
	bool epWindowOpenFlg;
	int bef_gem_num;
	int bef_ep_num;

	void Update () {
		setFunds();
	}

	void setFunds(){

		// A change in the eP window's open state or in either balance refreshes the snapshots and
		// clears fundsLayer. The current host then redraws with the new numbers on this same pass.
		if( MEnu_ExaEpWindow.IsOpen() != epWindowOpenFlg ||
		   MenuCommon.UserPoint.Gem != bef_gem_num ||
		   MenuCommon.UserPoint.FriendPoint != bef_ep_num)
{
			epWindowOpenFlg = MEnu_ExaEpWindow.IsOpen();
			bef_gem_num = MenuCommon.UserPoint.Gem;
			bef_ep_num = MenuCommon.UserPoint.FriendPoint;
			fundsLayer = eFundsLayer.non;
		}

		if( MEnu_ExaEpWindow.IsMenuOpen()){
			if( fundsLayer != eFundsLayer.epWindow ){
				GameObject go = MEnu_ExaEpWindow.GetInstance().GetComponent<MEnu_ExaEpWindow>().windowParent;
				// Until the window parent is active, fundsLayer stays unchanged, so the call is
				// retried next frame. Meanwhile the return below still skips the lower-priority
				// hosts.
				if( go.activeSelf ){
					Menu_Funds.DispMenuFunds( go, true, MenuCommon.UserPoint.Gem, true, MenuCommon.UserPoint.FriendPoint , LayerMask.NameToLayer("UtilityWindow"));
					fundsLayer = eFundsLayer.epWindow;
					Utility.Log( "setFunds epWindow");
				}
			}
			return;
		}

		if( Utility.UtilWindow != null && Utility.UtilWindow.activeSelf ){
			if( fundsLayer != eFundsLayer.utilityWinndow ){
				Menu_Funds.DispMenuFunds( Utility.UtilWindowActiveWindow, MEnu_ExaEpWindow.IsOpen(), MenuCommon.UserPoint.Gem, true, MenuCommon.UserPoint.FriendPoint , LayerMask.NameToLayer("UtilityWindow"));
				fundsLayer = eFundsLayer.utilityWinndow;
				
				Utility.Log( "setFunds UtilWindow");
			}
			return;
		}

		if( ExaContinueWindow.GetGameObject() != null && ExaContinueWindow.GetGameObject().activeSelf ){
			if( fundsLayer != eFundsLayer.retryWinndow ){
				Menu_Funds.DispMenuFunds( ExaContinueWindow.GetGameObject(), false, MenuCommon.UserPoint.Gem, true, MenuCommon.UserPoint.FriendPoint, LayerMask.NameToLayer("Default"));
				Utility.Log( "setFunds retryWinndow");
				fundsLayer = eFundsLayer.retryWinndow;
			}
			return;
		}

		if( Menu_ExaEntry.GetMyselfInstance() != null && Menu_ExaEntry.GetMyselfInstance().activeSelf ){
			if( fundsLayer != eFundsLayer.nextBattle ){
				Menu_Funds.DispMenuFunds( Menu_ExaEntry.GetMyselfInstance(), false, MenuCommon.UserPoint.Gem, true, MenuCommon.UserPoint.FriendPoint, LayerMask.NameToLayer("EventAnnounce"));
				fundsLayer = eFundsLayer.nextBattle;
				Utility.Log( "setFunds nextBattle");
			}
			return;
		}
	}
}
