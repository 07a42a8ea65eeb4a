/*
 * Queues item entries and shows them one at a time in a popup window that scales in and out.
 * addDispItem pushes onto a stack, so the most recently added item is shown first. display pops
 * one entry, activates the window and grows this object from zero scale. The OK handler shrinks
 * it, and the shrink-finished callback hides the window and calls display again while entries
 * remain, so each OK tap advances the stack by one popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChocoboDefaultItem : MonoBehaviour {

	/// <summary>
	/// Last in, first out: an entry pushed later is popped and shown before earlier ones, and every
	/// entry is stored with Amount 1.
	/// </summary>
	private Stack<MenuCommon.ItemData> dispStack = new Stack<MenuCommon.ItemData>();

	//アニメーション時間
	public float scaleAnimationTime;
	public UIAtlas defaultIconAtlas;
	public GameObject window;
	public UISprite icon;
	public UILabel  itemName;
	public ChocoboUI chocoboUI;
	
	//Dispスタックにアイテム詰める
	public void addDispItem(Define.eItemType type,int id)
	{
		//スタック登録
		dispStack.Push( new MenuCommon.ItemData{Type = type, Id = id, Amount = 1} );
	}

	public void display()
	{
		//スタック空になるまで繰り返し表示
		if(0 < dispStack.Count)
		{
			Initialize();
			window.SetActive(true);
			gameObject.transform.localScale = Vector3.zero;
			
			// TweenScale looks up the callback by name on eventReceiver, so the string must match
			// the method name exactly or the in-animation end is never handled.
			TweenScale scale = TweenScale.Begin( gameObject, scaleAnimationTime, Vector2.one);
			scale.eventReceiver = gameObject;
			scale.callWhenFinished = "finishInAnimation";
		}
		
	}
	
	private void  Initialize()
	{
		//スタックから情報取得
		MenuCommon.ItemData item = dispStack.Pop();
	}

	private void finishInAnimation()
	{
		gameObject.transform.localScale = Vector2.one;
	}

	//OKボタンをタップした時
	private void selectOK()
	{
		SoundDrv.PlaySe( "se1001" );
		
		TweenScale scale = TweenScale.Begin( gameObject, scaleAnimationTime, Vector2.zero);
		scale.eventReceiver = gameObject;
		scale.callWhenFinished = "finishOutAnimation";

	}

	private void finishOutAnimation()
	{
		// The window is hidden before display runs again, so the next entry restarts from zero
		// scale rather than appearing mid-tween.
		window.SetActive(false);
		//もし表示するものがあったらそれを出す
		if(0 < dispStack.Count){
		display();
		}
	}
	
	private UIAtlas getIconAtlas(Define.eItemType type)
	{
		//リターンするアトラスデフォルト値入れとく
		UIAtlas atlas = defaultIconAtlas;
		// Plate uses the character atlas, the listed types use the item atlas, and any type not
		// listed keeps defaultIconAtlas.
		switch(type){
			case Define.eItemType.plate:
				atlas = AssetLoader.GetCharaAtlas();
                break;
			case Define.eItemType.weapon:
            case Define.eItemType.ability:
			case Define.eItemType.element:
			case Define.eItemType.gil:
			case Define.eItemType.gem:
			case Define.eItemType.material:
			case Define.eItemType.unitExtension:
			case Define.eItemType.itemExtension:
			case Define.eItemType.eP:
			case Define.eItemType.mogNut:
			case Define.eItemType.stock:
			case Define.eItemType.ChocoboItem:
			case Define.eItemType.ChocoboBuff:
				atlas = AssetLoader.GetItemAtlas();
				break;
		}
		return atlas;
	}
}
