/*
 * Holds an icon sprite and a number label for display, with no logic of its own.
 */
using UnityEngine;

using AppMap = GameParameters.AppMap;

public class GysahlIcon : MonoBehaviour
{
	public UISprite iconSpr;

	public UILabel numLabel;

}
