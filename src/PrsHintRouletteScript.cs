/*
 * Runs a two-line roulette over the field: the horizontal line steps through rows and the vertical
 * line through columns, each moving one cell whenever its step counter passes 10 and playing the
 * attached AudioSource on each step. The horizontal line spins at full speed for a frame count,
 * halves its speed, then slows by a fixed amount each frame until it stops. Only then does the
 * vertical line start its own count, halving and slowdown. Initialize starts a spin, IsStop
 * reports when both lines rest, and GetLineH and GetLineV give the chosen row and column.
 */
using UnityEngine;

public class PrsHintRouletteScript : MonoBehaviour {
	/// <summary>
	/// Added to the step counter once per frame, so at full speed a line moves one cell every
	/// second frame: 7, then 14, which reaches 10 and resets to 0.
	/// </summary>
	private const int c_moveSpeed = 7;
	/// <summary>
	/// Speed lost per frame after the hold; from a halved speed of 3.5 a line coasts for about 88
	/// frames before it stops.
	/// </summary>
	private const float c_downSpeed = 0.04f;
	/// <summary>
	/// Hold lengths are counted in frames, not seconds; a tap ends a hold at once.
	/// </summary>
	private const int c_rouletteStopCntH = 300;
	private const int c_rouletteStopCntV = 150;
	public GameObject gobjHintLineV;
	public GameObject gobjHintLineH;
	private bool isActive;
	private float moveCntV;
	private int moveOfsV;
	private float moveSpeedV;
	private float stopCntV;
	private bool isStopV;
	private float moveCntH;
	private int moveOfsH;
	private float moveSpeedH;
	private float stopCntH;
	private bool isStopH;
	private int fieldSizeX;
	private int fieldSizeY;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!isActive){
			return;
		}

		// Centre of the top-left cell; the vertical line moves right and the horizontal line moves
		// down from it in whole cells.
		float cellCenterX = PicrossResData.mainGame.fieldStartX + PicrossResData.mainGame.chipSize / 2;
		float cellCenterY = PicrossResData.mainGame.fieldStartY - PicrossResData.mainGame.chipSize / 2;
		float cellSize = PicrossResData.mainGame.chipSize;

		if(!isStopH){
			if(stopCntH > 0.0f){
				stopCntH--;
				// A tap zeroes the count, so the halving below still happens in this same frame.
				if(InputScript.type == InputScript.E_InputType.eInputType_Began){
					stopCntH = 0.0f;
				}

				if(stopCntH == 0.0f){
					moveSpeedH = moveSpeedH / 2.0f;
				}
			}else{
				moveSpeedH -= c_downSpeed;
				if(moveSpeedH <= 0.0f){
					// Returning here means the vertical line does not move in the frame the
					// horizontal line stops.
					isStopH = true;
					return;
				}
			}

			moveCntH += moveSpeedH;
			// The counter resets to 0 rather than dropping by 10, so any speed above the threshold
			// is lost on that frame.
			if(moveCntH >= 10.0f){
				moveCntH = 0.0f;
				moveOfsH++;
				// Wraps past the last row, so the offset stays in 0 to fieldSizeY - 1.
				if(moveOfsH >= fieldSizeY){
					moveOfsH = 0;
				}
				Vector3 gobjPos = gobjHintLineH.transform.localPosition;
				float newHintLinePosY = cellCenterY - moveOfsH * cellSize;
				gobjHintLineH.transform.localPosition = new Vector3(gobjPos.x, newHintLinePosY, gobjPos.z);
				(this.GetComponent("AudioSource") as AudioSource).Play();
			}
		}

		if(!isStopV){
			// Until the horizontal line stops, the vertical line keeps moving at full speed
			// without counting down.
			if(isStopH){
				if(stopCntV > 0.0f){
					stopCntV--;
					if(InputScript.type == InputScript.E_InputType.eInputType_Began){
						stopCntV = 0.0f;
					}

					if(stopCntV == 0.0f){
						moveSpeedV = moveSpeedV / 2.0f;
					}
				}else{
					moveSpeedV -= c_downSpeed;
					if(moveSpeedV <= 0.0f){
						// Ends the whole roulette; Update does nothing more until Initialize runs
						// again.
						isStopV = true;
						isActive = false;
						return;
					}
				}
			}

			moveCntV += moveSpeedV;
			if(moveCntV >= 10.0f){
				moveCntV = 0.0f;
				moveOfsV++;
				if(moveOfsV >= fieldSizeX){
					moveOfsV = 0;
				}
				Vector3 gobjPos = gobjHintLineV.transform.localPosition;
				float newHintLinePosX = cellCenterX + moveOfsV * cellSize;
				gobjHintLineV.transform.localPosition = new Vector3(newHintLinePosX, gobjPos.y, gobjPos.z);
				(this.GetComponent("AudioSource") as AudioSource).Play();
			}
		}
	}
	
	public int GetLineV()
	{
		return moveOfsV;
	}
	
	public int GetLineH()
	{
		return moveOfsH;
	}
	
	public bool IsStop()
	{
		return (isStopV && isStopH);
	}
	
	/// <summary>
	/// Offsets and step counters are not reset here, so a new spin starts from the cells where the
	/// last one stopped.
	/// </summary>
	public void Initialize(int x, int y)
	{
		isActive = true;
		gobjHintLineV.SetActive(true);
		gobjHintLineH.SetActive(true);
		fieldSizeX = x;
		fieldSizeY = y;
		
		moveSpeedH = c_moveSpeed;
		stopCntH = c_rouletteStopCntH;
		isStopH = false;
		
		moveSpeedV = c_moveSpeed;
		stopCntV = c_rouletteStopCntV;
		isStopV = false;
	}
}
