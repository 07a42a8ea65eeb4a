/*
 * Shows the festa bonus panel with a gem count inserted into its label, and closes it by clearing
 * MenuCommon.DispFestaBonus and calling MainMenuScript.menuPriorityDispMode. Awake saves the
 * label's original text, so SetText can be called again with new counts. dispFestaBonus hands this
 * script to a newly created Login_getFestaBonus object.
 */
using System;
using System.Collections;
using UnityEngine;

public class Menu_FestaBonusScript : BodyMenuBase
{
	private static GameObject menuFestaBonusScriptObject = null;
	private Login_getFestaBonus getBonus = null;
	public UILabel	label;
	private string labelText;
	public GameObject panel;

	public static GameObject MenuFestaBonusScriptObject
	{
		get { return menuFestaBonusScriptObject; }
	}

	public static int GemNum { get; set; }

	// Use this for initialization
	void Awake()
	{
		menuFestaBonusScriptObject = this.gameObject;
		// The original text is kept as the template for every later SetText call.
		labelText = label.text;
	}

	void Start()
	{
		// The panel starts hidden and is shown by SetText, after the count has been written.
		panel.SetActive(false);
		SetText(GemNum);
	}

	public override GameObject Initialize()
	{
		return gameObject;
	}

	private void dispFestaBonus()
	{
		getBonus = new GameObject("login_getfestabonus_apiobj").AddComponent<Login_getFestaBonus>();
		getBonus.startGetFestaBonus(this);
	}

	// 受け取り済み(errorCode)なら画面を閉じる
	private IEnumerator SetEnd()
	{
		EndBonusNoSE();
		yield break;
	}

	public void SetText(int gem)
	{
		// Replaces every "X" in the label's text as the screen was made with the gem count.
		label.text = labelText.Replace("X",gem.ToString());
		
		panel.SetActive(true);
	}
	
	private void EndBonus()
	{
		SoundDrv.PlaySe("se1001");
		MenuCommon.DispFestaBonus = false;
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().menuPriorityDispMode();
	}
	
	/// <summary>
	/// Identical to EndBonus except that no sound effect plays.
	/// </summary>
	private void EndBonusNoSE()
	{
		MenuCommon.DispFestaBonus = false;
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().menuPriorityDispMode();
	}
	
}
