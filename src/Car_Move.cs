/*
 * Drives a car along a grid of floor trigger points. Direction codes 1 to 4 in cc.myDir face the
 * car 0, 90, 180 and -90 degrees about the Y axis, and the car moves forward at cc.speed every
 * physics step. Each time it enters a trigger tagged fpoint, nextDir picks a new code from that
 * point's open sides, chasing the player when close and roaming at random otherwise. The car then
 * tweens to the new heading. All choice routines share cc.myDir: they read it as the current
 * heading and overwrite it, and they leave it unchanged when none of the listed sides is open.
 */
using UnityEngine;
using DG.Tweening;

public class Car_Move : MonoBehaviour {

	public GameObject carmain;
	public Car_Control cc;
	public float next_dir_time = 0.2f;

	void Start () {
		// Faces the car along its starting code before the first physics step; a code outside 1 to
		// 4 leaves the prefab's rotation as it is.
		switch(cc.myDir)
		{
		case 1:
			carmain.transform.rotation = Quaternion.Euler (new Vector3(0,0,0));
			break;
		case 2:
			carmain.transform.rotation = Quaternion.Euler (new Vector3(0,90,0));
			break;
		case 3:
			carmain.transform.rotation = Quaternion.Euler (new Vector3(0,180,0));
			break;
		case 4:
			carmain.transform.rotation = Quaternion.Euler (new Vector3(0,-90,0));
			break;
		}
	}

	void FixedUpdate () {
		if (!Base.Game_Run)
			return;

		if (!cc.isStop) {
			// Velocity is cleared each step so the rigidbody does not carry the car on its own,
			// and the Translate below is its only motion.
			cc.rb.velocity = Vector3.zero;
			switch(cc.myDir)
			{
			case 1:
				carmain.transform.rotation = Quaternion.Euler (new Vector3(0,0,0));
				break;
			case 2:
				carmain.transform.rotation = Quaternion.Euler (new Vector3(0,90,0));
				break;
			case 3:
				carmain.transform.rotation = Quaternion.Euler (new Vector3(0,180,0));
				break;
			case 4:
				carmain.transform.rotation = Quaternion.Euler (new Vector3(0,-90,0));
				break;
			}
			// Translate works in local space, so forward is the heading just set; inside
			// FixedUpdate Time.deltaTime is the fixed step, so the car covers cc.speed units per
			// second.
			carmain.transform.Translate (Vector3.forward * Time.deltaTime * cc.speed);
		}

	}

	void OnTriggerEnter (Collider trigger)
	{
		// Once the car has crashed it no longer picks turns at trigger points.
		if (cc.isBoom)
			return;
		if (trigger.tag == "fpoint") {
			triggerFloor (trigger);
		}
	}

	void triggerFloor(Collider trigger)
	{
		// The new heading is written into cc.myDir before the switch below reads it, so the tween
		// always targets the freshly chosen direction.
		FPoint f = trigger.gameObject.GetComponent<FPoint>();
		nextDir (f);

		// Tweens to the chosen heading over next_dir_time seconds, 0.2 by default.
		switch (cc.myDir) 
		{
		case 1:
			carmain.transform.DORotate(new Vector3(0,0,0), next_dir_time).OnComplete(TurnOff);
			break;
		case 2:
			carmain.transform.DORotate(new Vector3(0,90,0), next_dir_time).OnComplete(TurnOff);
			break;
		case 3:
			carmain.transform.DORotate(new Vector3(0,180,0), next_dir_time).OnComplete(TurnOff);
			break;
		case 4:
			carmain.transform.DORotate(new Vector3(0,-90,0), next_dir_time).OnComplete(TurnOff);
			break;
		}

	}

	void TurnOff()
	{
	}

	void nextDir(FPoint fp)
	{
		// Only x and z are compared, so height differences are ignored.
		float px = Base.Player.transform.position.x; // player
		float pz = Base.Player.transform.position.z;

		float x = transform.position.x;
		float z = transform.position.z;

		// rnd runs from 0 to 99, so rnd > 90 holds for 9 of the 100 values.
		int rnd = Random.Range (0, 100);

		// The chase test is a square box, not a circle: with findPlayer 10, a player 9 away on
		// both axes (about 12.7 in a straight line) still counts as near.
		if(Mathf.Abs(px-x) < cc.findPlayer && Mathf.Abs(pz-z) < cc.findPlayer)
		{
			if (cc.Car_Type == 0) {
				// Chasing cars use FollowType1 9% of the time and FollowType2 otherwise; type 1
				// always uses FollowType2 and also calls setFire.
				if (rnd > 90) {
					FollowType1 (fp, x, px, z, pz);
				} else {
					FollowType2 (fp, x, px, z, pz);
				}
			}else if (cc.Car_Type == 1) {
				FollowType2 (fp, x, px, z, pz);
				cc.setFire();
			}else {
				if (rnd > 90) {
					FollowType1 (fp, x, px, z, pz);
				} else {
					FollowType2 (fp, x, px, z, pz);
				}
			}

		}
		else 
		{
			// When roaming, 9% of turns use NextDirType2, which prefers turning, and the rest use
			// NextDirType1, which prefers going straight.
			if (rnd > 90) {
				NextDirType2 (fp);
			} else {
				NextDirType1 (fp);
			}
		}
	}

