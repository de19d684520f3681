using UnityEngine;

/// <summary>
/// Component with empty lifecycle methods; it holds no state of its own.
/// </summary>
public class SubscriptionPopUp : MonoBehaviour {

	// Use this for initialization
	private void Start () {
		
	}

    // Update is called once per frame
    private void Update()
    {
        
    }
}
