/*
 * Fills the detail window for one additional ability of the currently selected mystic weapon.
 * setWindow first shows type-specific detail (a status-up description, or an element picker built
 * as a ring of icons). It then rebuilds the material slots by reserving owned items into
 * Menu_Mystic.AdditionalMaterial. Finally it picks the confirmation text, decides which of the
 * Yes/No/OK buttons appear, and sets what they send messages to. Whether the ability is already
 * learned decides most branches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MysticDetail : MonoBehaviour
{
	/// <summary>
	/// Step added per material slot to the template's local position; slot n sits at the template
	/// position plus n times MaterialOffset.
	/// </summary>
	public Vector2 MaterialOffset;

	public UILabel Name;
	public UILabel Info;
	public UILabel InfoDetail;
	public UISprite InfoDetailWindow;

	public GameObject MaterialTemplate;
	public GameObject MaterialParent;

	public UILabel Confirm;

	public GameObject Button_Yes;
	public GameObject Button_No;
	public GameObject Button_Ok;

	public GameObject[] MatSet;

	public GameObject Detail_StatusUp;
	public GameObject Detail_ElementAttach;

	public GameObject ElementTemplate;
	public Transform ElementParent;


	public void setWindow( m_mystic_additional additional_data )
	{
		// Read once here and reused for the element branch, the material slots and the final
		// confirmation.
		bool learning_additional = Menu_Mystic.SelectMysticWeapon.isLearningAdditional( additional_data.Id );

		this.Name.text = additional_data.Name;
		this.Info.text = additional_data.Info;

		string info_detail_text = string.Empty;
		switch ( additional_data.Type )
		{
			case m_mystic_additional.AdditionalType.StatusUp:
				{
					info_detail_text = "上昇するステータス";
					this.InfoDetailWindow.gameObject.SetActive( true );
					this.Detail_StatusUp.SetActive( true );
					this.Detail_ElementAttach.SetActive( false );
					// The status-up text comes from the master row matched to the selected
					// weapon's Iid and this ability.
					m_mystic_status_up status_up_data = m_mystic_status_up.getStatusUpData( Menu_Mystic.SelectMysticWeapon.Iid, additional_data );
					this.Detail_StatusUp.transform.Find( "UpStatusText" ).GetComponent<UILabel>().text = status_up_data.getStatusUpString();

					this.setOKButtonEnable( true );
				}
				break;
			case m_mystic_additional.AdditionalType.ElementAttach:
				{
					this.InfoDetailWindow.gameObject.SetActive( true );
					this.Detail_StatusUp.SetActive( false );
					this.Detail_ElementAttach.SetActive( true );

					int child_count = this.ElementParent.childCount;
					// Old icons are destroyed from the last child back; Unity removes them at the
					// end of the frame, so they still count as children until then.
					for( int i = child_count - 1 ; i >= 0 ; i-- )
					{
						Destroy( this.ElementParent.GetChild( i ).gameObject );
					}

					MysticDetail_ElementAttach element_attach_scr = this.Detail_ElementAttach.GetComponent<MysticDetail_ElementAttach>();

					// For an element already attached, the picker is replaced by the fixed icon
					// and label of that element, and the Yes button and chain are disabled.
					if ( learning_additional == true )
					{
						//継承済み
						info_detail_text = "属性が付与されています";
						element_attach_scr.ChainEnable = false;
						this.setOKButtonEnable( false );

						element_attach_scr.centerFrame.SetActive( false );
						element_attach_scr.focusText.gameObject.SetActive( false );

						element_attach_scr.addedElementIcon.gameObject.SetActive( true );
						element_attach_scr.addedElementStr.gameObject.SetActive( true );

						//付与済み属性の取得
						int added_element = 0;
						// Each element-attach ability level reads its own stored element from the
						// weapon; a level other than 1 to 3 leaves added_element at 0.
						switch ( additional_data.Lv )
						{
							case 1:
								{
									added_element = Menu_Mystic.SelectMysticWeapon.ElementAttachLv1;
								}
								break;
							case 2:
								{
									added_element = Menu_Mystic.SelectMysticWeapon.ElementAttachLv2;
								}
								break;
							case 3:
								{
									added_element = Menu_Mystic.SelectMysticWeapon.ElementAttachLv3;
								}
								break;
						}

						// Sprites are numbered from zero while elements start at 1, so the sprite
						// index is one less while the label index is not: Fire (1) gives
						// "Attribute_0" and AttachElementStr[1].
						element_attach_scr.addedElementIcon.spriteName = string.Format( "Attribute_{0}", added_element - 1 );

						element_attach_scr.addedElementStr.text = MysticDetail_ElementAttach.AttachElementStr[added_element];
					}
					else
					{
						//継承前
						info_detail_text = "付与する属性を選択してください";
						element_attach_scr.ChainEnable = true;
						this.setOKButtonEnable( true );

						element_attach_scr.centerFrame.SetActive( true );
						element_attach_scr.focusText.gameObject.SetActive( true );

						element_attach_scr.addedElementIcon.gameObject.SetActive( false );
						element_attach_scr.addedElementStr.gameObject.SetActive( false );

						//上書きできる属性リストの取得
						List<int> attached_element = Menu_Mystic.SelectMysticWeapon.getAttachedElement();
						List<int> select_possible_element = new List<int>(); //付与可能な属性のリスト

						// Each element not yet attached is added once per pass, five passes in
						// all: with elements 1 and 2 attached, 3 to 8 qualify and 30 icons are
						// built.
						for ( int i = 0 ; i < 5 ; i++ )
						{
							// Candidates run from 1 up to AttachElement.Max (Dark, 8), so None (0)
							// is never offered.
							for ( int j = 1 ; j <= ( int )MysticDetail_ElementAttach.AttachElement.Max ; j++ )
							{
								if ( attached_element.Contains( j ) == false )
								{
									select_possible_element.Add( j );
								}
							}
						}

						GameObject start_daisy_chain_object = null;
						GameObject before_daisy_chain_object = null;
						int add_element_cnt = select_possible_element.Count;
						for ( int i = 0 ; i < add_element_cnt ; i++ )
						{
							int element_id = select_possible_element[i];

							GameObject add_item_gobj = ( GameObject )GameObject.Instantiate( this.ElementTemplate );
							add_item_gobj.transform.parent = this.ElementParent;
							add_item_gobj.name = "CategoryIcon" + i;
							// Icons are laid out in a row from x = 0, spaced by
							// MainMenuScript.FilterSortWeaponInterval.
							add_item_gobj.transform.localPosition = new Vector3( MainMenuScript.FilterSortWeaponInterval * i, 0, 0 );
							add_item_gobj.transform.localScale = this.ElementTemplate.transform.localScale;

							add_item_gobj.GetComponent<UISprite>().spriteName = string.Format( "Attribute_{0}", element_id - 1 );

							add_item_gobj.SetActive( true );

							// Links each icon to the one before it, building a doubly linked chain
							// in creation order.
							if ( before_daisy_chain_object != null )
							{
								add_item_gobj.GetComponent<AddElementDaisyChain>().BeforeChain = before_daisy_chain_object.GetComponent<AddElementDaisyChain>();
								before_daisy_chain_object.GetComponent<AddElementDaisyChain>().NextChain = add_item_gobj.GetComponent<AddElementDaisyChain>();
							}

							// The first icon becomes the static StartChain, and the panel holding
							// the template is stored as the shared draggable panel for the chain.
							if ( start_daisy_chain_object == null )
							{
								start_daisy_chain_object = add_item_gobj;
								AddElementDaisyChain.StartChain = add_item_gobj.GetComponent<AddElementDaisyChain>();
								AddElementDaisyChain.DraggablePanelObject = this.ElementTemplate.transform.parent.gameObject;
							}

							// The last icon closes the ring back to the first, so with icons A, B,
							// C, A.BeforeChain is C and C.NextChain is A; with a single icon both
							// links point to itself.
							if ( i == add_element_cnt - 1 )
							{
								start_daisy_chain_object.GetComponent<AddElementDaisyChain>().BeforeChain = add_item_gobj.GetComponent<AddElementDaisyChain>();
								add_item_gobj.GetComponent<AddElementDaisyChain>().NextChain = start_daisy_chain_object.GetComponent<AddElementDaisyChain>();
							}

							before_daisy_chain_object = add_item_gobj;

							//通常の属性にのみ適応
							add_item_gobj.GetComponent<AddElementDaisyChain>().ElementType = element_id;

							if ( element_id == -1 )
							{
								GameObject draggableObject = AddElementDaisyChain.DraggablePanelObject;
								UIPanel draggableObjectPanel = draggableObject.GetComponent<UIPanel>();
								Vector3 draggableObjectLocalPos = draggableObject.transform.localPosition;
								Vector4 draggableObjectClipRange = draggableObjectPanel.clipRange;

								//中央の属性オブジェクトのポジションから、逆に移動値を調整してスクロールリストを初期の位置に持ってくる
								draggableObject.transform.localPosition = new Vector3( -( add_item_gobj.transform.localPosition.x ), draggableObjectLocalPos.y, draggableObjectLocalPos.z );
								draggableObjectPanel.clipRange = new Vector4( add_item_gobj.transform.localPosition.x, draggableObjectClipRange.y, draggableObjectClipRange.z, draggableObjectClipRange.w );
							}
							else
							{
								//通常の属性はグレーアウトしない
								add_item_gobj.GetComponent<UISprite>().color = Color.white;
							}
						}
					}
				}
				break;
			default:
				{
					info_detail_text = string.Empty;
					this.InfoDetailWindow.gameObject.SetActive( false );
					this.Detail_StatusUp.SetActive( false );
					this.Detail_ElementAttach.SetActive( false );

					this.setOKButtonEnable( true );
				}
				break;
		}

		// Set after the switch so the default case clears any earlier detail text.
		this.InfoDetail.text = info_detail_text;

		//素材アイテムの取得
		Menu_Mystic.AdditionalMaterial.Clear();

		int material_count = this.MaterialParent.transform.childCount;
		for( int i = material_count - 1 ; i >= 0 ; i-- )
		{
			Destroy( this.MaterialParent.transform.GetChild( i ).gameObject );
		}

		int rosetta_iid = 1152; //ロゼッタ石のアイテムid
		bool isHaveMaterial = true;
		if ( learning_additional == false )
		{
			// One slot per required stone; each pass takes the first owned item that is not a
			// favourite, not already reserved, and matches Kind 3 and rosetta_iid.
			for( int n = 0 ; n < additional_data.RosettaNum ; n++ )
			{
				u_item use_rosetta_data = null;
				foreach( KeyValuePair<string, u_item> usedataRosetta in MenuCommon.UserItem.PossData )
				{
					if ( usedataRosetta.Value.Favorite == true )
					{
						//お気に入り登録されているアイテムは素材に使用しない
						continue;
					}
					if ( Menu_Mystic.AdditionalMaterial.Contains( usedataRosetta.Value ) == true )
					{
						//現在使用、登録しているものは対象外
						continue;
					}
					if ( usedataRosetta.Value.Kind == 3 && usedataRosetta.Value.Iid == rosetta_iid )
					{
						//ロゼッタ石で絞り込み
						use_rosetta_data = usedataRosetta.Value;
						break;
					}
				}

				// The slot is built whether or not a stone was found; its icon always shows the
				// stone item via kind 9 and rosetta_iid.
				GameObject material_object = ( GameObject )GameObject.Instantiate( this.MaterialTemplate );
				material_object.name = "Material" + n;
				material_object.transform.parent = this.MaterialParent.transform;

				material_object.transform.localScale = this.MaterialTemplate.transform.localScale;
				Vector3 material_default_ofset = this.MaterialTemplate.transform.localPosition;
				material_object.transform.localPosition = new Vector3( material_default_ofset.x + this.MaterialOffset.x * n, material_default_ofset.y + this.MaterialOffset.y * n, material_default_ofset.z );

				UISprite material_icon = material_object.transform.Find( "Icon" ).GetComponent<UISprite>();
				material_icon.atlas = AssetLoader.GetItemAtlas();
				material_icon.spriteName = MenuCommon.GetIconSprName( 9, rosetta_iid );

				// Example: RosettaNum 3 with two usable stones fills slots 0 and 1, greys slot 2,
				// leaves two entries in AdditionalMaterial and makes isHaveMaterial false.
				if ( use_rosetta_data == null )
				{
					material_icon.color = Color.gray;
					isHaveMaterial = false;
				}

				UISprite material_rare_frame = material_object.transform.Find( "Slot_RareFrame" ).GetComponent<UISprite>();
				material_rare_frame.spriteName = MenuCommon.GetRarityFrameSprName( 9, rosetta_iid );

				if( use_rosetta_data != null )
				{
					// Reserving the stone here is what makes the next pass skip it, so each slot
					// gets a different item.
					Menu_Mystic.AdditionalMaterial.Add( use_rosetta_data );
				}

				material_object.SetActive( true );
			}

			// MatSet objects are shown only when the ability still has to be learned.
			foreach ( GameObject MatObj in this.MatSet )
			{
				MatObj.SetActive( true );
			}
		}
		else
		{
			foreach ( GameObject MatObj in this.MatSet )
			{
				MatObj.SetActive( false );
			}
		}

		string confirm_text = string.Empty;

		if ( learning_additional == true )
		{
			//解放済み
			confirm_text = "解放済みの能力です";

			this.Button_Yes.SetActive( false );
			this.Button_No.SetActive( false );
			this.Button_Ok.SetActive( true );

			// Every OK or No button set in this method sends defaultCloseMysticDetailWindow to the
			// main menu object.
			this.Button_Ok.transform.Find( "Button" ).GetComponent<UIButtonMessage>().target = MainMenuScript.MainMenuScriptObject;
			this.Button_Ok.transform.Find( "Button" ).GetComponent<UIButtonMessage>().functionName = "defaultCloseMysticDetailWindow";
		}
		else if( additional_data.PreAdditional == 0 || Menu_Mystic.SelectMysticWeapon.LearningAdditional.Contains( additional_data.PreAdditional ) )
		{
			//解放する能力を解放できる
			if ( isHaveMaterial == true )
			{
				//解放できる+素材も問題ないとき
				confirm_text = "素材を消費して能力を解放しますか？";

				this.Button_Yes.SetActive( true );
				// Yes sends confirmAdditionalWindow to the mystic menu object; by this point
				// AdditionalMaterial holds one reserved stone per slot.
				this.Button_Yes.transform.Find( "Button" ).GetComponent<UIButtonMessage>().target = Menu_Mystic.MenuMysticScriptObject;
				this.Button_Yes.transform.Find( "Button" ).GetComponent<UIButtonMessage>().functionName = "confirmAdditionalWindow";
				this.Button_No.SetActive( true );
				this.Button_No.transform.Find( "Button" ).GetComponent<UIButtonMessage>().target = MainMenuScript.MainMenuScriptObject;
				this.Button_No.transform.Find( "Button" ).GetComponent<UIButtonMessage>().functionName = "defaultCloseMysticDetailWindow";
				this.Button_Ok.SetActive( false );
			}
			else
			{
				//解放できるが素材が消費できなければ
				confirm_text = "素材が不足しています";
				this.Button_Yes.SetActive( false );
				this.Button_No.SetActive( false );
				this.Button_Ok.SetActive( true );

				this.Button_Ok.transform.Find( "Button" ).GetComponent<UIButtonMessage>().target = MainMenuScript.MainMenuScriptObject;
				this.Button_Ok.transform.Find( "Button" ).GetComponent<UIButtonMessage>().functionName = "defaultCloseMysticDetailWindow";
			}
		}
		else
		{
			//解放条件を満たしていない
			string need_learning_name = string.Empty;
			// If the prerequisite id is missing from master data, the message stays empty.
			if ( MasterData.MysticAdditionalData.ContainsKey( additional_data.PreAdditional ) == true )
			{
				var pre_additional = MasterData.MysticAdditionalData[additional_data.PreAdditional];
				need_learning_name = string.Format( "この能力を解放するには\n【{0}】を解放する必要があります", pre_additional.Name );
			}

			confirm_text = need_learning_name;
			this.Button_Yes.SetActive( false );
			this.Button_No.SetActive( false );
			this.Button_Ok.SetActive( true );

			this.Button_Ok.transform.Find( "Button" ).GetComponent<UIButtonMessage>().target = MainMenuScript.MainMenuScriptObject;
			this.Button_Ok.transform.Find( "Button" ).GetComponent<UIButtonMessage>().functionName = "defaultCloseMysticDetailWindow";
		}

		this.Confirm.text = confirm_text;
	}

	/// <summary>
	/// Acts on Button_Yes: sets its ItemTemplateEnabledManager state and its collider together, so
	/// a disabled button also stops receiving clicks.
	/// </summary>
	public void setOKButtonEnable( bool enabled )
	{
		Button_Yes.transform.Find( "Button" ).GetComponent<ItemTemplateEnabledManager>().setEnabled( enabled );
		Button_Yes.transform.Find( "Button" ).GetComponent<Collider>().enabled = enabled;
	}
}
