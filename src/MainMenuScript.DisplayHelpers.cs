using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System; // for Enum

/// <summary>
/// メインメニュースクリプト
/// </summary>
public partial class MainMenuScript : MonoBehaviour {

//--------------------------------------------------- static

	/// <summary>
	/// アクティビティログ表示更新
	/// </summary>
	static public void updateMaterialWindow(string text)
	{
		scrollActivityObject.GetComponent<ScrollActivity>().updateActivityText(text);
	}

	static public void setCollectAllButtonEnable(bool enable)
	{
		pictCollectAllButtonObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(enable);
		pictCollectAllButtonObject.GetComponent<Collider>().enabled = enable;
	}

	static public void dispQuestBG(int bg_no)
	{
		if (bgLoadId == bg_no)
		{
			return;
		}
		generalofMenu.transform.Find("Menu Quest BG/BG Camera/Anchor/BG").GetComponent<MenuQuestBgClippingSetting>().Setting();
		bgLoadId = bg_no;
		QuestBgLoader.BgLoad(bgLoadId);
		isBgLoading = true;
	}
	void finishDispQuestBG()
	{
		GameObject Quest_BG = generalofMenu.transform.Find("Menu Quest BG/BG Camera/Anchor/BG/Quest_BG").gameObject;
		UISprite player = Quest_BG.GetComponent<UISprite>();

		GameObject filterObj = generalofMenu.transform.Find("Menu Quest BG/BG Camera/Anchor/BG/QuestBgFilter").gameObject;
		UISprite filter = filterObj.GetComponent<UISprite>();
		player.alpha = 1f;
		filter.alpha = 1f;
		IsQuestBGFadeIn = false;
	}

	static public void hideQuestBG()
	{
		bgLoadId = -1;
		GameObject Quest_BG = generalofMenu.transform.Find("Menu Quest BG/BG Camera/Anchor/BG/Quest_BG").gameObject;
		UISprite player = Quest_BG.GetComponent<UISprite>();

		GameObject filterObj = generalofMenu.transform.Find("Menu Quest BG/BG Camera/Anchor/BG/QuestBgFilter").gameObject;
		UISprite filter = filterObj.GetComponent<UISprite>();

		if (player.alpha > 0 && IsQuestBGFadeOut == false )
		{
			IsQuestBGFadeOut = true;
			player.alpha = 1f;
			filter.alpha = 1f;

			TweenAlpha tweenAlpha = TweenAlpha.Begin(Quest_BG, 0.5f, 0.0f);
			tweenAlpha.eventReceiver = mainMenuScriptObject;
			tweenAlpha.callWhenFinished = "finishHideQuestBG";
			TweenAlpha.Begin(filterObj, 0.5f, 0.0f);
		}
	}

	void finishHideQuestBG()
	{
		IsQuestBGFadeOut = false;
	}

	static public void setQuestText(string text)
	{
		questTextObject.transform.Find("QuestText").GetComponent<UILabel>().text = text;
	}

