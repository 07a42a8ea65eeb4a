/*
 * Sets the single label of a text row to the given string.
 */
using UnityEngine;

public class Menu_ExaSuccessBreakDragContents : MonoBehaviour {

    public UILabel Text;

    /**
     * セッティング
     * @param rew_text 表示テキスト
     */
    public void setData(string rew_text)
    {
        Text.text = rew_text;
    }
}
