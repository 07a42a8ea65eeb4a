/*
 * Plays the clear-screen transition. SetInAnime and SetOutAnime both start, at the same moment,
 * the fade, two clear messages, two result panels and the rank object. Each one plays a clip named
 * by its prefix plus IN or OUT.
 */
using UnityEngine;

public class ClearMessage : MonoBehaviour {

	public GameObject	gobjFadeObj;							//フェード用
	public GameObject	gobjRank;								//リザルト用ランク
	public GameObject[]	gobjMessageSet;							//通常クリアメッセージセット
	public GameObject[]	gobjResultSet;							//リザルトメッセージセット

	int	rank;

	//************************************************
	//	更新
	//************************************************
	public void SetInAnime(int rank){
		//INアニメを再生
		SetAnimation("IN",rank);
	}
	
	public void SetOutAnime(){
		SetAnimation("OUT",-1);
	}


	/// <summary>
	/// Both arrays need at least two elements. For example, inout "OUT" plays QClear_Massa1_OUT and
	/// QClear_Result2_OUT among the others.
	/// </summary>
	private void SetAnimation(string inout,int rank){
		//フェードアニメ実行
		Animation animation = gobjFadeObj.GetComponent<Animation>();
		animation.Play("QClear_Fade_" + inout);

		//メッセージアニメ実行
		animation = gobjMessageSet[0].GetComponent<Animation>();
		animation.Play("QClear_Massa1_" + inout);

		animation = gobjMessageSet[1].GetComponent<Animation>();
		animation.Play("QClear_Massa2_" + inout);

		//リザルト表示アニメ実行
		animation = gobjResultSet[0].GetComponent<Animation>();
		animation.Play("QClear_Result1_" + inout);

		animation = gobjResultSet[1].GetComponent<Animation>();
		animation.Play("QClear_Result2_" + inout);

		//ランク切り替え
		animation = gobjRank.GetComponent<Animation>();
		animation.Play("Rank_" + inout);
	}
}
