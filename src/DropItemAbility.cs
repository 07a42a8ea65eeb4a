/*
 * Shows one dropped item on the quest-clear screen, loading its icon, rarity frame, name and count
 * from the drop list entry chosen by Initialize. pushIcon acts on that entry: in the shared sell
 * mode it toggles the item in QuestResData.sellItem and adjusts the static sell price and alert
 * count on QuestClearUserDataWindow; otherwise it opens a detail view through questClear.
 * SetIconMode dims entries marked sellFlg 2 in sell mode and restores them otherwise.
 */
using UnityEngine;
using System.Collections;

public class DropItemAbility : MonoBehaviour {

	public UISprite sprIcon;
	public GameObject gobjItemName;
	public UISprite sprFrame;
	public UILabel textPopup;
	public GameObject goSaleMark;

	public UILabel textNum;

	private const int c_defaultFontSize = 8;
	private const int c_defaultFontLen = 7;

	public QuestClearMain questClear;

	/// <summary>
	/// Index into QuestResData.dropData.dropItem used by every later handler.
	/// </summary>
	private int objID;

	/// <summary>
	/// Also turns the shared sell mode off, so every tile initialized resets that static flag.
	/// </summary>
	public void Initialize( int id)
	{
		QuestResData.DropItem myItems = QuestResData.dropData.dropItem[id];

		int myId = myItems.id;
		
		gobjItemName.GetComponent<AutoScaleLabel>().setString( myItems.name );
		sprFrame.atlas = AssetLoader.GetItemAtlas();
		goSaleMark.SetActive (false);
		
		textPopup.gameObject.SetActive( false );
		
		Set(myItems.type, myId, myItems.num);
		
		// Starts with the disabled-display label turned off; SetIconMode switches it on for
		// sellFlg 2 entries in sell mode.
		QuestClearUserDataWindow.questDropSellMode = false;
		gameObject.GetComponent<DisableDisplayLabel>().isEnabled = false;

		objID = id;
		
	}
	
	private void Set( int itemType, int itemId, int itemNum = 1 )
	{
		Utility.Log(itemType + " : " + itemId );
		
		// A type or id of -1 keeps the current icon; plates use the character atlas and all other
		// types the item atlas.
		if(itemType != -1 && itemId != -1)
		{
			sprIcon.spriteName = MenuCommon.GetIconSprName(itemType, itemId);
			switch( (Define.eItemType)itemType ) {
				case Define.eItemType.plate:
					sprIcon.atlas = AssetLoader.GetCharaAtlas();
					break;
				default:
					sprIcon.atlas = AssetLoader.GetItemAtlas();
					break;
			}
		}
		
		if( textNum != null )
		{
			textNum.gameObject.SetActive(false);
			
			// The count shows only above one, for example "x3".
			if ( itemNum > 1 )
			{
				textNum.gameObject.SetActive(true);
				textNum.text = string.Format("x{0}",itemNum);
			}
		}
		
		sprFrame.spriteName = MenuCommon.GetRarityFrameSprName(itemType, itemId);
	}

