/*
 * Swaps the textures of two or three dice in a sprite animation's material table, taking each
 * texture from changeDiceMats by the given index.
 */
using UnityEngine;

public class PremDiceController : MonoBehaviour
{
	public Material[]  baseDice;
	public Material[]  changeDiceMats;
	public GameObject  baseData;

	public void Start()
	{
		this.gameObject.transform.localPosition = new Vector3( 0.0f, -0.0f, -1.0f );
	}
	
	public void PlayTwo( int dice1, int dice2  )
	{
		ChangeMaterial( 0, dice1 );
		ChangeMaterial( 1, dice2 );
	}

	public void PlayThree( int dice1, int dice2, int dice3 )
	{
		ChangeMaterial( 0, dice1 );
		ChangeMaterial( 1, dice2 );
		ChangeMaterial( 2, dice3 );
	}

	private void ChangeMaterial( int baseId, int changeNum )
	{
		var script = baseData.GetComponentInChildren<Script_SpriteStudio_Root>();
		// Die n uses material entry (n+1)*4, so dice 0, 1 and 2 change entries 4, 8 and 12.
		script.TableMaterial[ (baseId+1) * 4 ].mainTexture = changeDiceMats[changeNum].mainTexture;
	}
}
