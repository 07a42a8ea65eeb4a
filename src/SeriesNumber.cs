/*
 * On a press, selects its series in TitleDesignation with a sound, unless that series is already
 * selected or illustrations are loading.
 */
using UnityEngine;

public class SeriesNumber : MonoBehaviour
{
	// シリーズID
	public int seriesID;

	// Button

	// 画像ボタン押した時の実行処理
    void selectButton()
    {
		if(TitleDesignation.TitleDesignationObject.GetComponent<TitleDesignation>().SelectSeries != seriesID)
		{
			if (!RookieIllustLoader.mIsLoading) {
				SoundDrv.PlaySe ("se1001");
				TitleDesignation.TitleDesignationObject.GetComponent<TitleDesignation>().setReadyTitle(seriesID);
			}
		}
    }
}
