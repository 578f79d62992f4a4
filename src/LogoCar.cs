/*
 * Moves a menu car forward at 10 units per second until it hits an object tagged car. It then gets
 * an upward and sideways push from Boom, tumbles, and is destroyed when it touches an object
 * tagged floor.
 */
using UnityEngine;

public class LogoCar : MonoBehaviour {

	public bool isLeft;
	public bool isboom;

	// Use this for initialization
	void Start () {
	
	}
	void FixedUpdate () {
		if(isboom)
			transform.Rotate(new Vector3(90,90,90) *Time.deltaTime);
		else
			transform.position += transform.forward * Time.deltaTime * 10f;
	}

	void OnCollisionEnter (Collision ctl) 
	{
		if (ctl.gameObject.tag == "car") {
			Rigidbody rb = GetComponent<Rigidbody>();
			rb.AddForce(Boom());

			isboom = true;
		}

		if (isboom && ctl.gameObject.tag == "floor") {
			Destroy(gameObject);
		}

	}

	Vector3 Boom()
	{
		float y = Random.Range(2.5f,3.5f);
		float x = 0;

		if (!isLeft) {
			x = 2f;
		} else {
			x = -2f;
		}

		return new Vector3 (x, y, 0) * 1200;
	}
}
