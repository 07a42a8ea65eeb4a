/*
 * Keeps a pool of ten RecoveryNum displays, the template object in slot 0 plus nine clones, and
 * hands each SetRecovery request to the first display not in use. Initialize must run before the
 * static SetRecovery, which reaches this component through the object stored there.
 */
using UnityEngine;

public class RecoveryController : MonoBehaviour
{
	public const int c_RecoverySetMax = 10;
	public GameObject gobjCopyObject;
	private GameObject[] gobjRecoverySet;

	private static GameObject thisObject;
        
	public static Vector3 playerDefaultPos = new Vector3( 184, 280, 0 );   //プレイヤーデフォルト

	public void Initialize()
	{
		gobjCopyObject.SetActive(true);
		gobjRecoverySet = new GameObject[ c_RecoverySetMax ];
		
		gobjCopyObject.transform.localPosition = Vector3.zero;
        gobjRecoverySet[0] = gobjCopyObject;        
        gobjRecoverySet[0].GetComponent<RecoveryNum>().Initialize();
        for( int i = 1; i < c_RecoverySetMax; i++ )
        {
            CreateCell( i );
            gobjRecoverySet[ i ].SetActive( false );
        }
        gobjRecoverySet[ 0 ].SetActive( false );

		thisObject = this.gameObject;
	}
        
    private void CreateCell( int id )
    {
        // Clones are parented here and have their position and scale reset, so they sit at the
        // pool origin like the template.
        gobjRecoverySet[ id ] = Instantiate( gobjCopyObject ) as GameObject;
        gobjRecoverySet[ id ].transform.parent = this.gameObject.transform;
        gobjRecoverySet[ id ].transform.localPosition = Vector3.zero;
        gobjRecoverySet[ id ].transform.localScale = Vector3.one;        
        gobjRecoverySet[ id ].GetComponent<RecoveryNum>().Initialize();
    }

	public void SetRecoveryNum( Vector3 trans, int damageNum, bool isOne )
	{
		// Searches this object's children, each expected to carry a RecoveryNum; if all of them
		// are active, the request is dropped.
		foreach( Transform child in this.gameObject.transform )
		{
			if (child.gameObject.GetComponent<RecoveryNum>().IsActive())
			{
				continue;
			}
            
	        child.gameObject.GetComponent<RecoveryNum>().Set( trans, damageNum, isOne );
			break;
		}
    }

    public static void SetRecovery( Vector3 trans, int damageNum, bool isOne = false )
    {
        thisObject.GetComponent<RecoveryController>().SetRecoveryNum( trans, damageNum, isOne );
    }
}
