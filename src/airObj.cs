/*
 * While the game runs, flies the object to end over 10 seconds, then airend snaps it back to start
 * and waits flyTime units of Base.Play_Time before the next flight. fltNow starts at 0, so the
 * first flight begins at Play_Time 5.
 */
using UnityEngine;
using DG.Tweening;

public class airObj : MonoBehaviour {

	public Vector3 start;
	public Vector3 end;

	private bool nextfly = false;
	private int fltNow = 0;
	private int flyTime = 5;

	// Use this for initialization
	void Start () {
		nextfly = true;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (Base.Game_Run) {
			if (nextfly == true) {
				if ((Base.Play_Time - fltNow) >= flyTime) {
					nextfly = false;
					AudioSource AudioStart = GetComponent<AudioSource> ();
					if (Base.isAudio)
						AudioStart.Play ();

					transform.DOMove (end , 10f).OnComplete (airend);
				}
			}

		}
	}

	private void airend(){
		transform.position = start;
		fltNow = Base.Play_Time;
		nextfly = true;
	}
}
