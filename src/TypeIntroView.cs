using UnityEngine;

public class TypeIntroView : MonoBehaviour {

    [SerializeField]
    private GameObject sAdObject;

	// Use this for initialization
    private void Start() {
        
    }

    /// <summary>
    /// Hides the banner whenever the intro text view becomes active.
    /// </summary>
    private void OnEnable() {
        sAdObject.GetComponent<admobScript>().ShowBannerViewOnOff(false);
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
}