	/// <summary>
	/// Steers toward the player only across the current heading: headings 1 and 3 compare x, and
	/// headings 2 and 4 compare z. It tries the side facing the player first and never lists the
	/// reverse side. For example, a car with heading 1 at x 5, with the player at x 2, tries left
	/// (4) first.
	/// </summary>
	void FollowType1(FPoint fp,float x,float px,float z,float pz)
	{
		switch (cc.myDir) 
		{
		case 1:
			if(x > px)
			{
				if(fp.isLeft)
					cc.myDir = 4;
				else if (fp.isUp)
					cc.myDir = 1;
				else if (fp.isRight)
					cc.myDir = 2;
			}
			else
			{
				if(fp.isRight)
					cc.myDir = 2;
				else if (fp.isUp)
					cc.myDir = 1;
				else if (fp.isLeft)
					cc.myDir = 4;
			}
			break;
		case 2:
			if(z>pz)
			{
				if(fp.isDown)
					cc.myDir = 3;
				else if (fp.isRight)
					cc.myDir = 2;
				else if (fp.isUp)
					cc.myDir = 1;
			}
			else
			{
				if(fp.isUp)
					cc.myDir = 1;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isRight)
					cc.myDir = 2;
			}
			break;
		case 3:
			if(x > px)
			{
				if(fp.isLeft)
					cc.myDir = 4;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isRight)
					cc.myDir = 2;
			}
			else
			{
				if(fp.isRight)
					cc.myDir = 2;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isLeft)
					cc.myDir = 4;
			}
			break;
		case 4:
			if(z>pz)
			{
				if(fp.isDown)
					cc.myDir = 3;
				else if (fp.isLeft)
					cc.myDir = 4;
				else if (fp.isUp)
					cc.myDir = 1;
			}
			else
			{
				if(fp.isUp)
					cc.myDir = 1;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isLeft)
					cc.myDir = 4;
			}
			break;
		}
	}

	/// <summary>
	/// Keeps the heading while the player is still ahead along it (heading 1 when z &lt; pz, 2 when
	/// x &lt; px, 3 when z &gt; pz, 4 when x &gt; px). Otherwise it turns toward the player's side
	/// on the other axis. Like FollowType1, it never lists the reverse side.
	/// </summary>
	void FollowType2(FPoint fp,float x,float px,float z,float pz)
	{
		switch (cc.myDir) 
		{
		case 1:
			if(z < pz)
			{
				if(fp.isUp)
					cc.myDir = 1;
				else if (fp.isRight)
					cc.myDir = 2;
				else if (fp.isLeft)
					cc.myDir = 4;
			}
			else if(x > px)
			{
				if(fp.isLeft)
					cc.myDir = 4;
				else if (fp.isUp)
					cc.myDir = 1;
				else if (fp.isRight)
					cc.myDir = 2;
			}
			else
			{
				if(fp.isRight)
					cc.myDir = 2;
				else if (fp.isUp)
					cc.myDir = 1;
				else if (fp.isLeft)
					cc.myDir = 4;
			}
			break;
		case 2:
			if(x < px)
			{
				if(fp.isRight)
					cc.myDir = 2;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isUp)
					cc.myDir = 1;
			}
			else if(z > pz)
			{
				if(fp.isDown)
					cc.myDir = 3;
				else if (fp.isRight)
					cc.myDir = 2;
				else if (fp.isUp)
					cc.myDir = 1;
			}
			else
			{
				if(fp.isUp)
					cc.myDir = 1;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isRight)
					cc.myDir = 2;
			}
			break;
		case 3:
			if(z > pz)
			{
				if(fp.isDown)
					cc.myDir = 3;
				else if (fp.isLeft)
					cc.myDir = 4;
				else if (fp.isRight)
					cc.myDir = 2;
			}
			else if(x > px)
			{
				if(fp.isLeft)
					cc.myDir = 4;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isRight)
					cc.myDir = 2;
			}
			else
			{
				if(fp.isRight)
					cc.myDir = 2;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isLeft)
					cc.myDir = 4;
			}
			break;
		case 4:
			if(x > px)
			{
				if(fp.isLeft)
					cc.myDir = 4;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isUp)
					cc.myDir = 1;
			}
			else if(z > pz)
			{
				if(fp.isDown)
					cc.myDir = 3;
				else if (fp.isLeft)
					cc.myDir = 4;
				else if (fp.isUp)
					cc.myDir = 1;
			}
			else
			{
				if(fp.isUp)
					cc.myDir = 1;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isLeft)
					cc.myDir = 4;
			}
			break;
		}
	}

	/// <summary>
	/// Prefers going straight, then uses a second roll to pick which side to try first: values 51
	/// to 99 (49 of 100) take one order, and the rest take the other.
	/// </summary>
	void NextDirType1(FPoint fp)
	{
		switch(cc.myDir)
		{
		case 1:
			if (Random.Range (0, 100) > 50) {
				if(fp.isUp)
					cc.myDir = 1;
				else if (fp.isRight)
					cc.myDir = 2;
				else if (fp.isLeft)
					cc.myDir = 4;
			}else {
				if(fp.isUp)
					cc.myDir = 1;
				else if (fp.isLeft)
					cc.myDir = 4;
				else if (fp.isRight)
					cc.myDir = 2;
			}
			break;
		case 2:
			if (Random.Range (0, 100) > 50) {
				if(fp.isRight)
					cc.myDir = 2;
				else if (fp.isUp)
					cc.myDir = 1;
				else if (fp.isDown)
					cc.myDir = 3;
			}else {
				if(fp.isRight)
					cc.myDir = 2;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isUp)
					cc.myDir = 1;
			}
			break;
		case 3:
			if (Random.Range (0, 100) > 50) {
				if(fp.isDown)
					cc.myDir = 3;
				else if (fp.isLeft)
					cc.myDir = 4;
				else if (fp.isRight)
					cc.myDir = 2;
			}else {
				if(fp.isDown)
					cc.myDir = 3;
				else if (fp.isRight)
					cc.myDir = 2;
				else if (fp.isLeft)
					cc.myDir = 4;
			}
			break;
		case 4:
			if (Random.Range (0, 100) > 50) {
				if(fp.isLeft)
					cc.myDir = 4;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isUp)
					cc.myDir = 1;
			}else {
				if(fp.isLeft)
					cc.myDir = 4;
				else if (fp.isUp)
					cc.myDir = 1;
				else if (fp.isDown)
					cc.myDir = 3;
			}
			break;
		}
	}

	/// <summary>
	/// Prefers turning: a second roll with the same 49-to-51 split picks which side to try first,
	/// and straight ahead is only the last choice.
	/// </summary>
	void NextDirType2(FPoint fp)
	{
		switch(cc.myDir)
		{
		case 1:
			if (Random.Range (0, 100) > 50) {
				if(fp.isLeft)
					cc.myDir = 4;
				else if (fp.isRight)
					cc.myDir = 2;
				else if (fp.isUp)
					cc.myDir = 1;
			}else {
				if(fp.isRight)
					cc.myDir = 2;
				else if (fp.isLeft)
					cc.myDir = 4;
				else if (fp.isUp)
					cc.myDir = 1;
			}
			break;
		case 2:
			if (Random.Range (0, 100) > 50) {
				if(fp.isDown)
					cc.myDir = 3;
				else if (fp.isUp)
					cc.myDir = 1;
				else if (fp.isRight)
					cc.myDir = 2;
			}else {
				if(fp.isUp)
					cc.myDir = 1;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isRight)
					cc.myDir = 2;
			}
			break;
		case 3:
			if (Random.Range (0, 100) > 50) {
				if(fp.isLeft)
					cc.myDir = 4;
				else if (fp.isRight)
					cc.myDir = 2;
				else if (fp.isDown)
					cc.myDir = 3;
			}else {
				if(fp.isRight)
					cc.myDir = 2;
				else if (fp.isLeft)
					cc.myDir = 4;
				else if (fp.isDown)
					cc.myDir = 3;
			}
			break;
		case 4:
			if (Random.Range (0, 100) > 50) {
				if(fp.isUp)
					cc.myDir = 1;
				else if (fp.isDown)
					cc.myDir = 3;
				else if (fp.isLeft)
					cc.myDir = 4;
			}else {
				if(fp.isDown)
					cc.myDir = 3;
				else if (fp.isUp)
					cc.myDir = 1;
				else if (fp.isLeft)
					cc.myDir = 4;
			}
			break;
		}
	}

}
