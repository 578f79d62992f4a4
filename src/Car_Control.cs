/*
 * Runs one car through a crash-and-land cycle and, by Car_Type, a firing routine, all timed
 * against the integer clock Base.Play_Time. A hit on a car, wall or player calls setBoom, which
 * throws the car with a random impulse from Boom and starts a spin; after rotateTime, onFloor
 * snaps it onto the nearest free grid tile found by getNextFPoint and tweens it there. OnFloor
 * then turns it back to its heading, and BoomEnd hands control back to physics. Type 1 cars aim
 * Hand at the player and fire through setFire and OnFire, while type 2 cars drop a package every
 * fireTimeDelay. The flags isBoom, isFire and isStop and the times rotateNow and fireTime are
 * shared by all of these steps.
 */
using UnityEngine;
using DG.Tweening;
using GUIAnimator;

public class Car_Control : MonoBehaviour {

	public int	Car_Type;
	public int	index;
	public float findPlayer = 8f;
	public float speed = 1f;
	public int myDir;
	public Rigidbody rb;
	public GameObject eff;
	public AudioClip AudioClip_boom;
	public AudioClip AudioClip_newcar;
	public bool isStop;
	public bool isBoom;
	/// <summary>
	/// How long, in Base.Play_Time units, a crashed car spins before it lands; it is measured from
	/// rotateNow.
	/// </summary>
	private int rotateTime = 3;
	private int rotateNow;
	/// <summary>
	/// Written by getNextFPoint only when it finds a tile, and read by onFloor straight after the
	/// search.
	/// </summary>
	private Vector3 landingPos = Vector3.zero;
	public GameObject Hand;
	public GameObject fBoom;
	public bool isFire;
	/// <summary>
	/// Base.Play_Time of the last shot; both firing routines measure fireTimeDelay from it.
	/// </summary>
	public int	fireTime;
	public int fireTimeDelay=3;

	void Awake()
	{
	
	}
	// Use this for initialization
	void Start () {
		rb = gameObject.GetComponent<Rigidbody> ();
		AudioSource audio = GetComponent<AudioSource> ();
		audio.clip = AudioClip_newcar;
		if (Base.isAudio)
			audio.Play ();

	}
	void Update(){
		// Clearing isBoom stops the spin and the pending landing, and making the body kinematic
		// freezes the car where it is.
		if (Base.Game_Over == true) {
			isBoom = false;
			rb.velocity = Vector3.zero;
			rb.isKinematic = true;
		}
	}

	void FixedUpdate () {

		if (isBoom == true) {
			transform.Rotate(new Vector3(180,180,180)*Time.deltaTime);
			// Example: a crash at Play_Time 10 with rotateTime 3 lands at the first step where
			// Play_Time is 13 or more; onFloor clears isBoom, so it runs once.
			if (Base.Play_Time - rotateNow >= rotateTime){
				onFloor();
			}
		} 

		// A type 1 car drives again fireTimeDelay after OnFire resets fireTime, that is, after the
		// shot leaves and not after aiming starts.
		if (Car_Type == 1 && isFire && Base.Play_Time-fireTime >= fireTimeDelay) {
			isFire = false;
			isStop = false;
		}
		// setFirePackage resets fireTime only when it fires, so while the car is crashed or
		// firing, this call repeats every step until it is allowed.
		if (Car_Type == 2 && Base.Play_Time-fireTime >= fireTimeDelay) {
			setFirePackage();
		}
	}

