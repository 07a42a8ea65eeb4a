/*
 * Fills the result labels from PictResData and forwards both buttons to the parent object by
 * SendMessage.
 */
using UnityEngine;

/// <summary>
/// ピクトロジカのクリア結果ウィンドウ(問題名・クリアタイム)。ボタンはピクロスメインへ伝える
/// </summary>
public class PrsResultWindow : MonoBehaviour
{
	public GameObject gobjParentObject;	// PicrossMain のあるオブジェクト
	public UILabel textMondaiName;
	public UILabel textRecord;

	public void Initialize()
	{
		textMondaiName.text = PictResData.mondaiData.title;
		textRecord.text = "Time:" + PrsTimerScript.GetTimeToString( PictResData.clearTime );
	}

	// 結果の確認(次へ)
	public void pushConfirmButton()
	{
		// SendMessage reaches every script on gobjParentObject that has a method of this name; by
		// default Unity logs an error if none has one.
		gobjParentObject.SendMessage( "OnClearNextBtn" );
	}

	// アイテム入手の確認
	public void pushConfirmItemGetBtn()
	{
		gobjParentObject.SendMessage( "OnItemGetNext" );
	}
}
