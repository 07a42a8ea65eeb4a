/*
 * Fills one row of the matching screen's party list. setData shows either an empty slot or a
 * player's name, slot number, leader marker, four characters, support entries, party HP and heal
 * value. setMessage switches the row's badge. The matching screen clones one row per slot and
 * later calls setMessage with a slot number, so only the row showing that slot changes. Tapping a
 * row opens the party detail window.
 */
using UnityEngine;
using static MenuCommon;

namespace MultiPlayMenu
{
	public class Menu_MultiPartyData : MonoBehaviour 
	{
		public GameObject			goPartyData;
		public UISprite				usPlayerNo;
		public UISprite				usFlame;
		public UISprite				usEntryMessage;
		public UILabel				ulUserName;

		public UILabel				ulPartyHP;
		public UILabel				ulPrayRcvNum;
		public GameObject			goLeaderParticle;

		public GameObject[]			goCharaDataArray;
		public GameObject[]			goSupportCharaDataArray;

		private int					PartyIndex;						//内部管理用
		private int					LeaderIndex;					//内部管理用
		private PartyData			partyData;						//内部管理用

		/// <summary>
		/// The leader marker's x is -239 + 120 × leaderIndex, so leader 2 puts it at 1.
		/// </summary>
		private readonly int		CharaDataBaseX	= -239;				//キャラの基準位置
		private readonly int		CharaDataOfsX	= 120;				//キャラの間隔率

		public void setData(int index, PartyData pDat)
		{
			partyData										= pDat;

			PartyIndex										= index;
			usPlayerNo.spriteName							= string.Format("Menu_MultiPlayerNum_{0}", PartyIndex);

			if (pDat == null)
			{
				goPartyData.SetActive(false);
				usEntryMessage.gameObject.SetActive(true);
				// An empty slot keeps the badge visible with state 0 and uses the empty frame.
				setMessage(0);
				usFlame.spriteName							= "Menu_MultiPlayerFlame_empty";
				return;
			}

			goPartyData.SetActive(true);
			setMessage(-1);
			ulUserName.text									= pDat.userName;

			LeaderIndex											= pDat.leaderIndex;
			goLeaderParticle.transform.localPosition			= new Vector3(CharaDataBaseX + CharaDataOfsX * LeaderIndex, 47f, -20f);

			usFlame.spriteName								= string.Format("Menu_MultiPlayerFlame_{0}", PartyIndex);

			for (int ii = 0; ii < 4; ii++)
			{
				// memoriaSet must hold at least four entries, and a null position hides its
				// character.
				if (pDat.memoriaSet[ii] != null)
				{
					goCharaDataArray[ii].SetActive(true);
					goCharaDataArray[ii].GetComponent<Mrnu_MultiCharaData>().setData(pDat.memoriaSet[ii]);
				}
				else
				{
					goCharaDataArray[ii].SetActive(false);
				}
			}

			for (int ii = 0; ii < 5; ii++)
			{
				goSupportCharaDataArray[ii].GetComponent<Menu_MultiSupportCharaData>().setData();
			}

			// Element 0 of the returned range is shown as the party HP, and it is passed with
			// element 1 to compute the heal value.
			int[] partyHP_range	= MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().multiplayPartyDetailWindow.GetPartyHP_Heal(pDat.memoriaSet);


			ulPartyHP.text										= partyHP_range[0].ToString();
			ulPrayRcvNum.text									= BattleCommon.GetHealRate(partyHP_range[0], partyHP_range[1], 1.0f).ToString();
		}

		public void setMessage(int playerID, int stat)
		{
			// Rows without a party never match, so the badge on an empty row stays as it is.
			if (partyData != null && playerID == partyData.playerID)
			{
				setMessage(stat);
			}
		}

		public void setMessage(int stat)						//-1:準備完了以外、0:参加中、１:準備完了
		{
			if (stat == -1)
			{
				usEntryMessage.gameObject.SetActive(false);
				return;
			}

			usEntryMessage.gameObject.SetActive(true);
			usEntryMessage.spriteName							= string.Format("Menu_MultiEntryMessage_{0}", stat);
		}

        void ClickItem()
        {
			SoundDrv.PlaySe("se1001");
			// Opens the detail window with this row's name, characters and leader position.
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().multiplayPartyDetailWindow.Initialize(partyData.userName, partyData.memoriaSet, LeaderIndex);
        }
	}
}
