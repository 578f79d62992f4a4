using UnityEngine;

public class RandomPlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Animator anim = GetComponent<Animator>();

		AnimatorStateInfo currState = anim.GetCurrentAnimatorStateInfo (0);
		int stateHash = currState.nameHash;

		// Starts the current animation at a random point so that copies of the object do not move
		// in step.
		anim.Play (stateHash, 0, Random.Range (0f, 1.0f)); // 0f=Start 0.5f=Mid 1.0f=End
	}

}
