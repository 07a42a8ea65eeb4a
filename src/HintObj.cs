/*
 * One hint digit, which places itself, shows a numbered sprite and switches among three tints.
 */
using UnityEngine;

public class HintObj : MonoBehaviour {
    public Color mColorNormal = new Color(1, 1, 1, 1);
    /// <summary>
    /// By default the Fix tint is white at 30% alpha and the Blue case uses yellow; they are
    /// public, so the scene can override them.
    /// </summary>
    public Color mColorFix = new Color(1, 1, 1, 0.3f);
    public Color mColorHint = new Color(1, 1, 0, 1);

    public enum eColorType
    {
        eColorType_Normal = 0,
        eColorType_Fix,
        eColorType_Blue,
        eColorType_Max
    }

    public void Initialize(int x, int y)
    {
        // Resetting the child sprite to the origin means only this object's own position decides
        // where the digit appears.
        gameObject.GetComponentInChildren<UISprite>().transform.localPosition = Vector3.zero;
        this.transform.localPosition = new Vector3(x, y, 0);
        this.transform.localScale = Vector3.one;
    }

    public void SetNum(int num)
    {
        gameObject.SetActive(true);
        UISprite sprite = this.GetComponentInChildren<UISprite>();
        // Zero-padded to two digits, e.g. 7 → "Pic_QNum_07".
        sprite.spriteName = "Pic_QNum_" + num.ToString("00");
    }

    public void SetColorStatus(eColorType type)
    {
        UISprite sprite = this.GetComponentInChildren<UISprite>();

        // Any other value, such as eColorType_Max, leaves the color unchanged.
        switch (type)
        {
            case eColorType.eColorType_Normal:
                sprite.color = mColorNormal;
                break; 
            case eColorType.eColorType_Fix:
                sprite.color = mColorFix;
                break;
            case eColorType.eColorType_Blue:
                sprite.color = mColorHint;
                break;
        }
    }
}
