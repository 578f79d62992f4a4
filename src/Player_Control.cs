/*
 * Drives the player's vehicle on a tile grid. Each physics step faces it along one of four
 * headings and moves it forward, and touch swipes queue the next heading, which is taken on
 * entering an "fpoint" trigger. Hitting a car, wall or boom object throws it into a tumbling
 * crash; after rotateTime units of Base.Play_Time, onFloor charges HP, snaps it to a nearby tile
 * whose FPoint mapData is 1, then OnFloor picks a heading and BoomEnd hands control back to
 * driving. Game state is shared through static fields of Base.
 */
using UnityEngine;
using DG.Tweening;

public class Player_Control : MonoBehaviour {

	public int Player_Type;
	public Rigidbody rb;
	public GameObject effStart;
	public GameObject eff;
	public bool isStop;
	public bool isBoom;
	private int rotateNow;
	public bool isUD;
	public int UD_Now;
	public AudioClip AudioClip_boom;
	public AudioClip AudioClip_getItem;
	public AudioClip AudioClip_newcar;
	private bool startBool;
	private bool moveBool;
	private Vector2 touchStart;
	private Vector2 touchEnd;
	public int HP = 3;
	public float speed = 1f;
	/// <summary>
	/// Headings 1 to 4 map to yaw 0, 90, 180 and -90 degrees; next_dir is the heading queued for
	/// the next tile.
	/// </summary>
	public int now_dir = 3;
	public int next_dir = 1;
	public float next_dir_time = 0.2f;
	private int rotateTime = 3;
	public int UD_Time = 10;
	private Vector3 landingPos = Vector3.zero;
	/// <summary>
	/// Minimum swipe length in screen pixels, along the axis that counts, before a swipe sets a
	/// heading.
	/// </summary>
	private float touch_StartToEnd = 120f;
	private Vector2 gesturesDir = Vector2.zero;

	/// <summary>
	/// Row and column offsets tried in order around the landing cell, spreading outward up to three
	/// cells away.
	/// </summary>
	private static readonly int[,] pointOffsets = new int[,] {
		{ 0, 0 },
		{ -1, 0 }, { 1, 0 }, { 0, -1 }, { 0, 1 },
		{ -1, -1 }, { -1, 1 }, { 1, -1 }, { 1, 1 },
		{ -2, 0 }, { 2, 0 }, { 0, -2 }, { 0, 2 },
		{ -2, 1 }, { -2, -1 }, { 2, 1 }, { 2, -1 },
		{ 1, -2 }, { -1, -2 }, { 1, 2 }, { -1, 2 },
		{ -2, 2 }, { -2, -2 }, { 2, 2 }, { 2, -2 },
		{ -3, 0 }, { 3, 0 }, { 0, -3 }, { 0, 3 },
		{ -3, 1 }, { -3, 2 }, { -3, -1 }, { -3, -2 },
		{ 3, 1 }, { 3, 2 }, { 3, -1 }, { 3, -2 },
		{ 1, -3 }, { 2, -3 }, { -1, -3 }, { -2, -3 },
		{ 1, 3 }, { 2, 3 }, { -1, 3 }, { -2, 3 },
		{ -3, 3 }, { -3, -3 }, { 3, 3 }, { 3, -3 },
		{ 3, -3 }, { -3, -3 }, { 3, 3 }, { -3, 3 }
	};

	void Awake () {
		Instantiate (effStart, transform.position, Quaternion.identity);
	}

	void Start () {
		changeCamera (false);
		AudioSource audioSource = GetComponent<AudioSource> ();
		audioSource.clip = AudioClip_newcar;
		if (Base.isAudio)
			audioSource.Play ();
	}

	void Update () {
		// Once the game is over the body is frozen every frame, even while Game_Run is still true.
		if (Base.Game_Over) {
			isBoom = false;
			rb.velocity = Vector3.zero;
			rb.isKinematic = true;
		}

		if (!Base.Game_Run)
			return;

		// Base.Touch_Type picks the control scheme: swipes across the heading, or left and right
		// swipes that step the heading round.
		if (!Base.Touch_Type) {
			getFingerGesture ();
		} else {
			getFingerGesture2 ();
		}
	}

