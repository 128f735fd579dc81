using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attaches to the player object and currently does nothing per frame.
/// </summary>
public class MovieComponent : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
