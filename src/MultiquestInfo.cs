/*
 * Attaches an integer multi-quest group number to a scene object.
 */
using UnityEngine;

public class MultiQuestInfo : MonoBehaviour {
	public int multiQuestGroup;
}