	void FixedUpdate () {
		if (!Base.Game_Run)
			return;

		if (isBoom) {
			// While crashing the vehicle only tumbles; its travel comes from the force added in
			// setBoom.
			transform.Rotate (new Vector3 (90f, 90f, 90f) * Time.deltaTime * 0.1f);
			// rotateNow holds the Play_Time of the crash, so with rotateTime 3 a crash at 40 lands
			// at 43.
			if ((Base.Play_Time - rotateNow) >= rotateTime) {
				onFloor ();
			}
		} else if (!isStop) {
			Base.Player_Dir = now_dir;
			// Vehicle type 98 rises 35 units over 5 seconds and then ends the game instead of
			// driving. isStop keeps the tween, and so GameOver, from starting again every step.
			if (Player_Type == 98) {
				transform.DOLocalMoveY (35f, 5f).OnComplete (GameOver);
				isStop = true;
			} else {
				switch (now_dir) {
				case 1:
					transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, 0f));
					break;
				case 2:
					transform.rotation = Quaternion.Euler (new Vector3 (0f, 90f, 0f));
					break;
				case 3:
					transform.rotation = Quaternion.Euler (new Vector3 (0f, 180f, 0f));
					break;
				case 4:
					transform.rotation = Quaternion.Euler (new Vector3 (0f, -90f, 0f));
					break;
				}
				// Translate works in local space, so after the rotation above this moves along the
				// heading at speed units per second.
				transform.Translate (Vector3.forward * Time.deltaTime * speed);
			}
		}

		// Closes the grace window that onFloor opened, so the next crash can cost HP again.
		if (isUD && (Base.Play_Time - UD_Now) >= UD_Time) {
			isUD = false;
		}
	}

	/// <summary>
	/// Ends the round for vehicle type 98 once its climb tween finishes, setting Player_HP to zero.
	/// </summary>
	private void GameOver () {
		Base.isClear = true;
		Base.isDelHP = true;
		Base.Player_Car = false;
		Base.Player_HP = 0;
	}

	void OnTriggerEnter (Collider ctl) {
		if (!isBoom && ctl.tag == "fpoint") {
			triggerFloor (ctl);
		}
	}

	void OnCollisionEnter (Collision ctl) {
		if (isBoom)
			return;

		// Any contact while driving clears velocity, since movement comes from Translate and not
		// from the body.
		rb.velocity = Vector3.zero;
		string tag = ctl.gameObject.tag;

		if (tag == "car" || tag == "wall" || tag == "boom") {
			changeCamera (true);
			setBoom ();
		}

		if (tag == "gift") {
			// Picking up a gift resets Base.SecToNewCar_Now to Base.SecToNewCar and adds the
			// gift's score.
			Base.SecToNewCar_Now = Base.SecToNewCar;
			Gift_Control gift = ctl.gameObject.GetComponent<Gift_Control> ();
			Base.Score += gift.Score;
			gift.setDestroy ();
			Base.isGetGift = true;
			AudioSource audioSource = GetComponent<AudioSource> ();
			audioSource.clip = AudioClip_getItem;
			if (Base.isAudio)
				audioSource.Play ();
		}

		if (tag == "gift_car") {
			Gift_Control giftCar = ctl.gameObject.GetComponent<Gift_Control> ();
			giftCar.setDestroy ();
			Base.isGetNewCar = true;
			// Only the pickup and its Gift_Index are flagged in Base; this class does not change
			// the vehicle.
			Base.GetNewCar = giftCar.Gift_Index;
		}
	}

	private void changeCamera (bool me) {
		Base.camera_me = me;
	}

	/// <summary>
	/// Ends a crash: freezes physics, charges damage at most once per grace window, and tweens the
	/// vehicle to a landing tile.
	/// </summary>
	private void onFloor () {
		rb.velocity = Vector3.zero;
		rb.isKinematic = true;

		if (!isUD) {
			isUD = true;
			UD_Now = Base.Play_Time;
			// HP is this vehicle's own count; which Base counter also drops depends on
			// Base.Player_Car.
			if (HP > 0) {
				HP--;
				if (Base.Player_Car) {
					Base.Player_Car_HP--;
				} else {
					Base.Player_HP--;
				}
				Base.isDelHP = true;
			}
		}

		Vector3 pos = transform.position;
		pos.x = Mathf.Round (pos.x);
		pos.y = 0.23f;
		pos.z = Mathf.Round (pos.z);

		// Indices come from the absolute rounded position over a 1.5 unit cell: x 4.6 rounds to 5,
		// giving column 3, and z -7 gives row 4, so the first tile tried is named "4:3".
		int row = (int)(Mathf.Abs (pos.z) / 1.5f);
		if (row < 0)
			row = 0;
		int col = (int)(Mathf.Abs (pos.x) / 1.5f);
		if (col < 0)
			col = 0;

		int type = 0;
		bool found = false;
		// Tries each offset in turn; if no tile is found once type passes 52, the row and column
		// are printed and the vehicle lands on the rounded spot.
		while (true) {
			found = getNextFPoint (type, row, col);
			type++;
			if (found)
				break;
			if (type > 52) {
				print (row + ":" + col);
				break;
			}
		}

		if (found) {
			pos.x = landingPos.x;
			pos.z = landingPos.z;
		}

		isBoom = false;
		// isBoom is cleared first so FixedUpdate stops tumbling; isStop stays true until BoomEnd,
		// so the vehicle does not drive during the move and turn.
		transform.DOMove (pos, 0.25f).OnComplete (OnFloor);
		changeCamera (false);
	}

	private bool getNextFPoint (int type, int n1, int n2) {
		bool found = false;
		GameObject point = null;

		if (type >= 0 && type < pointOffsets.GetLength (0)) {
			// Tiles are found by GameObject name "row:column"; a missing name, a type outside the
			// table, or a tile whose mapData is not 1 gives false.
			point = GameObject.Find ((n1 + pointOffsets [type, 0]) + ":" + (n2 + pointOffsets [type, 1]));
		}

		if (point != null) {
			FPoint fpoint = point.GetComponent<FPoint> ();
			if (fpoint.mapData == 1) {
				landingPos = point.transform.position;
				found = true;
			}
		}
		return found;
	}

	/// <summary>
	/// Picks a heading from the landing spot against the edges Base.endX and Base.endY, for example
	/// x 2 and z -10 with endX far away gives heading 2; only when no edge rule applies is it
	/// random, 1 to 4. It then turns over 0.8 seconds and BoomEnd restores driving.
	/// </summary>
	public void OnFloor () {
		float x = transform.position.x;
		float z = transform.position.z;

		if (Base.endX - x < 5f) {
			if (z < -5f) {
				now_dir = 4;
			} else {
				now_dir = 3;
			}
		} else if (x < 5f) {
			if (z < -5f) {
				now_dir = 2;
			} else {
				now_dir = 3;
			}
		} else if (z > -5f) {
			now_dir = 3;
		} else if (z - Base.endY < 5f) {
			now_dir = 1;
		} else {
			now_dir = Random.Range (1, 5);
		}

		// next_dir is set equal to now_dir so no queued turn fires at the first tile.
		transform.rotation = Quaternion.identity;
		next_dir = now_dir;

		switch (now_dir) {
		case 1:
			transform.DORotate (new Vector3 (0f, 0f, 0f), 0.8f, RotateMode.Fast).OnComplete (BoomEnd);
			break;
		case 2:
			transform.DORotate (new Vector3 (0f, 90f, 0f), 0.8f, RotateMode.Fast).OnComplete (BoomEnd);
			break;
		case 3:
			transform.DORotate (new Vector3 (0f, 180f, 0f), 0.8f, RotateMode.Fast).OnComplete (BoomEnd);
			break;
		case 4:
			transform.DORotate (new Vector3 (0f, -90f, 0f), 0.8f, RotateMode.Fast).OnComplete (BoomEnd);
			break;
		}
	}

	private void BoomEnd () {
		// A crash during the landing turn leaves this turn's end to the next landing.
		if (isBoom)
			return;
		rb.isKinematic = false;
		isStop = false;
		rb.velocity = Vector3.zero;
	}

	/// <summary>
	/// Starts a crash only once; calls while already crashing do nothing, and isStop holds until
	/// BoomEnd after landing.
	/// </summary>
	public void setBoom () {
		if (!isBoom) {
			isBoom = true;
			rotateNow = Base.Play_Time;
			isStop = true;
			Instantiate (eff, transform.position + new Vector3 (0f, 2f, 0f), Quaternion.identity);
			rb.AddForce (Boom ());
			AudioSource audioSource = GetComponent<AudioSource> ();
			audioSource.clip = AudioClip_boom;
			if (Base.isAudio)
				audioSource.Play ();
		}
	}

	/// <summary>
	/// Builds the crash impulse: up is 2.5 to 3, one flat axis gets a sign from a five-in-ten draw
	/// and the other a sign fixed by the heading, then all are scaled by 1200, so up ranges from
	/// 3000 to 3600.
	/// </summary>
	private Vector3 Boom () {
		float up = Random.Range (2.5f, 3f);
		float side = 0f;
		float forward = 0f;
		float min = 0.8f;
		float max = 1f;

		switch (now_dir) {
		case 1:
			if (Random.Range (0, 10) < 5) {
				side = Random.Range (min, max);
			} else {
				side = Random.Range (-min, -max);
			}
			forward = Random.Range (-min, -max);
			break;
		case 2:
			if (Random.Range (0, 10) < 5) {
				forward = Random.Range (min, max);
			} else {
				forward = Random.Range (-min, -max);
			}
			side = Random.Range (-min, -max);
			break;
		case 3:
			if (Random.Range (0, 10) < 5) {
				side = Random.Range (min, max);
			} else {
				side = Random.Range (-min, -max);
			}
			forward = Random.Range (min, max);
			break;
		case 4:
			if (Random.Range (0, 10) < 5) {
				forward = Random.Range (min, max);
			} else {
				forward = Random.Range (-min, -max);
			}
			side = Random.Range (min, max);
			break;
		}

		return new Vector3 (side, up, forward) * 1200f;
	}

	private void triggerFloor (Collider trigger) {
		// Turns only when a different heading is queued; now_dir changes at once, before the
		// rotation tween ends.
		if (now_dir == next_dir)
			return;

		now_dir = next_dir;
		switch (now_dir) {
		case 1:
			transform.DORotate (new Vector3 (0f, 0f, 0f), next_dir_time, RotateMode.Fast);
			break;
		case 2:
			transform.DORotate (new Vector3 (0f, 90f, 0f), next_dir_time, RotateMode.Fast);
			break;
		case 3:
			transform.DORotate (new Vector3 (0f, 180f, 0f), next_dir_time, RotateMode.Fast);
			break;
		case 4:
			transform.DORotate (new Vector3 (0f, -90f, 0f), next_dir_time, RotateMode.Fast);
			break;
		}
	}

	public void setDestroy () {
		Destroy (gameObject);
	}

	private void getFingerGesture () {
		if (Input.touchCount > 0) {
			// startBool allows one gesture per touch; only the first touch is read.
			if (Input.GetTouch (0).phase == TouchPhase.Began && !startBool) {
				startBool = true;
				touchStart = Input.GetTouch (0).position;
			}

			if (Input.GetTouch (0).phase == TouchPhase.Ended && startBool) {
				startBool = false;
				touchEnd = Input.GetTouch (0).position;
				GesturesCtrl (touchStart, touchEnd);
				if (moveBool) {
					getNext_Dir (false);
				} else {
					getNext_Dir (true);
				}
				moveBool = false;
			} else if (startBool) {
				// During a drag, a long enough move picks a heading at once and moves touchStart,
				// so a continued drag is measured from that point.
				GesturesCtrlOnMove (touchStart, Input.mousePosition);
				getNext_Dir (false);
			}
		}
	}

	/// <summary>
	/// Turns the gesture into a queued heading but never the reverse of the current one, so a
	/// positive gesturesDir.y gives 3 unless the heading is 1.
	/// </summary>
	private void getNext_Dir (bool put) {
		if (gesturesDir.y > 0f) {
			if (now_dir != 1)
				next_dir = 3;
		} else if (gesturesDir.y < 0f) {
			if (now_dir != 3)
				next_dir = 1;
		} else if (gesturesDir.x < 0f) {
			if (now_dir != 4)
				next_dir = 2;
		} else if (gesturesDir.x > 0f && now_dir != 2) {
			next_dir = 4;
		}
	}

	/// <summary>
	/// Only the axis across the current heading is measured; heading 1 with dx -150 pixels gives
	/// gesturesDir.x 1, which getNext_Dir turns into heading 4.
	/// </summary>
	private void GesturesCtrl (Vector2 startPoint, Vector2 endPoint) {
		float dirY = 0f;
		float dirX = 0f;
		float dx = endPoint.x - startPoint.x;
		float dy = endPoint.y - startPoint.y;

		if (now_dir == 2 || now_dir == 4) {
			if (dy > touch_StartToEnd) {
				dirY = -1f;
			} else if (dy < -touch_StartToEnd) {
				dirY = 1f;
			}
		} else if (now_dir == 1 || now_dir == 3) {
			if (dx > touch_StartToEnd) {
				dirX = -1f;
			} else if (dx < -touch_StartToEnd) {
				dirX = 1f;
			}
		}

		gesturesDir.y = dirY;
		gesturesDir.x = dirX;
	}

	private void GesturesCtrlOnMove (Vector2 startPoint, Vector2 endPoint) {
		float dirY = 0f;
		float dirX = 0f;
		float dx = endPoint.x - startPoint.x;
		float dy = endPoint.y - startPoint.y;

		if (now_dir == 2 || now_dir == 4) {
			if (dy > touch_StartToEnd) {
				dirY = -1f;
				touchStart = endPoint;
				moveBool = true;
			} else if (dy < -touch_StartToEnd) {
				dirY = 1f;
				touchStart = endPoint;
				moveBool = true;
			}
		} else if (now_dir == 1 || now_dir == 3) {
			if (dx > touch_StartToEnd) {
				dirX = -1f;
				touchStart = endPoint;
				moveBool = true;
			} else if (dx < -touch_StartToEnd) {
				dirX = 1f;
				touchStart = endPoint;
				moveBool = true;
			}
		}

		gesturesDir.y = dirY;
		gesturesDir.x = dirX;
	}

	private void getFingerGesture2 () {
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Began && !startBool) {
				startBool = true;
				touchStart = Input.GetTouch (0).position;
			}

			if (Input.GetTouch (0).phase == TouchPhase.Ended && startBool) {
				startBool = false;
				touchEnd = Input.mousePosition;
				float dx = touchEnd.x - touchStart.x;
				// Only horizontal travel past touch_StartToEnd counts; shorter swipes leave
				// next_dir unchanged.
				if (dx > touch_StartToEnd) {
					// Left and right swipes step the heading round 1 to 4 and wrap at the ends;
					// the turn is taken at the next tile.
					next_dir = (now_dir < 4) ? (now_dir + 1) : 1;
				} else if (dx < -touch_StartToEnd) {
					next_dir = (now_dir <= 1) ? 4 : (now_dir - 1);
				}
			}
		}
	}
}
