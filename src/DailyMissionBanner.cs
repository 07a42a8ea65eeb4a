/*
 * Sets up one daily mission banner from a u_daily_mission record, and opens that mission's menu
 * when it is selected. Initialize stores the record and makes the banner active. It then uses the
 * mission's State to set the balloon, its label text, the complete mark, the completion animation,
 * the EnableManager flag and the collider. selectItem reads the stored record, so Initialize must
 * run before it.
 */
using UnityEngine;

/*******************************************************************
 *　デイリーミッションのバナー
 ******************************************************************/
public class DailyMissionBanner : MonoBehaviour {

	public UISprite Balloon;
	public UILabel BalloonLabel;
	public UISprite Complete;
	public ItemTemplateEnabledManager EnableManager;
	public GameObject CompleteAnim;

	/// <summary>
	/// Set by Initialize and read by selectItem for its Difficulty; it stays null until Initialize
	/// runs.
	/// </summary>
	private u_daily_mission Mission;

	void Awake()
	{
	}


	//初期化
	public void Initialize(u_daily_mission mission)
	{
		this.Mission = mission;

		// The banner is activated before its parts are set, whatever the state. A State outside
		// the five cases below changes nothing beyond this line and the stored record.
		this.gameObject.SetActive(true);

		//状態にあわせて表示を切り替え
		switch (mission.State)
		{
			//未挑戦(表示しない)
		case u_daily_mission.Status.None:
			this.Balloon.gameObject.SetActive(false);
			this.BalloonLabel.gameObject.SetActive(false);
			this.Complete.gameObject.SetActive(false);
			this.CompleteAnim.SetActive(false);
			this.EnableManager.setEnabled(false);
			// Every state except Done leaves the collider enabled.
			this.transform.GetComponent<Collider>().enabled = true;
			break;
		
			//挑戦可能まで時間が残っている
		case u_daily_mission.Status.Issue:
			this.Balloon.gameObject.SetActive(false);
			this.BalloonLabel.gameObject.SetActive(false);
			this.Complete.gameObject.SetActive(false);
			this.CompleteAnim.SetActive(false);
			this.EnableManager.setEnabled(true);
			this.transform.GetComponent<Collider>().enabled = true;
			break;
		
			//挑戦中
		case u_daily_mission.Status.Accept:
			this.Balloon.gameObject.SetActive(true);
			this.BalloonLabel.gameObject.SetActive(true);
			this.BalloonLabel.text = "ミッション進行中";
			this.Complete.gameObject.SetActive(false);
			this.CompleteAnim.SetActive(false);
			this.EnableManager.setEnabled(true);
			this.transform.GetComponent<Collider>().enabled = true;
			break;
		
			//クリア・報酬受取可能
		case u_daily_mission.Status.Clear:
			this.Balloon.gameObject.SetActive(true);
			this.BalloonLabel.gameObject.SetActive(true);
			this.BalloonLabel.text = "報酬受取可能";
			this.Complete.gameObject.SetActive(false);
			this.CompleteAnim.SetActive(true);
			this.EnableManager.setEnabled(true);
			this.transform.GetComponent<Collider>().enabled = true;
			break;
		
			//達成済
		case u_daily_mission.Status.Done:
			this.Balloon.gameObject.SetActive(true);
			this.BalloonLabel.gameObject.SetActive(true);
			this.BalloonLabel.text = "ミッション達成済";
			this.Complete.gameObject.SetActive(true);
			this.CompleteAnim.SetActive(false);
			this.EnableManager.setEnabled(false);
			// Done is the only state that turns off the collider and the EnableManager flag, and
			// the only one that shows the Complete mark.
			this.transform.GetComponent<Collider>().enabled = false;
			break;
		}

		return;
	}


	//このミッションを選択した
	private void selectItem()
	{
		//SE
		SoundDrv.PlaySe("se1001");
		
		//メニューを設定
		Menu_DailyMission.displayMissionDifficulty = this.Mission.Difficulty;
		
		// displayMissionDifficulty is written before the body menu is switched, so the value is
		// already set when the menu object gets the "startCheck" call.
		MainMenuScript.changeBodyMenu(
			"Menu_DailyQuest",
			Menu_DailyMission.MenuDailyMissionScriptObject,
			"startCheck"
		);

		return;
	}
}
