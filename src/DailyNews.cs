/*
 * Lays out a vertical list of news texts under textPanel and shows the window, or hides it when
 * the list is empty. selectOk and closeWindow only hide it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyNews : MonoBehaviour
{
    //設定項目
    public float textInterval;

    //必須コンポーネント
    public GameObject textPanel;
    public GameObject textTemplate;

    public void Initialize(List<string> news_list)
    {
        {//テンプレートの子は必ず非表示なので消します。
            // Destroying from the last child keeps the remaining indices valid during the loop.
            // This runs even for an empty list, so old entries never linger.
            int max = this.textPanel.transform.childCount;
            for (int i = max - 1; i >= 0; i--)
            {
                Destroy(this.textPanel.transform.GetChild(i).gameObject);
            }
        }
        if (news_list.Count > 0)
        {
            float nextPos = 0;
            for (int i = 0; i < news_list.Count; i++)
            {
                var newsObj = Instantiate(this.textTemplate) as GameObject;
                var newsObjScript = newsObj.transform.GetComponent<DailyNewsTemplate>();
                newsObj.transform.parent = this.textPanel.transform;

                newsObjScript.newsText.setString(news_list[i]);

                {//位置合わせ
                    newsObj.transform.localPosition = new Vector3(0, nextPos, 0);
                    newsObj.transform.localScale = Vector3.one;
                }
                newsObj.SetActive(true);
                // Each next item starts below the previous one by textInterval plus the label's
                // scaled height. With textInterval 10, scale y 20 and relativeSize y 2, an item at
                // 0 puts the next one at -50.
                nextPos = nextPos - this.textInterval; // リストが基準から下に連なっていく
                nextPos -= (newsObjScript.newsText.transform.localScale.y * newsObjScript.newsText.getLabel.relativeSize.y); // ラベルの現在の大きさを反映
            }
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.SetActive(true);
        }
        else
        {
            // An empty list only hides the window, since the old entries were already removed
            // above.
            gameObject.SetActive(false);
        }
    }

    public void selectOk()
    {
        SoundDrv.PlaySe("se1001");
        this.closeWindow();
    }

    public void closeWindow()
    {
        gameObject.SetActive(false);
    }
}
