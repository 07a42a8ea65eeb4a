/*
 * Acts as a static front for one TutorialController belonging to the current screen. Create
 * instantiates the controller from the prefab on first use and reinitializes it with the tutorial
 * type on every call; the other methods forward to it. Every forwarder tolerates a missing
 * controller by returning a neutral value: -1, Vector3.zero or false for IsActive, and true for
 * IsMsgEnd and IsNextQuestion, so waiting code does not stall.
 */
using UnityEngine;

/// <summary>
/// チュートリアルの共通窓口。今の画面のチュートリアル制御(TutorialController)を作り、その操作を中継する
/// </summary>
public class TutorialCommon
{
	// チュートリアルの種類
	public enum eTutoType
	{
		quest,		// クエスト(バトル)
		menu,		// メニュー(本編チュートリアル)
		infoMenu,	// 各メニューの初回説明
	}

	// 本編チュートリアルの進行(MenuCommon.Tutorial2.Progress)
	public enum eTutorial
	{
		charaSelect = 0,	// キャラクター選択
		stageSelect1,		// クエスト選択
		quest1,				// クエスト出撃
		partyCustom,		// パーティー編成
		abilityCustom,		// アビリティカスタム
		quest2,				// 2回目のクエスト
		guestSelect,		// ゲスト選択
		quest5,				// 援護申請先検索
		/// <summary>
		/// Value 8 is skipped: guestSelect is 6, quest5 is 7, plate is 9, endMessage is 10 and
		/// tutoEnd is 11.
		/// </summary>
		plate = 9,			// 強化
		endMessage,			// 最後のメッセージ
		tutoEnd,			// 終了
	}

	// 各メニューの初回説明(IdxRes_InfoMenuTutorialの番号)
	public enum eMenuTuto
	{
		rookie = 0,
		shop,
		skillFusion,
		gilquest,
		other,
	}

	// クエストのチュートリアル場面(IdxRes_QuestTutorialListのtutoScn)
	public enum eTutoScene
	{
		none = -1,
		battle = 1,
	}

	// 止まっているチュートリアルを進める種類
	public enum ContinueType
	{
		Tap = -1,	// どの停止からでもタップで再開
	}

	// 今の画面のチュートリアル制御
	private static TutorialController controller;

	/// <summary>
	/// 今の画面のチュートリアル制御を用意する
	/// </summary>
	public static void Create(eTutoType type)
	{
		// Unity's overloaded null check reports a destroyed controller as null, so a new one is
		// built after its object has been destroyed.
		if (controller == null)
		{
			GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefab/TutorialController"));
			obj.name = "TutorialController";
			controller = obj.GetComponent<TutorialController>();
		}
		controller.Initialize(type);
	}

	public static void SetStart(int id)
	{
		if (controller != null) controller.SetStart(id);
	}

	public static void SetContinue(int id)
	{
		if (controller != null) controller.SetContinue(id);
	}

	public static void SetCursorActive(bool active)
	{
		if (controller != null) controller.SetCursorActive(active);
	}

	public static void SetCursorPos(Vector3 pos)
	{
		if (controller != null) controller.SetCursorPos(pos);
	}

	public static Vector3 GetCursorPos()
	{
		return controller != null ? controller.GetCursorPos() : Vector3.zero;
	}

	/// <summary>
	/// メッセージが終わったか(チュートリアルがなければ終わっている)
	/// </summary>
	public static bool IsMsgEnd()
	{
		return controller == null || controller.IsMsgEnd();
	}

	public static bool IsActive()
	{
		return controller != null && controller.IsActive();
	}

	public static int GetTutoId()
	{
		return controller != null ? controller.GetTutoId() : -1;
	}

	// クエスト側との連動(チュートリアルが動いていなければ何もしない)
	public static bool IsNextQuestion()
	{
		// Returns true when there is no controller or it is inactive, so quest flow moves on; only
		// an active tutorial can hold the flow by returning false.
		return controller == null || !controller.IsActive() || controller.IsNextQuestion();
	}

	public static void SetBattleEnd()
	{
		if (controller != null) controller.SetBattleEnd();
	}

	public static void SetRandomMondai()
	{
		if (controller != null) controller.SetRandomMondai();
	}
}
