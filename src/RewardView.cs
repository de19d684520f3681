/*
 * Seven-day daily reward view driven by GameDataPlayControl.RewardCount. On start it marks the
 * cells for days already claimed, wraps the count back to 0 after the seventh day, and picks
 * today's effect image. It then shows the effect after 0.8 seconds. DailyReward1 and DailyReward2
 * grant today's reward, single or doubled, advance RewardCount, stamp RewardDate and close the
 * view after 2 seconds. sGameMain is used only to refresh the turn count display.
 */
using UnityEngine;
using System;

public class RewardView : MonoBehaviour
{
    [SerializeField] GameObject sInitMain;
    [SerializeField] GameObject sGameMain;
    [SerializeField] GameObject[] sDailyCells;
    /// <summary>
    /// Stars granted on days 0 to 5; day 6 gives swap block items instead.
    /// </summary>
    [SerializeField] int sRewardStartAmount;

    private void OnEnable() {
    } 
    // Use this for initialization
    void Start()
    {
        int num = Singleton<GameDataPlayControl>.Instance.RewardCount;

        // For example, a RewardCount of 3 marks cells 0, 1 and 2 with the Mark animation and picks
        // effect image 3.
        if (num < 7){
            for (int i = 0; i < num; i++)
            {
                // Each cell needs a child named Clear that has an Animator.
                sDailyCells[i].transform.Find("Clear").gameObject.SetActive(true);
                sDailyCells[i].transform.Find("Clear").GetComponent<Animator>().SetTrigger("Mark");
            }
        }

        // A count of 7 or more means the last cycle is complete, so it starts over at 0 with no
        // cells marked.
        if (num >= 7)
        {
            Singleton<GameDataPlayControl>.Instance.RewardCount = 0;
            num = 0;
        }
        gameObject.transform.Find("RewardStarEffect").gameObject.GetComponent<DailyRewardPopUp>().ChangeDailyRewardEffectImage(num);
        // Invoke looks the method up by name, so any rename of DailyRewardPopUpShow must also be
        // made here.
        Invoke("DailyRewardPopUpShow",0.8f);
    }

    public void DailyRewardPopUpShow(){
        gameObject.transform.Find("RewardStarEffect").gameObject.SetActive(true);
    }

    public void DailyReward1(){
        Debug.Log("EndEffect");
        gameObject.transform.Find("RewardStarEffect").gameObject.SetActive(false);
        // RewardCount indexes sDailyCells directly. This relies on Start having wrapped a count of
        // 7 back to 0.
        int num = Singleton<GameDataPlayControl>.Instance.RewardCount;
        sDailyCells[num].transform.Find("Clear").gameObject.SetActive(true);
        sDailyCells[num].transform.Find("Clear").GetComponent<Animator>().SetTrigger("Select");

        // Each day grants sRewardStartAmount stars except day 6, which grants one swap block item.
        // Days 1 to 5 also add 25, 50, 100, 150 and 150 turns and refresh the turn count display
        // through GameMain.
        switch (num)
        {
            case 0:
                Singleton<GameDataPlayControl>.Instance.EarnStar += sRewardStartAmount;
                break;
            case 1:
                Singleton<GameDataPlayControl>.Instance.EarnStar += sRewardStartAmount;
                Singleton<GameDataPlayControl>.Instance.TurnCount += 25;
                sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(Singleton<GameDataPlayControl>.Instance.TurnCount);
                break;
            case 2:
                Singleton<GameDataPlayControl>.Instance.EarnStar += sRewardStartAmount;
                Singleton<GameDataPlayControl>.Instance.TurnCount += 50;
                sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(Singleton<GameDataPlayControl>.Instance.TurnCount);
                break;
            case 3:
                Singleton<GameDataPlayControl>.Instance.EarnStar += sRewardStartAmount;
                Singleton<GameDataPlayControl>.Instance.TurnCount += 100;
                sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(Singleton<GameDataPlayControl>.Instance.TurnCount);
                break;
            case 4:
                Singleton<GameDataPlayControl>.Instance.EarnStar += sRewardStartAmount;
                Singleton<GameDataPlayControl>.Instance.TurnCount += 150;
                sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(Singleton<GameDataPlayControl>.Instance.TurnCount);
                break;
            case 5:
                Singleton<GameDataPlayControl>.Instance.EarnStar += sRewardStartAmount;
                Singleton<GameDataPlayControl>.Instance.TurnCount += 150;
                sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(Singleton<GameDataPlayControl>.Instance.TurnCount);
                break;
            case 6:
                Singleton<GameDataPlayControl>.Instance.SwapBlockItemCount++;
                break;
        }
        // Advances to the next day and records today's date as a short date string in the current
        // culture.
        Singleton<GameDataPlayControl>.Instance.RewardCount++;
        Singleton<GameDataPlayControl>.Instance.RewardDate = DateTime.Today.ToShortDateString();
        Invoke("CloseRewardView",2.0f);
    }

