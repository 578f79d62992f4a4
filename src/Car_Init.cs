using UnityEngine;
using GUIAnimator;

public class Car_Init : MonoBehaviour {

	public GameObject effStart;
	public GameObject[] Cars;
	public int init_Time=3;
	private int start_Time;

	// Use this for initialization
	void Start () {
		Instantiate(effStart, transform.position+new Vector3(0,1,0), Quaternion.Euler(new Vector3(-90f,0,0)));
		start_Time = Base.Play_Time;

	}
	/// <summary>
	/// The spawn spot lives init_Time play-time units while its effect plays, then removes itself.
	/// </summary>
	void FixedUpdate(){
		if (Base.Play_Time - start_Time >= init_Time) {
			Destroy(gameObject);
		}
	}
	/// <summary>
	/// The car is spawned when the spot is destroyed in play, not when the scene goes after the
	/// round. Range(1,5) excludes 5, giving heading 1..4.
	/// </summary>
	void OnDestroy(){
		if (!Base.Game_Run)
			return;
		int index = Random.Range(0,Cars.Length);
		GameObject car = Instantiate(Cars[index], new Vector3(transform.position.x, Base.CarHeight, transform.position.z), Quaternion.identity) as GameObject;
		Car_Control ctl = car.GetComponent<Car_Control>();
		ctl.myDir = Random.Range(1,5);
	}
}
