/*
 * Shows a support slot as empty by hiding the character sprite and activating the empty
 * placeholder.
 */
using UnityEngine;

namespace MultiPlayMenu
{
    public class Menu_MultiSupportCharaData : MonoBehaviour
    {
		//support data
		public GameObject goEmptyPoint;
		public UISprite usChara;

        public void setData()
        {
            usChara.gameObject.SetActive(false);
            goEmptyPoint.SetActive(true);
        }
	}
}
