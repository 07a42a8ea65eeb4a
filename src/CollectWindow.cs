/*
 * Shows collected totals for six elements, gil and eP as plain numbers, then moves the window to
 * the local origin and shows it. selectOk plays the tap sound and hides it again.
 */
using UnityEngine;

public class CollectWindow : MonoBehaviour
{
    public UILabel Element0;
    public UILabel Element1;
    public UILabel Element2;
    public UILabel Element3;
    public UILabel Element4;
    public UILabel Element5;
    public UILabel Gil;
    public GameObject eP_Root;
    public UILabel eP;

    public void Initialize(int ele0, int ele1, int ele2, int ele3, int ele4, int ele5,int gil,int ep)
    {
        this.Element0.text = ele0.ToString();
        this.Element1.text = ele1.ToString();
        this.Element2.text = ele2.ToString();
        this.Element3.text = ele3.ToString();
        this.Element4.text = ele4.ToString();
        this.Element5.text = ele5.ToString();
        this.Gil.text = gil.ToString();
        // The eP row is hidden when ep is zero or negative, though its label text is still set.
        this.eP_Root.SetActive(ep > 0);
        this.eP.text = ep.ToString();
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
    }

    public void selectOk()
    {
        SoundDrv.PlaySe("se1001");
        gameObject.SetActive(false);
    }
}