	/// <summary>
	/// プレイヤーが装備しているボード表示更新
	/// </summary>
	static public void updateEquipView(GameObject obj)
	{
		Transform t = equipViewObject.transform.Find("EquipParent");
		int childs = t.childCount;
		for (int i = childs - 1; i >= 0; i--)
		{
			Destroy(t.GetChild(i).gameObject);
		}

		if (obj != null)
		{
			obj.SetActive(true);
			obj.layer = t.gameObject.layer;
			obj.transform.parent = t;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;

			obj.transform.GetComponent<LongtapButton>().enabled = false;
			UIButtonMessage messageObject = obj.transform.GetComponent<UIButtonMessage>();
			messageObject.target = mainMenuScriptObject;
			messageObject.functionName = "selectEquipViewItem";

			GameObject equipText = equipViewObject.transform.Find("Text").GetComponent<UILabel>().gameObject;
			equipText.SetActive(true);
			UISprite equipCharacter = equipViewObject.transform.Find("Character").GetComponent<UISprite>();
			equipCharacter.atlas = AssetLoader.GetCharaAtlas();
			equipCharacter.spriteName = string.Format("Menu_Job_{0:D3}_0", Menu_PartyScript.SelectStatusDetail.getGid());
			equipCharacter.gameObject.SetActive(true);
		} else {
			equipViewObject.transform.Find("Text").gameObject.SetActive(false);
			equipViewObject.transform.Find("Character").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// プレイヤーが装備しているボードを選択した
	/// </summary>
	void selectEquipViewItem()
	{
		u_item item = MenuCommon.UserItem.getItemData(Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().ListCharacterData.Id, Menu_ItemListScript.SelectSlotIndex);
		dispItemDetailWindow(item);
	}

	void dispPremiumSkillInfo()
	{
		SoundDrv.PlaySe("se1001");
		dispMenuInputMask();
		dispWebViewCloseButton();
		setActiveWebView(true, DefineURL.PremiumSkillInformation);
	}

	void pushCollectAll()
	{
		SoundDrv.PlaySe("se1001");
		GameObject request = new GameObject("pictlogica_collectall_apiobj");
		Pictlogica_collectall collectall = request.AddComponent<Pictlogica_collectall>();
		collectall.startGet();
	}
	
	void pushGuestReloadButton()
	{
		if (guestReloadCount <= 0)
		{
			guestReloadCount = 300; // 60fpsで発動しちゃわないように5秒(=300fps)くらいあけてほしい
			SoundDrv.PlaySe("se1001");

			Menu_GuestSelectScript scr = Menu_GuestSelectScript.MenuGuestSelectScriptObject.GetComponent<Menu_GuestSelectScript>();
			scr.ReloadInit();
			if (scr.IsFirst)
			{
				scr.dispGuestSelectFirst();
			} else {
				scr.dispGuestSelect();
			}
		}
	}

    // 検索文字列が入ったボックスを真っさらな状態にして表示を更新
	void initSearchText()
	{
		searchTextObject.transform.Find("Window").GetComponent<UIInput>().text = string.Empty;
		updateSearchText();
	}

    // 検索文字列ボックスが更新された
    void updateSearchText()
    {
        UIInput u = searchTextObject.transform.Find("Window").GetComponent<UIInput>();

        bool result = true;
        if (Utility.CheckSurrogateOrCombiningCharacter(u.text))
        {
            // サロゲートペアと結合文字は絵文字として出ているのでNG
            result = false;
        }
		else if (!Utility.isIncludeFont(u))
		{
			result = false;
		}

        if (result == false)
        {
           u.text = string.Empty;
            dispMenuWindow(MenuCommon.WindowType.OK, "使用できない文字列が\n含まれています", Vector2.zero, null, null, "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
        }

		Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().setSearchText(u.text);
    }
	
	/// <summary>
	/// フッタ処理
	/// </summary>
	public static void footerProc(MenuCommon.MenuType type)
	{
		Menu_PartyScript.IsExabattlia = false;
		Menu_PartyScript.IsEndless = false;
		Menu_PartyScript.IsChocoboDungeon = false;
		Quest_clear.isYakata = false;

		SoundDrv.PlaySe("se1001");
		TutorialCommon.SetCursorActive(false);
		isQuestBonus = false;
		hideQuestBG();

        switch (type)
        {
        case MenuCommon.MenuType.Plate:
                FooterObject.transform.Find("FooterButton0/TutorialSelectCursor").gameObject.SetActive(false);
			MenuCommon.staminaRatioCheckFlag = true;
            changeBodyMenu("Menu_Plate", Menu_PlateScript.MenuPlateScriptObject, "setPlateMenu");
			break;
        case MenuCommon.MenuType.Quest:
			FooterObject.transform.Find("FooterButton1/TutorialSelectCursor").gameObject.SetActive(false);
			Menu_QuestScript.IsQuestSelect = false;
			MenuCommon.staminaRatioCheckFlag = true;
			changeBodyMenu("Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genMapItem");
			break;
        case MenuCommon.MenuType.Party:
			FooterObject.transform.Find("FooterButton2/TutorialSelectCursor").gameObject.SetActive(false);
			MenuCommon.expRatioCheckFlag = true;
			changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setPartyTopMenu");
			break;
        case MenuCommon.MenuType.Shop:
			changeBodyMenu("Menu_Shop", Shop_Main.GobjMyself, "ShopTopActive");
			break;
		case MenuCommon.MenuType.Friend:
			changeBodyMenu("Menu_Friend", Friend_Main.GobjMyself, "setTopList");
			break;
		case MenuCommon.MenuType.Other:
			changeBodyMenu("Menu_Others", Menu_OthersScript.MenuOtherScriptObject, "setOtherTopMenu");
			break;
        default:
                Utility.LogError("ありえない..[" + System.Reflection.MethodBase.GetCurrentMethod().Name + "]");
			break;
		}
	}

	public static void startWaitCharacterLoad(MenuCommon.MenuType type)
	{
		TempMenuType = type;
		mainMenuScriptObject.GetComponent<MainMenuScript>().StartCoroutine("waitCharacterLoad");
	}
	IEnumerator waitCharacterLoad()
	{
		while (CharacterLoader.IsLoading())
		{
			yield return 1;
		}

		closeMenuInputMask();

		footerProc(TempMenuType);
	}

	
	//---------------------------------------------------
	/// <summary>
	/// WebView用処理
	/// </summary>
	public static void closeWebView()
	{
		if (webViewObject != null)
		{
			Destroy(webViewObject);
			webViewObject = null;
		}
		// 判定処理
		if (mainMenuScriptObject.GetComponent<MainMenuScript>().CheckDeer)
		{
			mainMenuScriptObject.GetComponent<MainMenuScript>().CheckDeer = false;

			GameObject request = new GameObject("info_checkregbridge_apiobj");
			Info_checkregbridge target = request.AddComponent<Info_checkregbridge>();
			target.startCheck();
		}
	}
	public static void setActiveWebView(bool active, string url = "about:blank", bool check_deer = false)
	{
		// 帰らないヨ情報だけセットしとく
		mainMenuScriptObject.GetComponent<MainMenuScript>().CheckDeer = check_deer;
		
		if (active)
		{
			if (webViewObject == null)
			{
				webViewObject = uiCameraObject.transform.Find("Anchor/WebViewObject").gameObject.AddComponent<WebViewObject>();
				webViewObject.Init((msg) =>
				{
					/* Webページ内リンクの時 */
					string url2 = msg.ToString();
					if (url2.IndexOf("menu-portal.example") < 0)
					{
						Application.OpenURL(url2);
					}
				});
				
				webViewObject.LoadURL(url);
				webViewObject.SetVisibility(true);
				#if !UNITY_WEBPLAYER && !UNITY_WEBGL
				if (Application.platform == RuntimePlatform.IPhonePlayer ||
				    Application.platform == RuntimePlatform.Android ||
				    Application.platform == RuntimePlatform.OSXPlayer ||
				    Application.platform == RuntimePlatform.OSXEditor)
				{
			    webViewObject.EvaluateJS(
			        "window.addEventListener('load', function() {" +
			        "	window.Unity = {" +
			        "		call:function(msg) {" +
			        "			var iframe = document.createElement('IFRAME');" +
			        "			iframe.setAttribute('src', 'unity:' + msg);" +
			        "			document.documentElement.appendChild(iframe);" +
			        "			iframe.parentNode.removeChild(iframe);" +
			        "			iframe = null;" +
			        "		}" +
			        "	}}, false);");
				}
				#endif
				webViewObject.SetMargins(0, 0, 0, (int)(108f / GameResData.cameraOrthographicSize));
			} else {
				webViewObject.LoadURL(url);
				webViewObject.SetVisibility(active);
			}
		} else if (webViewObject != null)
		{
			webViewObject.LoadURL(url);
			webViewObject.SetVisibility(active);
		}
	}
	
	// ここまで
	//---------------------------------------------------

	//---------------------------------------------------
	/// <summary>
	/// 仲介ロジック(サポート装備変更利便性向上策)
	/// </summary>
	public void supportChangeSetting(bool support_mode)
	{
		changeNormalSupportButton.transform.Find("button").GetComponent<UISprite>().spriteName = support_mode ? "Menu_SupportChangeBtn_1" : "Menu_SupportChangeBtn_0";
	}
	//--------------------------------------------------
	/// <summary>
	/// 仲介ロジック(名前変更ショートカット)
	/// </summary>
	void changeNameTitleShortcut()
	{
		SoundDrv.PlaySe("se1001");
		changeBodyMenu("Menu_Others", Menu_OthersScript.MenuOtherScriptObject, "setNameChange", null, false);
	}

}
