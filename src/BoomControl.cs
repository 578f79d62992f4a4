/*
 * Spawns the effStart effect where this object appears, then destroys the object once
 * Base.Play_Time has advanced rotateTime past its value at Start, or sooner on hitting a car, wall
 * or Player.
 */
using UnityEngine;

public class BoomControl : MonoBehaviour {

	public GameObject effStart;		//碰撞之后的爆炸效果
	private int onfloor;		//0：不在地板    1：在地板
	private int rotateNow;	//当前空翻时间
	public int rotateTime = 5;	//空翻时间

	void Awake() {
		Instantiate (effStart, transform.position, Quaternion.identity);
	}

	void Start() {
		this.rotateNow = Base.Play_Time;
	}

	void FixedUpdate() {
		// The lifetime is measured in whatever units Base.Play_Time advances by. For example, a
		// start of 10 with rotateTime 5 is destroyed at 15.
		if (Base.Play_Time - this.rotateNow >= this.rotateTime) {
			Destroy(this.gameObject);
		}
	}

	/*和特定的物体碰撞*/
	void OnCollisionEnter(Collision ctl) {
		if (ctl.gameObject.tag == "car" || ctl.gameObject.tag == "wall" || ctl.gameObject.tag == "Player") {
			Destroy(this.gameObject);
		}
	}
}
