/*
 * Counts down the Exa battle time and shows it as minutes and seconds. Initialize loads the time
 * and registers the static instance, and Update subtracts frame time only after TimerActive or
 * SetActive turns it on. When time runs out it latches mIsEnd, which IsTimeUp reports.
 */
using UnityEngine;

public class ExaTimer : MonoBehaviour {
    public static GameObject thisObj = null;

    public UILabel				textTimeMin;
	public UILabel				textTimeSec;

    private int                 mTimeMin;
    private int                 mTimeSec;
    private float               mBattleTime;

    private bool                mIsActive;
    private bool                mIsEnd;     //終了フラグ
    
	// Use this for initialization
    public void Initialize()
    {

        // Adding 0.99 keeps each whole second on screen for about a second. Example: 90 becomes
        // 90.99 and shows 1:30 until it drops below 90; 0:00 is reached about 90 seconds later.
        mBattleTime = GameResData.exaData.battleTime + 0.99f;

        mTimeMin = (int)(mBattleTime / 60);
        mTimeSec = (int)(mBattleTime % 60);
        TimeLabelUpdate();

        mIsActive = false;
        mIsEnd = false;

        //インスタンス取得
        thisObj = this.gameObject;
	}
	
	// Update is called once per frame
	void Update () {

        if (!mIsActive) return;
        if (mIsEnd) return;

        //時間をへらす
        mBattleTime -= Time.deltaTime;

        mTimeMin = (int)(mBattleTime / 60);
        mTimeSec = (int)(mBattleTime % 60);
        
        // Both truncated parts reach 0 once less than one second remains, and the timer then stops
        // for good.
        if((mTimeMin <= 0) && (mTimeSec <= 0) )
        {
            mIsEnd = true;
        }

        //タイムラベル更新
        TimeLabelUpdate();
	}

    public void SetActive(bool active){
        mIsActive = active;
    }

    public bool IsTimeUp()
    {
        return mIsEnd;
    }
    /*
		タイムラベル更新
	*/
    private void TimeLabelUpdate()
    {
        textTimeMin.text = mTimeMin.ToString("0");
        textTimeSec.text = mTimeSec.ToString("00");
    }
    /// <summary>
    /// アクティブ切り替え
    /// </summary>
    /// <param name="active"></param>
    public static void TimerActive(bool active)
    {
        // Does nothing for non-Exa quests; otherwise it needs thisObj, which is set by Initialize.
        if (!GameResData.questData.isExa) return;

        thisObj.GetComponent<ExaTimer>().SetActive(active);
    }

    /// <summary>
    /// Returns whole seconds left, rebuilt from the displayed minutes and seconds.
    /// </summary>
    public int GetTime()
    {
        return (mTimeSec + (mTimeMin * 60));
    }
}
