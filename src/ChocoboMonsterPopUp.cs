/*
 * Handles the speech bubbles over adjacent monsters. The static selectName means at most one
 * bubble is selected across all instances. Each bubble polls it in Update to switch between its
 * two icons. The first tap selects a bubble and raises the exclamation event. A second tap on the
 * selected bubble disables every bubble through the static btnEnable, shrinks itself, and raises
 * the battle position and battle events.
 */
using UnityEngine;

/// <summary>
/// 隣のモンスターの上に出る吹き出し
/// 1回目のタップで選択（！）、選択中にもう一度タップすると戦闘
/// </summary>
public class ChocoboMonsterPopUp : ChocoboBase
{
	/// <summary>
	/// Shared by all bubbles; clearing it blocks taps on every one until it is set true again.
	/// </summary>
	public static bool btnEnable = true;

	/// <summary>選択中の吹き出しの名前（"monPop_x_y"）</summary>
	private static string selectName = string.Empty;

	public GameObject goExclamation;
	public GameObject goBattle;
	public float animTime = 0.15f;

	private int battleId;
	private int posX;
	private int posY;
	private bool isOut;
	private bool isFought;

	public static void InitSelectID()
	{
		selectName = string.Empty;
	}

	public void Init(int battle_id, string objName)
	{
		battleId = battle_id;
		name = objName;
		isOut = false;
		isFought = false;

		// 名前は"monPop_x_y"
		string[] tmp = objName.Split('_');
		// The name must have integer second and third parts. For example, "monPop_3_5" gives posX
		// 3 and posY 5; other forms throw.
		posX = int.Parse(tmp[1]);
		posY = int.Parse(tmp[2]);

		UpdateSelect();
	}

	public void InCheckAnim()
	{
		gameObject.SetActive(true);
		transform.localScale = Vector3.zero;
		TweenScale.Begin(gameObject, animTime, Vector3.one);
	}

	/// <summary>
	/// 閉じるアニメの後に消える
	/// </summary>
	public void OutCheckAnim()
	{
		if (isOut) return;
		isOut = true;
		// A closing bubble gives up the selection so no hidden bubble stays selected.
		if (selectName == name)
		{
			selectName = string.Empty;
		}
		TweenScale ts = TweenScale.Begin(gameObject, animTime, Vector3.zero);
		ts.eventReceiver = gameObject;
		ts.callWhenFinished = "finishOutAnim";
	}

	private void finishOutAnim()
	{
		Destroy(gameObject);
	}

	void Update()
	{
		UpdateSelect();
	}

	private void UpdateSelect()
	{
		bool select = selectName == name;
		goExclamation.SetActive(!select);
		goBattle.SetActive(select);
	}

	void OnClick()
	{
		if (!btnEnable || isOut || isFought) return;

		// Tapping an unselected bubble moves the selection to it, so the previous bubble shows its
		// exclamation again.
		if (selectName != name)
		{
			SoundDrv.PlaySe("se1001");
			selectName = name;
			UpdateSelect();
			OnEventEnemyExclamationTap(battleId);
			return;
		}

		// 戦闘開始：連打防止に吹き出しを止める。戦うモンスターの吹き出しは隠す（倒した後に残らない。消すのはマップ）
		btnEnable = false;
		selectName = string.Empty;
		isFought = true;
		TweenScale.Begin(gameObject, animTime, Vector3.zero);
		ChocoboMap map = ChocoboMap.GetInstance();
		// x and y are the chocobo's current chip; z and w are this monster's chip.
		OnEventBattlePosition(new Vector4(map.NowChipX, map.NowChipY, posX, posY));
		OnEventEnemyBattleTap(battleId);
	}
}
