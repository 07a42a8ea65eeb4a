/*
 * Sizes a hard-clipped UIPanel on this object to the rectangle between two MainMenuScript anchors,
 * so Setting must run after those anchors are placed.
 */
using UnityEngine;

public class MenuQuestBgClippingSetting : MonoBehaviour
{
    private UIPanel uiPanel;
    private Vector2 clippingSize;
    private Vector2 clippingCenter;
    private Vector2 clippingSoftness;

	public MenuQuestBgClippingSetting () {
        
    }

    public void Setting()
    {
        uiPanel = base.gameObject.GetComponent<UIPanel>();
        
        uiPanel.clipping = UIDrawCall.Clipping.HardClip;
        Vector3 brPos = MainMenuScript.MenuBodyBR_Activity.transform.parent.localPosition + MainMenuScript.MenuBodyBR_Activity.transform.localPosition;
        Vector3 tlPos = MainMenuScript.MenuBodyTL.transform.parent.localPosition + MainMenuScript.MenuBodyTL.transform.localPosition;

        clippingSize = new Vector2(brPos.x - tlPos.x, tlPos.y - brPos.y);
        Utility.Log("BG CLIP SIZE -> x:"+clippingSize.x+"  y:"+clippingSize.y);

        // Centring at minus half the height puts the top edge at the panel origin: top-left
        // (-300,100) and bottom-right (300,-300) give size 600×400 and center (0,-200).
        clippingCenter = new Vector2(0, -clippingSize.y / 2.0f);
        clippingSoftness = new Vector2(0, 0);
        
        uiPanel.clipRange = new Vector4(clippingCenter.x, clippingCenter.y, clippingSize.x, clippingSize.y);
    }
}
