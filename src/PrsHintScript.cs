/*
 * Displays one hint number on a cloned object. Initialize places the object at the given local
 * coordinates, resets its scale, writes the number and sizes the label. SetColorStatus recolours
 * the label from four colours set on the component. PrsQuestionController calls Initialize once
 * per clone and SetColorStatus after every analysis.
 */
using UnityEngine;

public class PrsHintScript : MonoBehaviour {
    /// <summary>
    /// Blue is chosen when the line's isNuriable flag is set and Fix when the hint's isFix flag is
    /// set. FixBlue is both together, and Max only counts the values.
    /// </summary>
    public enum eColorType{
        eColorType_Normal = 0,
        eColorType_Fix,
        eColorType_Blue,
        eColorType_FixBlue,
        eColorType_Max,
    }

    public Color colNormal;
    public Color colFix;
    public Color colBlue;
    public Color colFixBlue;

    /// <summary>
    /// These hold the x and y given to Initialize, which SetPosition uses directly as a local
    /// position rather than as grid indices.
    /// </summary>
    public int indexH { get; private set; }
    public int indexV { get; private set; }

    //=================================================================================
    /** 
	 * @brief	ヒント初期化
	 * @param	x座標
     * @param	y座標
     * @param	表示数値
	 * @retval	無し
	 */
	//=================================================================================    
	public void Initialize(int x, int y, int num)
    {
        indexH = x;
        indexV = y;

        SetPosition();

        // Reset after the clone is reparented, because Unity keeps the world scale on reparenting
        // and can change the local scale.
        this.transform.localScale = Vector3.one;

		UILabel lab = this.GetComponentInChildren<UILabel>();
		lab.text = num.ToString();

		Vector3 labScale = lab.transform.localScale;
		// Both axes take fontScaleY, so the label scale is square.
		int scaleX = PicrossResData.mainGame.Hint.fontScaleY;
		int scaleY = PicrossResData.mainGame.Hint.fontScaleY;
		lab.transform.localScale = new Vector3(scaleX, scaleY, labScale.z);
		// Two-digit numbers get a fixed width of 22. Y and z come from the scale read before the
		// resize, so the fontScaleY height set just above is replaced.
		if(num >= 10)
		{
			lab.transform.localScale = new Vector3(22.0f, labScale.y, labScale.z);
		}
    }

    //=================================================================================
    /** 
	 * @brief	表示位置設定
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================    
    private void SetPosition()
    {
        float posX = (float)indexH;
        float posY = (float)indexV;


        this.transform.localPosition = new Vector3(posX, posY, 0);
    }

    //=================================================================================
    /** 
	 * @brief	ヒント色ステータス設定
	 * @param	eColorType	タイプ
	 * @retval	無し
	 */
	//=================================================================================    
    public void SetColorStatus(eColorType type)
    {
        UILabel lab = this.GetComponentInChildren<UILabel>();
        // eColorType_Max, or any value not listed, leaves the label colour unchanged.
        switch (type)
        {
            case eColorType.eColorType_Normal: //通常モード
                lab.color = colNormal;
                break;
            case eColorType.eColorType_Blue:   //進捗モード
                lab.color = colBlue;
                break;
            case eColorType.eColorType_Fix:    //確定モード
                lab.color = colFix;
                break;
            case eColorType.eColorType_FixBlue:    //確定モード
                lab.color = colFixBlue;
                break;
        }
    }
}