	void OnCollisionEnter(Collision ctl) {
		// While spinning, collisions are ignored, so a crashed car cannot crash again.
		if (isBoom == true) {
			if (ctl.gameObject.tag == "floor") {
			}
		} else if (ctl.gameObject.tag == "car" || ctl.gameObject.tag == "wall" || ctl.gameObject.tag =="Player") {

			if (isBoom == true)
				return;
			setBoom ();
		}
	}
	void onFloor()
	{
		isBoom = false;
		rb.velocity = Vector3.zero;
		rb.isKinematic = true;

		Vector3 newPos = transform.position;
		// x and z are rounded to whole units and y is pinned to the resting height before the tile
		// search.
		newPos.x = Mathf.Round(newPos.x);

		newPos.y = 0.23f;
		newPos.z = Mathf.Round(newPos.z);
		// Example: z = -4.6 rounds to -5, and 5 / 1.5 = 3.33 truncates to tile row 3; the sign is
		// dropped, so the tile name uses the distance from 0.
		int indexZ = (int)(Mathf.Abs(newPos.z)/1.5f);
		if (indexZ < 0)
			indexZ = 0;
		int indexX = (int)(Mathf.Abs(newPos.x)/1.5f);
		if (indexX < 0)
			indexX = 0;
		// Tries offsets 0 to 52 in order and stops at the first free tile; after 53 misses it logs
		// the indices and the car lands on the rounded spot.
		int idx = 0;
		bool getPoint = false;
		while (true) {
			getPoint = getNextFPoint(idx,indexZ,indexX);
			idx++;
			if (getPoint == true)
				break;
			if (idx > 52) {
				print (indexZ+":"+indexX);
				break;
			}
		}
		if (getPoint == true) {
			newPos.x = landingPos.x;
			newPos.z = landingPos.z;
		}
		// The 0.25 s move ends in OnFloor, which restores the heading.
		transform.DOMove (newPos, 0.25f).OnComplete(OnFloor);
	}
	/// <summary>
	/// Looks up the tile object named "z:x" at the given offset and accepts it only when its FPoint
	/// mapData is 1, storing its position in landingPos. A tile without an FPoint component
	/// would throw here.
	/// </summary>
	bool getNextFPoint(int type,int n1,int n2)
	{
		bool getPoint = false;
		GameObject fpoint = null;
		// n1 is the row from z and n2 the column from x. Case 0 is the tile itself, cases 1 to 8
		// are the ring of eight around it, cases 9 to 24 are the ring two away, and cases from 25
		// on are the ring three away, so nearer tiles win.
		switch (type) {
		case 0:
			fpoint = GameObject.Find (n1 + ":" + n2);
			break;
		case 1:
			fpoint = GameObject.Find ((n1 - 1) + ":" + n2);
			break;
		case 2:
			fpoint = GameObject.Find ((n1 + 1) + ":" + n2);
			break;
		case 3:
			fpoint = GameObject.Find ((n1) + ":" + (n2 - 1));
			break;
		case 4:
			fpoint = GameObject.Find ((n1) + ":" + (n2 + 1));
			break;
		case 5:
			fpoint = GameObject.Find ((n1 -1) + ":" + (n2 - 1));
			break;
		case 6:
			fpoint = GameObject.Find ((n1 -1) + ":" + (n2 + 1));
			break;
		case 7:
			fpoint = GameObject.Find ((n1 + 1) + ":" + (n2 - 1));
			break;
		case 8:
			fpoint = GameObject.Find ((n1 + 1) + ":" + (n2 + 1));
			break;
		case 9:
			fpoint = GameObject.Find ((n1-2) + ":" + (n2));
			break;
		case 10:
			fpoint = GameObject.Find ((n1+2) + ":" + (n2));
			break;
		case 11:
			fpoint = GameObject.Find ((n1) + ":" + (n2 - 2));
			break;
		case 12:
			fpoint = GameObject.Find ((n1) + ":" + (n2 + 2));
			break;
		case 13:
			fpoint = GameObject.Find ((n1-2) + ":" + (n2 + 1));
			break;
		case 14:
			fpoint = GameObject.Find ((n1-2) + ":" + (n2 - 1));
			break;
		case 15:
			fpoint = GameObject.Find ((n1+2) + ":" + (n2 + 1));
			break;
		case 16:
			fpoint = GameObject.Find ((n1+2) + ":" + (n2 - 1));
			break;
		case 17:
			fpoint = GameObject.Find ((n1+1) + ":" + (n2 - 2));
			break;
		case 18:
			fpoint = GameObject.Find ((n1-1) + ":" + (n2 - 2));
			break;
		case 19:
			fpoint = GameObject.Find ((n1+1) + ":" + (n2 + 2));
			break;
		case 20:
			fpoint = GameObject.Find ((n1-1) + ":" + (n2 + 2));
			break;
		case 21:
			fpoint = GameObject.Find ((n1-2) + ":" + (n2 + 2));
			break;
		case 22:
			fpoint = GameObject.Find ((n1-2) + ":" + (n2 - 2));
			break;
		case 23:
			fpoint = GameObject.Find ((n1+2) + ":" + (n2 + 2));
			break;
		case 24:
			fpoint = GameObject.Find ((n1+2) + ":" + (n2 - 2));
			break;
		case 25:
			fpoint = GameObject.Find ((n1-3) + ":" + (n2));
			break;
		case 26:
			fpoint = GameObject.Find ((n1+3) + ":" + (n2));
			break;
		case 27:
			fpoint = GameObject.Find ((n1) + ":" + (n2 - 3));
			break;
		case 28:
			fpoint = GameObject.Find ((n1) + ":" + (n2 + 3));
			break;
		case 29:
			fpoint = GameObject.Find ((n1-3) + ":" + (n2 + 1));
			break;
		case 30:
			fpoint = GameObject.Find ((n1-3) + ":" + (n2 + 2));
			break;
		case 31:
			fpoint = GameObject.Find ((n1-3) + ":" + (n2 - 1));
			break;
		case 32:
			fpoint = GameObject.Find ((n1-3) + ":" + (n2 - 2));
			break;
		case 33:
			fpoint = GameObject.Find ((n1+3) + ":" + (n2 + 1));
			break;
		case 34:
			fpoint = GameObject.Find ((n1+3) + ":" + (n2 + 2));
			break;
		case 35:
			fpoint = GameObject.Find ((n1+3) + ":" + (n2 - 1));
			break;
		case 36:
			fpoint = GameObject.Find ((n1+3) + ":" + (n2 - 2));
			break;
		case 37:
			fpoint = GameObject.Find ((n1+1) + ":" + (n2 - 3));
			break;
		case 38:
			fpoint = GameObject.Find ((n1+2) + ":" + (n2 - 3));
			break;
		case 39:
			fpoint = GameObject.Find ((n1-1) + ":" + (n2 - 3));
			break;
		case 40:
			fpoint = GameObject.Find ((n1-2) + ":" + (n2 - 3));
			break;
		case 41:
			fpoint = GameObject.Find ((n1+1) + ":" + (n2 + 3));
			break;
		case 42:
			fpoint = GameObject.Find ((n1+2) + ":" + (n2 + 3));
			break;
		case 43:
			fpoint = GameObject.Find ((n1-1) + ":" + (n2 + 3));
			break;
		case 44:
			fpoint = GameObject.Find ((n1-2) + ":" + (n2 + 3));
			break;
		case 45:
			fpoint = GameObject.Find ((n1-3) + ":" + (n2 + 3));
			break;
		case 46:
			fpoint = GameObject.Find ((n1-3) + ":" + (n2 - 3));
			break;
		case 47:
			fpoint = GameObject.Find ((n1+3) + ":" + (n2 + 3));
			break;
		case 48:
			fpoint = GameObject.Find ((n1+3) + ":" + (n2 - 3));
			break;
		case 49:
			fpoint = GameObject.Find ((n1+3) + ":" + (n2 - 3));
			break;
		case 50:
			fpoint = GameObject.Find ((n1-3) + ":" + (n2 - 3));
			break;
		case 51:
			fpoint = GameObject.Find ((n1+3) + ":" + (n2 + 3));
			break;
		case 52:
			fpoint = GameObject.Find ((n1-3) + ":" + (n2 + 3));
			break;
		}
		if (fpoint != null) {
			FPoint fp = fpoint.GetComponent<FPoint> ();
			if (fp.mapData == 1) {
				landingPos = fpoint.transform.position;
				getPoint = true;
			}

		}

		return getPoint;
	}
	public void setBoom()
	{
		// Only the first hit counts until the landing clears isBoom.
		if (isBoom == false) {

			if (Car_Type == 2) {
				// This runs before isBoom is set, so a type 2 car still drops a package when it
				// crashes, unless it is firing.
				setFirePackage ();
			}
			isBoom = true;
			// Starts the spin timer that FixedUpdate checks against rotateTime.
			rotateNow = Base.Play_Time;
			isStop = true;
			// The crash takes over a shot's stop, so only the landing lets the car drive again.
			isFire = false;

			Instantiate (eff, transform.position + new Vector3 (0, 2, 0), Quaternion.identity);
			rb.AddForce (Boom ());

			AudioSource audio = GetComponent<AudioSource> ();
			audio.clip = AudioClip_boom;
			if (Base.isAudio)
				audio.Play ();
		}
	}
	public void setFire()
	{
		// No new shot is started while one is being aimed or while the car is crashed.
		if (isFire == true ||isBoom == true )
			return;

		isFire = true;
		fireTime = Base.Play_Time;
		isStop = true;

		Vector3 toHand = Hand.transform.position - Base.Player.transform.position;
		// Atan2(x, z) gives the heading about y of the vector from the player to Hand; for
		// example, Hand one unit along +x from the player gives 90 degrees.
		float bearing = (Mathf.Atan2( toHand.x,toHand.z))*Mathf.Rad2Deg;
		float angle = bearing - Hand.transform.rotation.eulerAngles.z;
		Quaternion rotateTo = Quaternion.AngleAxis (angle,new Vector3 (0, 1, 0));

		// The shot leaves only after the 0.3 s turn, in OnFire.
		Hand.transform.DORotateQuaternion (rotateTo, 0.3f).OnComplete (OnFire);

	}
	void OnFire()
	{
		fireTime = Base.Play_Time;
		Vector3 firePos = transform.position;
		firePos.y = firePos.y + 0.15f;
		GameObject shot = Instantiate (fBoom, firePos, Quaternion.identity) as GameObject;
		Rigidbody shotBody = shot.GetComponent<Rigidbody> ();
		// The vector points from the player to the shot with y fixed at -4; negated it throws the
		// shot toward the player with a fixed upward part.
		Vector3 boomAxis = new Vector3 (shot.transform.position.x - Base.Player.transform.position.x,  -4, shot.transform.position.z - Base.Player.transform.position.z);
		// Example: a shot 3 units along +x from the player gets a force of (-600, 800, 0), toward
		// the player and upward.
		shotBody.AddForce (-boomAxis *200);
		shotBody.useGravity = true;

	}
	public void setFirePackage()
	{
		if (isFire == true ||isBoom == true )
			return;
		fireTime = Base.Play_Time;
		Vector3 firePos = transform.position;
		firePos.y = firePos.y + 0.3f;
		GameObject shot = Instantiate (fBoom, firePos, Quaternion.identity) as GameObject;
		Rigidbody shotBody = shot.GetComponent<Rigidbody> ();
		// Backward from the car and lifted; with forward (0, 0, 1) the force is (0, 540, -300).
		Vector3 boomAxis = (-transform.forward + new Vector3(0,1.8f,0));
		shotBody.AddForce (boomAxis *300);
		shotBody.useGravity = true;
	}