	private void pushIcon(){
		if(QuestClearUserDataWindow.questDropSellMode){
			// Entries with sellFlg 2 cannot be toggled and run the disabled-display effect
			// instead.
			if(QuestResData.dropData.dropItem[objID].sellFlg == 2){ 
				gameObject.GetComponent<DisableDisplayLabel>().startDisableDisplay();
			}else{
				// The sale mark doubles as the selection state: each toggle keeps the list, the
				// price total and the sellFlg 1 alert count in step.
				if ( goSaleMark.activeSelf == true ){
					goSaleMark.SetActive (false);
					QuestResData.sellItem.Remove(QuestResData.dropData.dropItem[objID]); 

					QuestClearUserDataWindow.questDropSellPrice -= getSellPrice(QuestResData.dropData.dropItem[objID].type,QuestResData.dropData.dropItem[objID].id); 

					if (QuestResData.dropData.dropItem[objID].sellFlg == 1){
						    QuestClearUserDataWindow.questDropSellAlert--;
					}
				}else{
					goSaleMark.SetActive (true);
					QuestResData.sellItem.Add(QuestResData.dropData.dropItem[objID]);

					QuestClearUserDataWindow.questDropSellPrice += getSellPrice(QuestResData.dropData.dropItem[objID].type,QuestResData.dropData.dropItem[objID].id);

					if (QuestResData.dropData.dropItem[objID].sellFlg == 1){
						QuestClearUserDataWindow.questDropSellAlert++;
					}
				}
				
				SoundDrv.PlaySe ("se1001");
			}

		}else{
			// Without a questClear target, taps outside sell mode do nothing.
			if( questClear == null ){return;}
			

			Define.eItemType myType = (Define.eItemType)QuestResData.dropData.dropItem[objID].type;
			int myId = QuestResData.dropData.dropItem[objID].id;
			
			string myUniqueId = QuestResData.dropData.dropItem[objID].uniqueId;
			
			switch( myType ) {
				case Define.eItemType.plate:
					// An owned plate with a known unique id opens that owned unit's details, with
					// no sound; otherwise details come from type and id.
					if(myUniqueId != null){
						if (MenuCommon.UserUnit.PossData.ContainsKey (myUniqueId)) {
							u_character hashTable = MenuCommon.UserUnit.PossData [myUniqueId];
							questClear.openDetail (hashTable);
						} else {
							questClear.openDetail (myType, myId);
							SoundDrv.PlaySe ("se1001");
						}
					}else{
						questClear.openDetail (myType, myId);
						SoundDrv.PlaySe ("se1001");
					}
					break;
					
				case Define.eItemType.weapon:
					questClear.openDetail (myType, myId);
					SoundDrv.PlaySe ("se1001");
					break;
				case Define.eItemType.ability:
					questClear.openDetail (myType, myId);
					SoundDrv.PlaySe ("se1001");
					break;
				case Define.eItemType.material:
					questClear.openDetail (myType, myId);
					SoundDrv.PlaySe ("se1001");
					break;
				case Define.eItemType.stock:
					questClear.openDetail (myType, myId);
					SoundDrv.PlaySe ("se1001");
					break;
			}
		}
	}
	
	/// <summary>
	/// Gets the sell price.
	/// </summary>
	/// <returns>The sell price.</returns>
	/// <param name="itemType">Item type.</param>
	/// <param name="itemId">Item identifier.</param>
	private int getSellPrice(int itemType,int itemId){
		// Types not listed, such as stock, give a price of 0.
		int sellPrice = 0;

		switch( (Define.eItemType)itemType ) {
			case Define.eItemType.plate:
			m_unit_character hashTabl = MasterData.UnitCharacterData[itemId];
			sellPrice = hashTabl.SellPrice;
				break;
			case Define.eItemType.weapon:
			m_unit_weapon hashTab = MasterData.UnitWeaponData[itemId];
			sellPrice = hashTab.SellPrice;
				break;
			case Define.eItemType.ability:
			m_unit_ability hashTa = MasterData.UnitAbilityData[itemId];
			sellPrice = hashTa.SellPrice;
				break;
			case Define.eItemType.material:
			m_unit_material hashT = MasterData.UnitMaterialData[itemId];
			sellPrice = hashT.SellPrice;
				break;
		}

		return sellPrice;
	}

	/// <summary>
	/// Clears the sale mark each time; outside sell mode every tile returns to full opacity.
	/// </summary>
	private void SetIconMode()
	{
		goSaleMark.SetActive (false);

		// Only sellFlg 2 entries are dimmed in sell mode; other tiles keep their current opacity.
		if(QuestClearUserDataWindow.questDropSellMode){
			if (QuestResData.dropData.dropItem[objID].sellFlg == 2){

				ButtonSetEnable(gameObject,false);

				gameObject.GetComponent<DisableDisplayLabel>().isEnabled = true;
			}
		}else{
			ButtonSetEnable(gameObject,true);
			gameObject.GetComponent<DisableDisplayLabel>().isEnabled = false;
		}

	}
	
	//ボタンのスプライトの透明度を変更
	private void ButtonSetEnable( GameObject go, bool enable )
	{
		// Dims to half opacity; GetComponentsInChildren also returns the sprites on go itself.
		float alpha = ( enable == true ) ? 1.0f : 0.5f;
		
		UISprite[] spArray = go.GetComponentsInChildren<UISprite>();

		foreach ( UISprite sp in spArray )
		{
			//透明度だけ変更したほうがいい
			sp.alpha = alpha;
		}
	}
}
