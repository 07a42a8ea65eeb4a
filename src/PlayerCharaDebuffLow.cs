/*
 * Tracks active states with their remaining turns and the order they were first applied, and shows
 * the most recently applied one on the face icon. UpdateData and ResetOne change this data and
 * then always redraw through UpdateIcon, which hides the whole object once no state remains.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
// 顔アイコンの状態異常表示
//=============================================================================
public class PlayerCharaDebuffLow : MonoBehaviour
{
	public UISprite				sprIcon;		// 表示中の状態のアイコン
	public UILabel				textTurn;		// 残りターン

	private Dictionary<Define.eStateEffectId, int>	mStateTurn = new Dictionary<Define.eStateEffectId, int>();
	private List<Define.eStateEffectId>				mOrder = new List<Define.eStateEffectId>();

	// 状態がかかっているか
	public bool IsSet( Define.eStateEffectId stateId )
	{
		return mStateTurn.ContainsKey( stateId );
	}

	// 状態の残りターン更新（0以下で解除）
	public void UpdateData( Define.eStateEffectId stateId, int turn )
	{
		if( turn <= 0 ){
			ResetOne( stateId );
			return;
		}
		// A state already set keeps its place in the order, so re-applying it only refreshes its
		// turns; e.g. poison, then sleep, then poison again still shows sleep.
		if( !mStateTurn.ContainsKey( stateId ) ) mOrder.Add( stateId );
		mStateTurn[stateId] = turn;
		UpdateIcon();
	}

	public void ResetOne( Define.eStateEffectId stateId )
	{
		mStateTurn.Remove( stateId );
		mOrder.Remove( stateId );
		UpdateIcon();
	}

	// 最後にかかった状態を表示する
	private void UpdateIcon()
	{
		if( mOrder.Count == 0 ){
			gameObject.SetActive( false );
			return;
		}
		gameObject.SetActive( true );
		Define.eStateEffectId last = mOrder[ mOrder.Count - 1 ];
		sprIcon.spriteName = "Bat_DebuffIcon_" + ( (int)last ).ToString( "00" );
		textTurn.text = mStateTurn[last] > 0 ? mStateTurn[last].ToString() : string.Empty;
	}
}
