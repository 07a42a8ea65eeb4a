/*
 * Base for dungeon map parts that report map happenings through static events. Because the events
 * are static, a subscriber receives them from every instance, and subscriptions outlive any single
 * map object. Subclasses raise them only through the protected helpers, which skip the call when
 * nobody is subscribed.
 */
using UnityEngine;
using System;

/// <summary>
/// チョコボダンジョンのマップ部品の基底：マップで起きたことを静的イベントで知らせる
/// </summary>
public class ChocoboBase : MonoBehaviour
{
	/// <summary>モンスターの吹き出し（！）がタップされた（引数：バトルID）</summary>
	public static event Action<int> evEnemyExclamationTap;
	/// <summary>モンスターとの戦闘が選ばれた（引数：バトルID）</summary>
	public static event Action<int> evEnemyBattleTap;
	/// <summary>戦闘位置（x,y：チョコボのチップ、z,w：モンスターのチップ）</summary>
	public static event Action<Vector4> evBattlePosition;
	/// <summary>アイテムを取得できる数（引数：アイテム種別、ID）</summary>
	public static event Func<int, int, int> evItemLimitCheck;
	/// <summary>アイテムを取得した（引数：アイテム種別、ID）</summary>
	public static event Action<int, int> evItemGet;
	/// <summary>階段・脱出でマップを抜けた</summary>
	public static event Action evMapClear;
	/// <summary>戦闘後のマップ演出が終わった（引数：ChocoboMap.eBattleEndStat）</summary>
	public static event Action<int> evAfterBattleAnimEnd;

	protected void OnEventEnemyExclamationTap(int battleId)
	{
		if (evEnemyExclamationTap != null) evEnemyExclamationTap(battleId);
	}

	protected void OnEventEnemyBattleTap(int battleId)
	{
		if (evEnemyBattleTap != null) evEnemyBattleTap(battleId);
	}

	protected void OnEventBattlePosition(Vector4 pos)
	{
		if (evBattlePosition != null) evBattlePosition(pos);
	}

	/// <summary>
	/// 受け手がいないときは取得可能（1）
	/// </summary>
	protected int OnEventItemLimitCheck(int kind, int id)
	{
		// With several subscribers, a multicast Func returns only the last subscriber's result.
		if (evItemLimitCheck == null) return 1;
		return evItemLimitCheck(kind, id);
	}

	protected void OnEventItemGet(int kind, int id)
	{
		if (evItemGet != null) evItemGet(kind, id);
	}

	protected void OnEventMapClear()
	{
		if (evMapClear != null) evMapClear();
	}

	protected void OnEventAfterBattleAnimEnd(int stat)
	{
		if (evAfterBattleAnimEnd != null) evAfterBattleAnimEnd(stat);
	}
}
