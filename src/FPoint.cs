using UnityEngine;

/// <summary>
/// Junction marker. The four flags list the exits a car may take; all are open by default.
/// </summary>
public class FPoint : MonoBehaviour {

	public int mapData;
	public bool isUp = true;
	public bool isRight = true;
	public bool isDown = true;
	public bool isLeft = true;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
