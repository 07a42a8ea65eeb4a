/*
 * Drives one animated title line. Its animations play at a random speed between 0.5 and 1.5, and
 * once its local x reaches half the screen size it starts a TweenAlpha fade, shortened by that
 * speed. Each collision spawns an active copy of square at the crossing point.
 */
using UnityEngine;

public class TitleLineScript : MonoBehaviour {

	public Animation lineAnim;
	public GameObject square;
	public bool vertical = false;
	public TweenAlpha alpha;
	private float speed = 0;
	private float endPos;
	
	void Start () {
		speed = UnityEngine.Random.Range(0.5f, 1.5f);
		
		foreach(AnimationState state in lineAnim) {
			state.speed = speed;
		}
		if(vertical) {
			endPos = Screen.height / 2;
		} else {
			endPos = Screen.width / 2;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(alpha.enabled) {
			return;
		}
		if(this.transform.localPosition.x >= endPos) {
			// Dividing by speed makes faster lines fade sooner: at speed 1.5, a 0.6 second fade
			// becomes 0.4 seconds.
			alpha.duration = alpha.duration / speed;
			alpha.enabled = true;
			return;
		}
	}
	
	void DestroyThis() {
		GameObject.Destroy(this.transform.parent.gameObject);
	}

	void OnCollisionEnter(Collision collision) {
		GameObject inst = GameObject.Instantiate(square) as GameObject;
		inst.transform.parent = square.transform.parent;
		inst.transform.localScale = Vector3.one;
		Vector3 pos = Vector3.zero;
		if(vertical) {
			pos.x = this.transform.position.x;
			pos.y = collision.transform.position.y;
		} else {
			pos.x = collision.transform.position.x;
			pos.y = this.transform.position.y;
		}
		inst.transform.position = pos;
		inst.SetActive(true);
	}
}
