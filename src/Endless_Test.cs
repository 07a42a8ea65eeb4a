/*
 * Runs a test screen for endless mode: it shows the current block and floor and resets
 * Menu_EndlessNextBattle's status on Start. Each frame it reacts to whatever status that component
 * reports, then resets it so each result is handled once. The three click handlers start a battle
 * end only while no status is pending.
 */
using UnityEngine;

public class Endless_Test : MonoBehaviour {

    public UILabel ulBlock;
    public UILabel ulFloor;

	private GameObject goNextBattle;
	private Menu_EndlessNextBattle nextBattle;
	void Start () {
		ulBlock.text = Menu_Endless.statusData.n_block + " block";
		ulFloor.text = Menu_Endless.statusData.n_floor + " floor";

		goNextBattle = Menu_EndlessNextBattle.GetInstance ();
		nextBattle = goNextBattle.GetComponent<Menu_EndlessNextBattle>();
		nextBattle.InitNextStatus ();
	}
	
	// Update is called once per frame
	void Update () {
		// Each case runs once because InitNextStatus resets the status after the switch.
		// BLOCK_CLEAR restores the fixed party and leaves endless mode, while NEXT_BATTLE only
		// refreshes the floor label.
		if ( goNextBattle != null )
		{
			switch (nextBattle.NextStatus )
			{
				case Menu_EndlessNextBattle.eNextStatus.NON:
					break;
				case Menu_EndlessNextBattle.eNextStatus.BATTLE_END_ACCESS:
					break;
				case Menu_EndlessNextBattle.eNextStatus.BLOCK_CLEAR:
					Menu_PartyScript.ReturnFixParty();
					SeqList.MainMenu.EntryLoading();
					Menu_PartyScript.IsEndless = false;
					break;
				case Menu_EndlessNextBattle.eNextStatus.NEXT_BATTLE:
					ulFloor.text = Menu_Endless.statusData.n_floor + " floor";
					break;
				case Menu_EndlessNextBattle.eNextStatus.RETIRE:
					SeqList.Endless_End.EntryLoading();
					break;
			}
			nextBattle.InitNextStatus ();
		}
	}

    private void Click_Next()
    {

        if ( goNextBattle == null )
        {

            return;

        }

        // Ignores the click while an earlier request still has an unhandled status.
        if ( nextBattle.NextStatus != Menu_EndlessNextBattle.eNextStatus.NON )
        {

            return;

        }

        nextBattle.startBattleEnd( 3, null );
    }

    private void Click_Retire()
    {

        if ( goNextBattle == null )
        {

            return;

        }

        if ( nextBattle.NextStatus != Menu_EndlessNextBattle.eNextStatus.NON )
        {

            return;

        }

        nextBattle.startBattleEnd( 2, null );

    }

    private void Click_Faild()
    {

        if ( goNextBattle == null )
        {

            return;

        }

        if ( nextBattle.NextStatus != Menu_EndlessNextBattle.eNextStatus.NON )
        {

            return;

        }

        nextBattle.startBattleEnd( 1, null );
    }

}
