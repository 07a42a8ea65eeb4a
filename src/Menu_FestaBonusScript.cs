using System;
using UnityEngine;

/// <summary>
/// One-off panel showing the gem reward. GemNum must be set before Start runs.
/// </summary>
public class Menu_FestaBonusScript : BodyMenuBase
{
	private static GameObject menuFestaBonusScriptObject = null;
	private Login_getFestaBonus getBonus = null;
	public UILabel	label;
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
	}

	void Start()
	{
		panel.SetActive(false);
		SetText(GemNum);
	}

	public override GameObject Initialize()
	{
		return gameObject;
	}

	private void dispFestaBonus()
	{
	}

	public void SetText(int gem)
	{
		// Replaces every "X" in the label's current text with the gem count. A second call will
		// find no "X" left once the first has replaced it.
		label.text = label.text.Replace("X",gem.ToString());
		
		panel.SetActive(true);
	}
	
	private void EndBonus()
	{
		SoundDrv.PlaySe("se1001");
		MenuCommon.DispFestaBonus = false;
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().menuPriorityDispMode();
	}
	
	private void EndBonusNoSE()
	{
		MenuCommon.DispFestaBonus = false;
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().menuPriorityDispMode();
	}
	
}
