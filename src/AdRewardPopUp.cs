/*
 * Shows an animated popup for ad rewards. Each show method activates the object and fires an
 * Animator trigger. ClosePopUp returns the Animator to its idle state before hiding the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdRewardPopUp : MonoBehaviour
{
    [SerializeField]
    private Text sMoveRewardText;
    // Use this for initialization
    void Start()
    {
    }

    public void ClosePopUp(){
        //back to normal state
        gameObject.GetComponent<Animator>().SetTrigger("RewardIdle");
        gameObject.SetActive(false);
    }

    public void RewardAdMovePopUp(int rewardmovecount){
        // For example, a count of 5 shows "X 5".
        sMoveRewardText.text = string.Format("X {0}",rewardmovecount);
        gameObject.SetActive(true);
        gameObject.GetComponent<Animator>().SetTrigger("MoveReward");
    }

    public void RewardAdStarPopUp(){
        gameObject.SetActive(true);
        gameObject.GetComponent<Animator>().SetTrigger("StarReward");
    }

    public void PlayRewardEffectSound(){
        SoundManager.Instance.Play_Reward_Effect_Sound();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
