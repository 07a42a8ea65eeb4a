/*
 * Base for menu bodies, where each subclass returns a GameObject from Initialize.
 */
using UnityEngine;

public abstract class BodyMenuBase : MonoBehaviour
{

	public abstract GameObject Initialize();

}
