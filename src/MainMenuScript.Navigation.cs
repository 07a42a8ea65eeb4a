/*
 * Runs navigation inside the main menu: back-button unwinding of the shared backStateManager
 * stack, closing and steering the embedded web view and its support button, switching quest
 * categories, and filling quest data before a stage starts. Back navigation treats the top stack
 * entry as the screen to reopen through changeBodyMenu. Quest tab handlers change the category
 * first and then refresh the footer for the quest menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MainMenuScript : MonoBehaviour
{
		

		
		public void pushBackButton_Pop(int popNum = 1)
		{
			TutorialCommon.SetCursorActive (false);
			EscapekeyEnabled = true;
			// With more than two entries, popNum entries are popped and the new top is reopened
			// with both trailing flags false; e.g. five entries and popNum 2 leave three, and the
			// third-pushed entry is shown.
			if (backStateManager.Count > 2) {
				for (int i = 0; i < popNum; i++) {
					backStateManager.Pop ();
				}
				ReturnData temp = backStateManager.Peek ();
				changeBodyMenu (temp.returnScene, temp.returnGameObject, temp.returnMethodName, temp.returnArgumentObject, false, false);
			} else if (backStateManager.Count > 1) {
				backStateManager.Pop ();
				ReturnData temp = backStateManager.Peek ();
				changeBodyMenu (temp.returnScene, temp.returnGameObject, temp.returnMethodName, temp.returnArgumentObject, true, true);
			} else if (backStateManager.Count > 0) {
				ReturnData temp = backStateManager.Peek ();
				changeBodyMenu (temp.returnScene, temp.returnGameObject, temp.returnMethodName, temp.returnArgumentObject, true, true);
			}
		}
		
		/// <summary>
		/// Pops without reopening anything, so the caller must show the matching screen itself.
		/// </summary>
		public static void popBackState() {
			backStateManager.Pop();
		}
		
		private void pushWebViewCloseButton() {
			SoundDrv.PlaySe("se1001");
			// Removes the input mask, the web view and every button shown alongside it in one
			// step.
			closeMenuInputMask();
			closeWebView();
			closeWebViewCloseButton();
			closeWebViewBFButton();
			closeSupportButton();
		}
		
		private void pushWebViewBackButton() {
			webViewObject.EvaluateJS("history.back();");
		}
		
		private void pushWebViewForwardButton() {
			webViewObject.EvaluateJS("history.forward();");
		}
		
		public static void dispWebViewCloseButton() {
			closeWebViewButtonObject.SetActive(true);
		}
		
		public static void closeWebViewCloseButton() {
			closeWebViewButtonObject.SetActive(false);
		}
		
		public static void dispWebViewBFButton() {
		}
		
		public static void closeWebViewBFButton() {
		}
		
		private void pushGotoSupportButton() {
			SoundDrv.PlaySe("se1001");
			Application.OpenURL(DefineURL.SupportURL);
		}

		public static void dispSupportButton() {
			supportButtonObject.SetActive(true);
		}

		public static void closeSupportButton() {
			supportButtonObject.SetActive(false);
		}
		
		private void pushChangeQuestModeButton()
		{
			// Cycles through the three categories by their numeric values: 0 goes to 1, 1 to 2,
			// and 2 becomes 3, which wraps to 0.
			int category = (int)MenuCommon.nowQuestCategorie + 1;
			if (category >= 3) {
				category = 0;
			}
			changeQuestCategory ((MenuCommon.QuestType)category);
			FooterMenuScript.footerFunc (MenuCommon.MenuType.Quest);
		}
		
		private void pushNormalQuestModeTab()
		{
			if (MenuCommon.nowQuestCategorie != MenuCommon.QuestType.Normal) {
				changeQuestCategory (MenuCommon.QuestType.Normal);
				FooterMenuScript.footerFunc (MenuCommon.MenuType.Quest);
			}
		}

		private void pushSpecialQuestModeTab()
		{
			if (MenuCommon.nowQuestCategorie != MenuCommon.QuestType.Special) {
				changeQuestCategory (MenuCommon.QuestType.Special);
				FooterMenuScript.footerFunc (MenuCommon.MenuType.Quest);
			}
		}

		private void pushGilQuestModeTab()
		{
			// This tab responds only at rank 30 or higher, and pressing the already active tab
			// does nothing.
			if (MenuCommon.UserCore.Rank >= 30 && MenuCommon.nowQuestCategorie != MenuCommon.QuestType.Gil) {
				changeQuestCategory (MenuCommon.QuestType.Gil);
				FooterMenuScript.footerFunc (MenuCommon.MenuType.Quest);
			}
		}

		public static void QuestStageInitialize()
		{
			GameResData.PlayerWorkInit ();

			// Only regular quests take their data from the selected map and quest IDs; a resumed
			// battle keeps its existing QuestData object and only these fields are overwritten.
			if ( !Menu_PartyScript.IsExabattlia && !Menu_PartyScript.IsChocoboDungeon ) {
				m_quest questdata = Utility.getQuestStageData (Menu_QuestScript.SelectMapID, Menu_QuestScript.SelectQuestID);

				if (!QuestResData.resumeBattle.IsPlaying) {
					GameResData.questData = new GameResData.QuestData(0);					
				}

				GameResData.questData.isExa = false;
				GameResData.questData.groupId = Menu_QuestScript.SelectMapID;
				GameResData.questData.lv = Menu_QuestScript.SelectQuestID;
				GameResData.questData.groupTitle = questdata.GTitle;
				GameResData.questData.questTitle = questdata.QTitle;
				GameResData.questData.questText = MenuCommon.questOpeningText;
				GameResData.questData.questTextEd = MenuCommon.questEndingText;
				GameResData.questData.userExp = (int)questdata.UserExp;
				GameResData.questData.picDifficulty = questdata.PicDifficulty;
				GameResData.questData.bgm = (Byte)questdata.Bgm;
				GameResData.questData.itemType = (Byte)questdata.ItemType;
				GameResData.questData.itemId = (Byte)questdata.ItemId;
			}
			
			// Chocobo dungeon runs always get a fresh QuestData, even when a battle is resuming,
			// while Exabattlia runs leave questData untouched.
			if ( Menu_PartyScript.IsChocoboDungeon ) {
				GameResData.questData = new GameResData.QuestData (0);
			}

		}

}
