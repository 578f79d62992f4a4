/*
 * Moves the object along a ballistic arc: Start builds a fixed launch velocity in the XY plane
 * from Angle and Power, and each physics step adds a downward speed that grows linearly with
 * elapsed time and tilts the z rotation to the current direction. Shoot is a separate coroutine
 * that steers toward target until within 0.5 units, and loadScene loads "Test2" asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Test : MonoBehaviour {

	public GameObject hand;

	public GameObject player;

	public float speed = 10;

	private AsyncOperation async;

	private bool move = true;

	public float Power = 10f;
	public float Angle = 45f;
	public float Gravity = -10f;

	Vector3 GravitySpeed = Vector3.zero;

	// Use this for initialization
	void Start () {
		MoveSpeed = Quaternion.Euler(new Vector3(0, 0, Angle)) * Vector3.right * Power;
		currentAngle = Vector3.zero;
	}


	public GameObject target;

	private float distanceToTarget;

	// Update is called once per frame
	void Update () {
	}

	public bool IsOne = false;
	private Vector3 MoveSpeed;
	private float dTime;

	private Vector3 currentAngle;
	void FixedUpdate()
	{
		GravitySpeed.y = Gravity * (dTime += Time.fixedDeltaTime);
		transform.position += (MoveSpeed + GravitySpeed) * Time.fixedDeltaTime;

		// With Angle 45 and Power 10 the launch velocity is about (7.07, 7.07); after 0.5 s
		// gravity adds -5, so the tilt is atan(2.07/7.07), about 16 degrees.
		currentAngle.z = Mathf.Atan((MoveSpeed.y + GravitySpeed.y) / MoveSpeed.x) * Mathf.Rad2Deg;

		transform.eulerAngles = currentAngle;
	}

	IEnumerator Shoot () {
		distanceToTarget = Vector3.Distance(transform.position, target.transform.position);
		while (move) {
			var targetPos = target.transform.position;

			transform.LookAt(targetPos);

			// Pitch eases from 45 degrees at the start toward 0 near the target and is clamped to
			// 42.
			float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45;

			transform.rotation *= Quaternion.Euler(Mathf.Clamp(-angle,-42,42), 0, 0);
				
			float currentDist = Vector3.Distance(transform.position, target.transform.position);

			print ("currentDist" + currentDist);
			if (currentDist < 0.5f)
			{
				move = false;
			}
			
			Vector3 moveDir = Vector3.forward;
			moveDir.y += 2;
			transform.Translate (moveDir  * Mathf.Min (speed * Time.deltaTime, currentDist));

			yield return null;
		}
	}

	private void getFingerGesture(){
		if (Input.GetMouseButtonDown (0)) {
			nextScene ();
		}
	}

	private void nextScene(){
			StartCoroutine (loadScene("Test2"));
	}

	IEnumerator loadScene(string scene){
		async = SceneManager.LoadSceneAsync (scene);
		yield return async;

	}
}