	public void OnFloor()
	{
		// myDir 1 to 4 maps to yaw 0, 90, 180 and -90. Any other value starts no tween, so BoomEnd
		// never runs and the car stays kinematic.
		transform.rotation = Quaternion.identity;
		switch (myDir) {
		case 1:
			transform.DORotate (new Vector3 (0f, 0f, 0f), 0.8f).OnComplete(BoomEnd);
			break;
		case 2:
			transform.DORotate (new Vector3 (0f, 90f, 0f), 0.8f).OnComplete(BoomEnd);
			break;
		case 3:
			transform.DORotate (new Vector3 (0f, 180f, 0f), 0.8f).OnComplete(BoomEnd);
			break;
		case 4:
			transform.DORotate (new Vector3 (0f, -90f, 0f), 0.8f).OnComplete(BoomEnd);
			break;
		}
	}
	void BoomEnd()
	{
		// A crash during the landing turn leaves this turn's end to the next landing.
		if (isBoom)
			return;
		// Physics returns and the car may move again only after the landing turn has finished.
		rb.isKinematic = false;
		isStop = false;
		rb.velocity = Vector3.zero;
	}


	Vector3 Boom()
	{
		// The lift is 2.5 to 3, the part along the heading always points back against it, and the
		// sideways part gets either sign on a coin flip (5 of the 10 values of Range(0,10)).
		float Bup = Random.Range (2.5f, 3f);
		float Bx = 0f;
		float Bz = 0f;
		float min = 0.8f;
		float max = 1f;
		switch (myDir) {
		case 1:
			if (Random.Range(0,10) < 5) {
				Bx = Random.Range(min,max);
			} else {
				Bx = Random.Range(-min,-max);
			}
			Bz = Random.Range(-min,-max);
			break;
		case 2:
			if (Random.Range(0,10) < 5) {
				Bz = Random.Range(min,max);
			} else {
				Bz = Random.Range(-min,-max);
			}
			Bx = Random.Range(-min,-max);
			break;
		case 3:
			if (Random.Range(0,10) < 5) {
				Bx = Random.Range(min,max);
			} else {
				Bx = Random.Range(-min,-max);
			}
			Bz = Random.Range(min,max);
			break;
		case 4:
			if (Random.Range(0,10) < 5) {
				Bz = Random.Range(min,max);
			} else {
				Bz = Random.Range(-min,-max);
			}
			Bx = Random.Range(min,max);
			break;
		}
		// Example: (0.9, 2.7, -0.85) becomes a force of (1080, 3240, -1020) for a car with myDir
		// 1.
		return new Vector3 (Bx, Bup, Bz)*1200;
	}

}
