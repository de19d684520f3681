using UnityEngine;

/// <summary>
/// Animation-driven end of the all-stages-clear effect.
/// </summary>
public class AllStageClearEffect : MonoBehaviour {

    [SerializeField]
    private GameObject sCrownImage;

	// Use this for initialization
    private void Start() {
        
    }

    /// <summary>
    /// Hides the effect and leaves the crown image shown.
    /// </summary>
    public void AllStageClearEffectOff() {
        gameObject.SetActive(false);
        sCrownImage.SetActive(true);
    }

    public void CrownEffectOn() {
        sCrownImage.SetActive(true);
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
}
