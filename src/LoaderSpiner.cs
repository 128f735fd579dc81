/*
 * Turns the object about Z in 36-degree steps every 0.1 s, so ten steps make one full turn per
 * second.
 */
using UnityEngine;

public class LoaderSpiner : MonoBehaviour
{

    private void Start()
    {
        InvokeRepeating("Rotate", 0, 0.1f);
    }
    private void Update()
    {

    }
    private void Rotate()
    {
        transform.Rotate(new Vector3(0, 0, -36));
    }
}
