/*
 * Keeps one shared funds display in a static field, created on first use from the
 * Prefab/Menu_Funds resource. DispMenuFunds moves it under the caller's parent and fills in the
 * gem and EP counts. HideMenuFunds only deactivates it, so it can be shown again without
 * reloading.
 */
using UnityEngine;

/// <summary>
/// メニューの所持ジェム・EP表示
/// </summary>
public class Menu_Funds : MonoBehaviour
{
    private static GameObject go_menu_funds;

    public GameObject epWindow;
    public UILabel epNum;
    public GameObject gemWindow;
    public UILabel gemNum;

    public Menu_Funds () {
        
    }

    public static GameObject goMenuFunds
    {
        get { return go_menu_funds; }
    }

    /// <summary>所持表示を指定の親の下に表示する（未生成ならプレハブから生成）</summary>
    public static GameObject DispMenuFunds(GameObject parent, bool disp_gem, int gem_num, bool disp_ep, int ep_num, int layer)
    {
        // Unity's overloaded == makes a destroyed instance compare equal to null, so the prefab is
        // loaded again in that case.
        if (go_menu_funds == null) {
            go_menu_funds = Instantiate(Resources.Load("Prefab/Menu_Funds")) as GameObject;
            go_menu_funds.name = "Menu_Funds";
        }
        go_menu_funds.SetActive(true);
        // The single instance stays under whichever parent called last; position and scale are
        // reset so it sits at that parent's origin at unit scale.
        go_menu_funds.transform.parent = parent.transform;
        go_menu_funds.transform.localPosition = Vector3.zero;
        go_menu_funds.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        Menu_Funds funds = go_menu_funds.GetComponent<Menu_Funds>();

        //ジェム
        if (disp_gem) {
            funds.gemWindow.SetActive(true);
            funds.gemNum.text = gem_num.ToString();
        } else {
            funds.gemWindow.SetActive(false);
        }

        //EP
        if (disp_ep) {
            funds.epWindow.SetActive(true);
            funds.epNum.text = ep_num.ToString();
        } else {
            funds.epWindow.SetActive(false);
        }

        NGUITools.SetLayer(go_menu_funds, layer);
        return go_menu_funds;
    }

    /// <summary>所持表示を隠す</summary>
    public static void HideMenuFunds()
    {
        if (go_menu_funds != null && go_menu_funds.activeSelf) {
            go_menu_funds.SetActive(false);
        }
    }
}
