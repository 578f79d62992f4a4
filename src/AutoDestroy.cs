/*
 * Removes its own game object delTime seconds after it starts.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float delTime = 3f;

    private void Start()
    {
        Destroy(gameObject, delTime);
    }

    private void Update()
    {
    }
}
