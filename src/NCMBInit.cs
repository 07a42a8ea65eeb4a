/*
 * Instantiates the NCMBManager and NCMBEventListener prefabs from Resources the first time any
 * instance wakes.
 */
using UnityEngine;

public class NCMBInit : MonoBehaviour
{
	private static bool check = false;

	private static AndroidJavaClass jc = null;
	private static AndroidJavaObject jo = null;
	private static AndroidJavaClass sdata = null;

	private static bool NCMBInitAwake = false;

	public static bool Check
	{
		get{ return check; }
	}

	// Use this for initialization
	void Awake()
	{
		// The static flag lasts for the whole process, so later instances, such as after a scene
		// reload, create no duplicates.
		if( NCMBInitAwake == true )
		{
			return;
		}
		// Renaming gives the clones fixed names in place of Unity's "(Clone)" suffix.
		GameObject con = (GameObject)Resources.Load( "Prefab/NCMBManager_rel" ) as GameObject;
		GameObject con1 = (GameObject)GameObject.Instantiate( con );
		con1.name = "NCMBManager";

		GameObject con2 = (GameObject)Resources.Load( "Prefab/NCMBEventListener" ) as GameObject;
		GameObject con3 = (GameObject)GameObject.Instantiate( con2 );
		con3.name = "NCMBEventListener";

		Utility.Log( "NCMBInit" );


		NCMBInitAwake = true;
	}
	// Update is called once per frame
	void Update()
	{
	}
}
