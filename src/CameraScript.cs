/*
 * Orbits a camera around a target at a set distance, yaw and pitch, driven by keys, one-finger
 * drag read from InputScript, and two-finger pinch and twist. Update first folds input into
 * distance, yAngle and a yaw goal. Then, while a turn or zoom is pending, it steps the yaw toward
 * the goal and places the camera around camTagPos. Otherwise it slides camTagPos toward targetPos.
 * Start needs target assigned and places the camera once; SetTarget retargets later and restarts
 * the slide.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

	/// <summary>
	/// World units added or removed per frame while Z or X is held.
	/// </summary>
	private const float deltadist = 0.5f;
	
	private bool isCameraMov = false;
	private bool isCameraRot = false;
	
	public Transform target;
	private Vector3 targetPos;
	/// <summary>
	/// Point the camera actually orbits; it trails targetPos when isSmooth is on.
	/// </summary>
	private Vector3 camTagPos;
	
	public bool isSmooth = true;
	public bool isInput = true;
	public float distance = 20.0f;
	public float xSpeed = 10.0f;
	public float ySpeed = 10.0f;
	public float yAngle = 45.0f;
	public float RotAngle = 90.0f;
	private float xAngle; 	// XZ平面Y軸からの回転角度
	private float xAngleGoal;
	public float InitXAngle = 45.0f;
	public float Mindistance = 30.0f;
	public float Maxdistance = 100.0f;
	
	private Vector2 StartVec;
	private Vector2 RotStartVec;
	private float initDist;
	private bool initflag = false;
	
	/// <summary>
	///  ターゲットプロパティ
	/// </summary>
	public Vector3 TargetPos {
		get{ return(this.targetPos); }
	}
	
	/// <summary>
	/// X軸回転
	/// </summary>
	public float XAngle{
		get{ return (this.xAngle); }
	}
	
	/// <summary>
	/// スタート
	/// </summary>
	void Start () {
		if (GetComponent<Rigidbody>()){
			GetComponent<Rigidbody>().freezeRotation = true;
		}
		// Yaw and goal start equal, so no turn is animated on the first frame.
		this.xAngle = this.xAngleGoal = this.InitXAngle;
		targetPos = target.position;
		camTagPos = targetPos;

		//カメラ角度決定
		Quaternion tempQuaternion = Quaternion.Euler (yAngle, xAngle, 0.0f);
		//カメラの位置決定
		Vector3 position = new Vector3 (0.0f, 0.0f, -distance);
		// Rotating (0,0,-distance) by pitch and yaw puts the camera behind the target; with both
		// angles 0 and distance 20 it sits 20 units along -Z from the target.
		Vector3 convPosition = tempQuaternion * position + targetPos;
		
		transform.rotation = tempQuaternion;
		transform.position = convPosition;
		isCameraMov = true;
	}
	
	void Update(){
		
		if (Input.GetKey(KeyCode.Z)){
			this.distance += deltadist;
			this.distance = Mathf.Clamp(this.distance,this.Mindistance,this.Maxdistance);
			// Zoom sets isCameraRot because only the rotate branch below repositions the camera at
			// the new distance.
			isCameraRot = true; 
		} else if (Input.GetKey(KeyCode.X)){
			this.distance -= deltadist;
			this.distance = Mathf.Clamp(this.distance,this.Mindistance,this.Maxdistance);
			isCameraRot = true; 
		}
		
		// isCameraRot stays set until the yaw reaches its goal, so A and S are ignored until the
		// previous turn or zoom has finished.
		if (!isCameraRot){
			if (Input.GetKeyDown(KeyCode.A)){
				xAngleGoal += RotAngle;
				isCameraRot = true;
			} else if (Input.GetKeyDown(KeyCode.S)) {
				xAngleGoal -= RotAngle;
				isCameraRot = true;
			}
		}
		
		//インプットチェック
		if(isInput){
			// マルチタッチチェック
			if(Input.touchCount <=1 ){
				// Returning here also skips applying any pending rotation this frame.
				if (InputScript.HitGUI) return;
				// ドラッグによるカメラ移動 //
				if (InputScript.MovVec.sqrMagnitude != 0.0f){
					// Drag pixels are divided by 6 to become degrees; pitch is not clamped.
					xAngleGoal += InputScript.MovVec.x / 6.0f;
					yAngle     -= InputScript.MovVec.y / 6.0f ;
					isCameraRot = true;
				}
			} else if(Input.touchCount==2){
				Touch t1 = Input.GetTouch(0);
				Touch t2 = Input.GetTouch(1);
				
				// A new touch, or the first two-finger frame after another touch count, rebuilds
				// the baseline vectors and spread.
				if (t1.phase == TouchPhase.Began || t2.phase == TouchPhase.Began || initflag){
					StartVec = RotStartVec = t1.position - t2.position;
					initDist = Vector2.Distance(t1.position,t2.position);
					initflag = false;
				} else if(t1.phase == TouchPhase.Moved ||t2.phase == TouchPhase.Moved){
					if(initDist > 0.0f){
						Vector2 Vec = t1.position - t2.position;
						float Angle = Vector2.Angle(StartVec, Vec);
						// Pinch counts only while the finger line stays within 8 degrees of its
						// start direction. Spreading from 100 to 200 pixels halves distance before
						// clamping. The baseline then moves to the new spread, so each frame
						// compounds.
						if(Angle < 8.0f){
						float dist = Vector2.Distance(t1.position,t2.position);
						float ScaleValue = dist / initDist;
						distance/=ScaleValue;
						distance = Mathf.Clamp(distance,Mindistance,Maxdistance);
						isCameraRot = true; 
						initDist = dist;
						}
						// This local shadows the RotAngle field; this.RotAngle below is the yaw
						// step.
						float RotAngle = Vector2.Angle(RotStartVec, Vec);						
						// A twist of 35 degrees or more steps the yaw once. The sign of the 2D
						// cross product, taken through Atan2, gives the direction. The baseline is
						// then reset, so another 35 degrees is needed.
						if(RotAngle >= 35.0f){
							
							float dot = Vector2.Dot(RotStartVec,Vec);
							float dep = RotStartVec.x * Vec.y - RotStartVec.y * Vec.x;
							float det = Mathf.Atan2(dep,dot);
							if(det > 0.0f){
								xAngleGoal += this.RotAngle;
								isCameraRot = true;
								RotStartVec = Vec;
							}else{
								xAngleGoal -= this.RotAngle;
								isCameraRot = true;
								RotStartVec = Vec;
							}
						}
					}
				}
			}else{
				// Three or more touches: flag a rebuild for the next two-finger frame.
				initflag = true;
			}
			
			if(xAngleGoal != xAngle)
			{
				isCameraRot = true;
			}
		}
		
		if (isCameraRot) {
			float rot = xAngleGoal - xAngle;
			// Turns toward the goal by at most xSpeed degrees per frame.
			xAngle += Mathf.Clamp(rot,-xSpeed,xSpeed);
			
			//カメラ角度決定
			Quaternion tempQuaternion = Quaternion.Euler (yAngle, xAngle, 0.0f);
			//カメラの位置決定
			Vector3 position = new Vector3 (0.0f, 0.0f, -distance);
			Vector3 convPosition = tempQuaternion * position + camTagPos;
			
			transform.rotation = tempQuaternion;
			transform.position = convPosition;
			
			// At the goal, both angles are wrapped into -180..180 so repeated turns do not grow
			// without bound, for example 270 becomes -90.
			if (xAngleGoal == xAngle) {
				xAngle = xAngleGoal = ClampAngle(xAngle,-180F,180F);
				isCameraRot = false;
			}
		}else if(isCameraMov){
			//カメラ角度決定
			Quaternion tempQuaternion = Quaternion.Euler (yAngle, xAngle, 0.0f);
			//カメラの位置決定
			Vector3 position = new Vector3 (0.0f, 0.0f, -distance);
			Vector3 convPosition = tempQuaternion * position + targetPos;
			
			transform.rotation = tempQuaternion;
			
			// Each frame covers 20% of the remaining gap, so a gap of 10 shrinks to 8, then to
			// 6.4, until the snap below 0.1 ends the slide.
			if(isSmooth){
				Vector3 sub = targetPos - camTagPos;
				camTagPos+= sub*0.2f;
				transform.position = tempQuaternion*position + camTagPos;
			}else{
				transform.position = convPosition;
				camTagPos = targetPos;
			}
			
			
			if(Vector3.Distance(targetPos,camTagPos) < 0.1f){
				camTagPos = targetPos;
				isCameraMov = false;
			}
		}
		
	}
	
	/// <summary>
	/// 角度を-180.0～180.0度に収める
	/// </summary>
	/// <param name="angle"></param>
	/// <param name="min"></param>
	/// <param name="max"></param>
	/// <returns></returns>
	static float ClampAngle (float angle,float min, float max) {
		// Only one 360-degree wrap is applied, so inputs beyond ±540 are left to Mathf.Clamp.
		if (angle < -180f) {
			angle += 360F;
		}
		if (angle > 180f) {
			angle -= 360F;
		}
		return Mathf.Clamp (angle, min, max);
	}
	
	
	public void SetTarget(Transform trans){
		this.target = trans;
		this.targetPos = trans.position;
		this.isCameraMov = true;
	}
}
