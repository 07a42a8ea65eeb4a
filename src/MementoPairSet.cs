/*
 * Holds two text labels for a paired display, with no logic of its own.
 */
using UnityEngine;

using AppMap = GameParameters.AppMap;

public class MementoPairSet : MonoBehaviour
{
	public UILabel text1;

	public UILabel text2;

}
