/*
 * Bridges the endless-mode result dialog to the Menu_EndlessNextBattle component: Start looks it
 * up and resets its status, and each Click handler forwards the player's choice to startBattleEnd
 * with a code of 3, 2 or 1 together with QuestResData.exaTurnList. Choices are acted on only while
 * the status is BATTLE_END_ACCESS; any other status ignores the click.
 */
using UnityEngine;

public class QuestEndlessProc : MonoBehaviour
{

	GameObject goNextBattle;

	Menu_EndlessNextBattle nextBattle;

	void Start()
	{
		// Outside endless mode both fields stay null; UpdateState and the Click handlers test
		// goNextBattle for that case and do nothing.
		if( !Menu_PartyScript.IsEndless ) return;

		goNextBattle = Menu_EndlessNextBattle.GetInstance();
		nextBattle = goNextBattle.GetComponent<Menu_EndlessNextBattle>();

		nextBattle.InitNextStatus();         

	}

	public bool IsActive()
	{
		// Any status other than NON counts as active, RETIRE and NEXT_BATTLE included.
		return ( nextBattle.NextStatus != Menu_EndlessNextBattle.eNextStatus.NON );
	}

	public Menu_EndlessNextBattle.eNextStatus GetState()
	{
		return nextBattle.NextStatus;
	}

	public void UpdateState()
	{
		if( goNextBattle != null )
		{
			switch( nextBattle.NextStatus )
			{
				case Menu_EndlessNextBattle.eNextStatus.NON:				break;
				case Menu_EndlessNextBattle.eNextStatus.BATTLE_END_ACCESS:	break;
				case Menu_EndlessNextBattle.eNextStatus.BLOCK_CLEAR:		break;
				case Menu_EndlessNextBattle.eNextStatus.NEXT_BATTLE:		break;
				case Menu_EndlessNextBattle.eNextStatus.RETIRE:				break;

			}
		}
	}

	public void InitStatus()
	{
		nextBattle.InitNextStatus();
	}

	// ダイアログの「戦闘を続ける選択時のコール」
	public void Click_Next()
	{
		if( goNextBattle == null ) return;
		
		switch( nextBattle.NextStatus )
		{
			// 選択肢なし。
			case Menu_EndlessNextBattle.eNextStatus.NON:				break;
			
			// リザルト表示から「戦闘を続ける」を選択した時
				case Menu_EndlessNextBattle.eNextStatus.BATTLE_END_ACCESS://次のバトル
				nextBattle.startBattleEnd(3, QuestResData.exaTurnList);
				break;
		}
	}
		
	// ダイアログの「この場でやめる」選択時のコール
	public void Click_Retire()
	{
		if( goNextBattle == null ) return;
		
		switch( nextBattle.NextStatus )
		{
			// 選択肢なし。
			case Menu_EndlessNextBattle.eNextStatus.NON:				break;
			
			// リザルト表示から「この場でやめる」を選択した時
			case Menu_EndlessNextBattle.eNextStatus.BATTLE_END_ACCESS://撤退
				nextBattle.startBattleEnd(2, QuestResData.exaTurnList);
				break;
		}
	}
	//リザルトによる撤退
	public void Click_Faild()
	{
		if( goNextBattle == null ) return;
		
		switch( nextBattle.NextStatus )
		{
			// 選択肢なし。
			case Menu_EndlessNextBattle.eNextStatus.NON:				break;
			
			case Menu_EndlessNextBattle.eNextStatus.BATTLE_END_ACCESS://撤退
				// Differs from Click_Retire only in the code passed, 1 instead of 2.
				nextBattle.startBattleEnd(1, QuestResData.exaTurnList);
				break;
		}
	}
}
