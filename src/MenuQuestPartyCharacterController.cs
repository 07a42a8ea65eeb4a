/*
 * Runs a timer-driven state machine (enter, wait, moveOut, end) for the party characters in
 * departure and arrival scenes. Start shows only the slots that have an enabled player entry.
 * Update moves enter to wait after enterTime, and moves moveOut to end after outTime, hiding every
 * character. Callers poll IsWait, call SetOut, then poll IsAllEnd, and SetAll skips the entrance.
 */
using UnityEngine;

/// <summary>
/// 出発・到着の場面でパーティーのキャラクターを並べる。登場してから待機し、退場の合図で去る
/// </summary>
public class MenuQuestPartyCharacterController : MonoBehaviour
{
	// パーティーの枠(0～3:メンバー、4:ゲスト)のキャラクター
	public GameObject[] characters = new GameObject[5];
	// 登場・退場にかかる時間(秒)
	public float enterTime = 1.0f;
	public float outTime = 0.8f;

	private enum eStat
	{
		enter,
		wait,
		moveOut,
		end,
	}
	private eStat stat = eStat.enter;
	private float timer;

	void Start()
	{
		// 空きの枠のキャラクターは出さない
		for (int i = 0; i < characters.Length; i++)
		{
			// A null player array, slots beyond its length and null entries all stay hidden.
			bool enable = GameResData.player != null && i < GameResData.player.Length && GameResData.player[i] != null && GameResData.player[i].enable;
			characters[i].SetActive(enable);
		}
		stat = eStat.enter;
		timer = 0f;
	}

	void Update()
	{
		// timer keeps counting through the wait state, which is why SetOut sets it back to zero
		// before outTime is measured.
		timer += Time.deltaTime;
		if (stat == eStat.enter && timer >= enterTime)
		{
			stat = eStat.wait;
		}
		else if (stat == eStat.moveOut && timer >= outTime)
		{
			stat = eStat.end;
			foreach (GameObject chara in characters)
			{
				chara.SetActive(false);
			}
		}
	}

	/// <summary>
	/// キャラクターの読み込みが終わったか
	/// </summary>
	public bool IsLoadFinish()
	{
		return !CharacterLoader.IsLoading();
	}

	/// <summary>
	/// 登場を飛ばして全員を並べる
	/// </summary>
	public void SetAll()
	{
		if (stat == eStat.enter)
		{
			stat = eStat.wait;
		}
	}

	/// <summary>
	/// 全員が並んで待っているか
	/// </summary>
	public bool IsWait()
	{
		return stat == eStat.wait;
	}

	/// <summary>
	/// 退場を始める
	/// </summary>
	public void SetOut()
	{
		stat = eStat.moveOut;
		timer = 0f;
	}

	/// <summary>
	/// 全員が去ったか
	/// </summary>
	public bool IsAllEnd()
	{
		return stat == eStat.end;
	}
}
