/*
 * Holds one static PffmpManager reference shared by all code, starting as null.
 */
using UnityEngine;

public class MultiTest
{
	public static PffMultiPlay.PffmpManager	multiManage = null;
}
