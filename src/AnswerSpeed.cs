/*
 * Shows a one-shot score effect for an answer. SetEffect activates this object and the effect,
 * plays the SpriteStudio animation whose index equals the score, and plays a matching sound
 * effect. Update hides both again once that animation stops playing. Start hides everything, so
 * nothing shows until SetEffect is called.
 */
using UnityEngine;

public class AnswerSpeed : MonoBehaviour {

	/// <summary>
	/// The values double as animation indices in SetEffect; max is only the upper bound for
	/// validation.
	/// </summary>
	public enum eScore
	{
		excellent = 0,
		great,
		nice,
		max
	}

	//座標
	public GameObject	gobjEffect;

	private int		activeId;
	
	//************************************************
	//	初期化
	//************************************************
	void Start () {
		AllHide();
	}

	//************************************************
	//	更新
	//************************************************
	void Update () {
			if(this.gameObject.activeSelf){
				if(!(gobjEffect.GetComponentInChildren<Script_SpriteStudio_Root>().StatusIsPlaying)){
					AllHide();
				}
			}
	}

	//************************************************
	//	制御
	//************************************************
	/*
	 * @brief 座標をすべて非表示化する
	 */
	private void AllHide(){
			this.gameObject.SetActive(false);
			gobjEffect.SetActive(false);
	}

	/*
	 * @brief 座標を表示する
	 */
	public void SetEffect(eScore score){
			if(score < 0 || score >= eScore.max){
					return;
			}

			this.gameObject.SetActive(true);
			activeId = (int)score;
			gobjEffect.SetActive(true);
			Script_SpriteStudio_Root sssOkLogo = gobjEffect.GetComponentInChildren<Script_SpriteStudio_Root>();

			sssOkLogo.AnimationPlay((int)score,1,-1,0.0f,Script_SpriteStudio_Root.PlayStyle.NO_CHANGE,"",int.MinValue,"",int.MaxValue);		//指定アニメを再生
			
			// Excellent and great each have their own sound, and any other valid score (nice) uses
			// the third.
			if((int)score ==0){
					SoundDrv.PlaySe("se2267");
			}else if((int)score == 1){
					SoundDrv.PlaySe("se2268");
			}else{
					SoundDrv.PlaySe("se2269");
			}
			
	}
}
