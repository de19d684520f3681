using UnityEngine;

/// <summary>
/// Handles the end of the star effect shown after a stage clear.
/// </summary>
public class StarStageClearReward : MonoBehaviour
{
    [SerializeField] int sRewardStartAmount;
    // Use this for initialization
    void Start()
    {

    }

    public void EffectClear()
    {
        Debug.Log("EndEffect");
        // The close is scheduled while the object is still active, then the effect is hidden.
        Invoke("CloseRewardView", 1.5f);
        gameObject.SetActive(false);
    }

    public void CloseRewardView()
    {
        // Closes the whole reward view, which is the parent of this effect.
        transform.parent.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
