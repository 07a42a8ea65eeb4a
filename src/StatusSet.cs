/*
 * Shows one stat as a base value plus optional total and bonus labels, then restarts a cross-fade
 * over them. When base equals total the extras are cleared and only detailRoot is faded; otherwise
 * each extra appears only when positive.
 */
using UnityEngine;

using AppMap = GameParameters.AppMap;

public class StatusSet : MonoBehaviour
{
    public UILabel baseNum;
    public UILabel sumNum;
    public UILabel plusNum;
    public UILabel addNum;
    public GameObject detailRoot;
    public CrossFadeObjectManager fadeManager;

    public void Initialize (int base_num, int sum_num = 0, int plus_num = 0, int add_num = 0, bool is_ratio = false)
    {
        if (baseNum != null) {
            // is_ratio adds a percent sign: 25 shows 25%.
            baseNum.text = is_ratio ? string.Format ("{0}%", base_num) : string.Format ("{0}", base_num);
        }

        // Example: base 100, total 130, plus 20, add 10 shows 100, 130, +20 and +10, and the fade
        // cycles detailRoot and the total label.
        if (base_num != sum_num) {
            if (sumNum != null) {
                // Zero or negative values leave their label empty.
                if (sum_num > 0) {
                    sumNum.text = sum_num.ToString ();
                } else {
                    sumNum.text = string.Empty;
                }
            }
            if (plusNum != null) {
                if (plus_num > 0) {
                    plusNum.text = string.Format ("+{0}", plus_num);
                } else {
                    plusNum.text = string.Empty;
                }
            }
            if (addNum != null) {
                if (add_num > 0) {
                    addNum.text = string.Format ("+{0}", add_num);
                } else {
                    addNum.text = string.Empty;
                }
            }

            if (detailRoot != null && fadeManager != null) {
                fadeManager.ItemList.Clear ();
                fadeManager.ItemList.Add (detailRoot);
                if (sum_num > 0) {
                    fadeManager.ItemList.Add (sumNum.gameObject);
                }
                fadeManager.Initialize ();
                fadeManager.startAnimation ();
            }
        } else {
            // No change from base: all extra labels are cleared.
            if (sumNum != null) {
                sumNum.text = string.Empty;
            }
            if (plusNum != null) {
                plusNum.text = string.Empty;
            }
            if (addNum != null) {
                addNum.text = string.Empty;
            }
            if (fadeManager != null) {
                fadeManager.ItemList.Clear ();
                fadeManager.ItemList.Add (detailRoot);
                fadeManager.Initialize ();
                fadeManager.startAnimation ();
            }
        }
    }

}
