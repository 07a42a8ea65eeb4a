/*
 * Holds the element picker's widgets and maps element numbers to display labels, updating the
 * focus label from the centred chain icon.
 */
using UnityEngine;

public class MysticDetail_ElementAttach : MonoBehaviour
{
	public UILabel focusText;
	public GameObject centerFrame;

	public UISprite addedElementIcon;
	public UILabel addedElementStr;

	/// <summary> 要素の列挙 </summary>
	public enum AttachElement : int
	{
		None = 0,		//無
		Fire,			//炎
		Ice,			//氷
		Thunder,		//雷
		Wind,			//風
		Grand,			//地
		Saint,			//聖
		Water,			//水
		Dark,			//闇

		Max = Dark,
	}

	/// <summary>
	/// Entry order must match AttachElement, since it is indexed by that value: entry 0 is None and
	/// entry 8 is Dark.
	/// </summary>
	public static string[] AttachElementStr = new string[]{
		"無属性",
		"炎属性",
		"氷属性",
		"雷属性",
		"風属性",
		"地属性",
		"聖属性",
		"水属性",
		"闇属性",
	};

	public bool ChainEnable
	{
		get;
		set;
	}

	public void setFocusText()
	{
		int element_type = MainMenuScript.ElementCenterObject.GetComponent<AddElementDaisyChain>().ElementType;

		this.focusText.text = AttachElementStr[element_type];
	}
}
