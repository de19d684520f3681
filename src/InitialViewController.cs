using UnityEngine;

/// <summary>
/// Holds no state and defines no behaviour of its own.
/// </summary>
public class InitialViewController : MonoBehaviour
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
