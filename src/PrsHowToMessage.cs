/*
 * Shows help messages on one label. Each table entry loaded from IdxRes/PicrossHowTo in Start has
 * a first text, a second text and a time in seconds. If an entry has a time and a second text,
 * Update alternates the two texts each period. If it has a time but no second text, it shows
 * briefly and the message it interrupted returns. The static messageObj, set in Start, lets other
 * scripts call SelectMessage and SetEnable, so this component must have started first.
 */
using UnityEngine;

public class PrsHowToMessage : MonoBehaviour {
	public enum E_HowToMsg{
		Cursor_Default = 0,
		Cursor_Paint,
		Cursor_Batu,
		Cursor_Erase,
		UndoBtn,
		RedoBtn,
		HintRoulette,
		Direct_Paint,
		Direct_Batu,
		Direct_Erase,
		Congratulations,
		Max,
		None = -1,
	}

	private enum E_ListData{
		text1 = 0,
		text2 = 4,
		time = 8,
		DataSize = 12,
	}

	public static GameObject messageObj;

	private E_HowToMsg nowMsg = E_HowToMsg.None;
	private E_HowToMsg tmpMsg = E_HowToMsg.None;
	private float nextCountSec;
	private int dispOfs;
	private bool isEnable;

    private IdxResCS.File<IdxResCS.IdxRes_Prs_HowTo> idxResText;

	// Use this for initialization
	void Start () {
		messageObj = this.gameObject;
        idxResText = new IdxResCS.File<IdxResCS.IdxRes_Prs_HowTo>("IdxRes/PicrossHowTo");
        
		dispOfs = 0;
		nextCountSec = 0.0f;
		messageObj.GetComponentInChildren<UILabel>().text = string.Empty;
		isEnable = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isEnable){
			return;
		}

		// None (-1) and indexes past the table end have no timer to run.
		if(nowMsg < 0 || (int)nowMsg >= idxResText[0].Count){
			return;
		}

		// A zero timer means the current message stays until another is selected.
		if(nextCountSec <= 0.0f){
			return;
		}

		nextCountSec -= Time.deltaTime;
		// Clamped to exactly zero so the test below fires once the period ends.
		if(nextCountSec < 0.0f){
			nextCountSec = 0.0f;
		}

		if(nextCountSec == 0.0f){
			if(idxResText[0][(int)nowMsg].message2 == string.Empty){
				// A temporary message ends by restoring the one it interrupted; if that was None,
				// the label is cleared.
				HowToSelectMessage(tmpMsg);
			}else{
				// 1 - dispOfs flips between the first text (0) and the second (1).
				HowToSelectMessage(nowMsg, 1-dispOfs);
			}

		}
	}
	
	public void HowToSelectMessage(E_HowToMsg id){
		HowToSelectMessage(id, 0);
	}
	
	private void HowToSelectMessage(E_HowToMsg id, int ofs){
		if(!isEnable){
			return;
		}

		if(IsMsgKindIsDisplayBack(id)){
			// Keeps the earlier saved message when one temporary message replaces another, so the
			// last ordinary message is the one restored.
			if(!IsMsgKindIsDisplayBack(nowMsg)){
				tmpMsg = nowMsg;
			}
		}else{
			// An ordinary message drops any saved one.
			tmpMsg = E_HowToMsg.None;
		}

		nowMsg = id;
		dispOfs = ofs;

		UILabel lab = messageObj.GetComponentInChildren<UILabel>();

		if(id == E_HowToMsg.None){
			lab.text = string.Empty;
			nextCountSec = 0.0f;
			return;
		}

		string setMsg;
		if(ofs == 0){
            setMsg = idxResText[0][(int)id].message1;
		}else{
            setMsg = idxResText[0][(int)id].message2;
		}

		lab.text = setMsg.ToString();

        // Every selection restarts the timer from the entry's time, including each flip between
        // texts.
        nextCountSec = idxResText[0][ (int)id].timeSec;
	}

	private bool IsMsgKindIsDisplayBack(E_HowToMsg msg){
		if(msg < 0 || idxResText[0].Count <= (int)msg){
			return false;
		}

        // A message is temporary when it has a time but no second text.
        return idxResText[0][ (int)msg].timeSec > 0.0f && idxResText[0][ (int)msg].message2 == string.Empty;
	}

	public void HowToSetEnable(bool enable){
		isEnable = enable;
	}

	public static void SelectMessage(E_HowToMsg id){;
		messageObj.GetComponent<PrsHowToMessage>().HowToSelectMessage(id);
	}

	public static void SetEnable(bool enable){
		messageObj.GetComponent<PrsHowToMessage>().HowToSetEnable(enable);
	}
}
