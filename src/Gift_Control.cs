using UnityEngine;

/// <summary>
/// A coin ("gift") or a vehicle pickup ("gift_car") on the grid. Score is what a coin adds to the
/// coin count; Gift_Index is the Player entry that a vehicle pickup swaps in.
/// </summary>
public class Gift_Control : MonoBehaviour {

	public int Score = 1;
	public int Gift_Index;

	public void setDestroy () {
		Destroy (gameObject);
	}
}
