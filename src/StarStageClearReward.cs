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
        // Calls Invoke after SetActive(false); a MonoBehaviour's pending Invoke calls stop running
        // when its GameObject is deactivated.
        gameObject.SetActive(false);
        Invoke("CloseRewardView", 1.5f);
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
