/*
 * Shows the player's current title and a pop-up list of owned titles. The held selection is the
 * link between the parts: Initialize seeds it from the saved title, a tapped item toggles it, and
 * closing rebuilds the list and labels from it. The selected Id is 0 when nothing is chosen.
 */
using System;
using UnityEngine;

public class TitleSelect : MonoBehaviour {

	public GameObject selectWindow;
	public TitleItem titleItemTemplate;
	public GameObject titleItemList;

	public UILabel nowTitleLabel;
	public UILabel selectNowTitleLabel;

	public HalfColorSetting colorSetting;

	public GameObject titleWindow;

	public int selectTitleID
	{
		get
		{
			if( nowSelectData != null )
			{
				return nowSelectData.Id;
			}
			else
			{
				return 0;
			}
		}
	}

	m_player_title nowSelectData = null;

	static readonly float TitleItemInterval = -40;

	static readonly float TitleWindowBaseScale = 74;
	static readonly float TitleWindowItemScale = 45;
	/// <summary>
	/// The window grows by one item step per row up to four rows; further rows add no height.
	/// </summary>
	static readonly float TitleWindowDispMax = 4;

	public void Initialize()
	{
		nowSelectData = null;

		selectWindow.SetActive( false );

		// With no owned titles the list is never built and both labels show the placeholder.
		if( MenuCommon.UserCore.PlayerTitle.Count > 0 )
		{
			colorSetting.setColor (false);
			// An unknown saved title leaves the selection null, so the labels fall back to the
			// placeholder.
			if( MasterData.PlayerTitle.ContainsKey( MenuCommon.UserCore.NowTitle ) )
			{
				nowSelectData = MasterData.PlayerTitle[MenuCommon.UserCore.NowTitle];
			}

			updateSelectWindow();
		}
		else
		{
			colorSetting.setColor (true);
			nowTitleLabel.text = MenuCommon.NoDispString;
			selectNowTitleLabel.text = MenuCommon.NoDispString;
		}
		updateSelectLabel( nowSelectData );
	}

	void updateSelectWindow()
	{
		int len = titleItemList.transform.childCount;
		// Destroy is deferred to the end of the frame, so the old rows still exist beside the new
		// clones until then.
		for( int i = len-1; i >= 0; --i )
		{
			Destroy(titleItemList.transform.GetChild(i).gameObject);
		}
		
		int index = 0;
		foreach( int titleID in MenuCommon.UserCore.PlayerTitle )
		{
			// Owned IDs missing from master data get no row and do not advance the index, so rows
			// stay evenly spaced.
			if( MasterData.PlayerTitle.ContainsKey( titleID ) == true )
			{
				GameObject clone = Instantiate( titleItemTemplate.gameObject ) as GameObject;
				clone.transform.parent = titleItemList.transform;
				clone.transform.localScale = Vector3.one;
				// Rows step down 40 units each: the third row sits at y = -80.
				clone.transform.localPosition = new Vector3( 0, 0+TitleItemInterval*index, 0 );
				
				bool isSelected = false;
				if( nowSelectData != null )
				{
					isSelected = nowSelectData.Id == titleID;
				}
				clone.GetComponent<TitleItem>().Initialize(MasterData.PlayerTitle[titleID], isSelected);
				clone.SetActive(true);
				
				index += 1;
			}
		}
		
		// With 6 rows the scale is 74 + 45*4 = 254; with 2 rows it is 164.
		titleWindow.transform.localScale = new Vector3( titleWindow.transform.localScale.x, TitleWindowBaseScale+TitleWindowItemScale*System.Math.Min(index,TitleWindowDispMax), titleWindow.transform.localScale.z );
	}

	void updateSelectLabel( m_player_title title )
	{
		if( title != null )
		{
			nowTitleLabel.text = title.Name;
			selectNowTitleLabel.text = title.Name;
		}
		else
		{
			nowTitleLabel.text = MenuCommon.NoDispString;
			selectNowTitleLabel.text = MenuCommon.NoDispString;
		}
	}

	//选択開始
	void startSelect()
	{
		if( MenuCommon.UserCore.PlayerTitle.Count > 0 )
		{
			selectWindow.SetActive( true );
		}
	}
	
	public void selectItem( m_player_title title )
	{
		if( nowSelectData != null  )
		{
			// Tapping the title already selected clears the selection instead of keeping it.
			if( nowSelectData.Id == title.Id )
			{
				nowSelectData = null;
			}
			else
			{
				nowSelectData = title;
			}
		}
		else
		{
			nowSelectData = title;
		}
		closeWindow();
	}

	void closeWindow()
	{
		selectWindow.SetActive( false );
		// The list is rebuilt so each row's selected flag matches the new choice.
		updateSelectWindow();
		updateSelectLabel( nowSelectData );
	}
}