    /// <summary>
    /// Double reward: the same schedule as DailyReward1, with every amount multiplied by rewardMultiplier.
    /// </summary>
    public void DailyReward2()
    {
        Debug.Log("EndEffect");
        int rewardMultiplier = 2;
        gameObject.transform.Find("RewardStarEffect").gameObject.SetActive(false);
        int num = Singleton<GameDataPlayControl>.Instance.RewardCount;
        sDailyCells[num].transform.Find("Clear").gameObject.SetActive(true);
        sDailyCells[num].transform.Find("Clear").GetComponent<Animator>().SetTrigger("Select");

        // For example, day 3 gives sRewardStartAmount * 2 stars and 200 turns, and day 6 gives two
        // swap block items.
        switch (num)
        {
            case 0:
                Singleton<GameDataPlayControl>.Instance.EarnStar += sRewardStartAmount * rewardMultiplier;
                break;
            case 1:
                Singleton<GameDataPlayControl>.Instance.EarnStar += sRewardStartAmount * rewardMultiplier;
                Singleton<GameDataPlayControl>.Instance.TurnCount += 25 * rewardMultiplier;
                sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(Singleton<GameDataPlayControl>.Instance.TurnCount);
                break;
            case 2:
                Singleton<GameDataPlayControl>.Instance.EarnStar += sRewardStartAmount * rewardMultiplier;
                Singleton<GameDataPlayControl>.Instance.TurnCount += 50 * rewardMultiplier;
                sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(Singleton<GameDataPlayControl>.Instance.TurnCount);
                break;
            case 3:
                Singleton<GameDataPlayControl>.Instance.EarnStar += sRewardStartAmount * rewardMultiplier;
                Singleton<GameDataPlayControl>.Instance.TurnCount += 100 * rewardMultiplier;
                sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(Singleton<GameDataPlayControl>.Instance.TurnCount);
                break;
            case 4:
                Singleton<GameDataPlayControl>.Instance.EarnStar += sRewardStartAmount * rewardMultiplier;
                Singleton<GameDataPlayControl>.Instance.TurnCount += 150 * rewardMultiplier;
                sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(Singleton<GameDataPlayControl>.Instance.TurnCount);
                break;
            case 5:
                Singleton<GameDataPlayControl>.Instance.EarnStar += sRewardStartAmount * rewardMultiplier;
                Singleton<GameDataPlayControl>.Instance.TurnCount += 150 * rewardMultiplier;
                sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(Singleton<GameDataPlayControl>.Instance.TurnCount);
                break;
            case 6:
                Singleton<GameDataPlayControl>.Instance.SwapBlockItemCount += 2;
                break;
        }
        // Same result as the increment in DailyReward1: the count becomes num + 1.
        Singleton<GameDataPlayControl>.Instance.RewardCount = num + 1;
        Singleton<GameDataPlayControl>.Instance.RewardDate = DateTime.Today.ToShortDateString();
        Invoke("CloseRewardView", 2.0f);
    }

    /// <summary>
    /// Start runs only once per component, so reactivating the view does not re-mark cells or reset
    /// the count.
    /// </summary>
    public void CloseRewardView(){
        gameObject.SetActive(false);
        Debug.Log("CloseRewardView()");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
