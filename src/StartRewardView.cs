using UnityEngine;

public class StartRewardView : MonoBehaviour
{
    [SerializeField] GameObject sDailyRewardPopUp;

    // Use this for initialization
    void Start()
    {
        // The delay lets the start screen appear before the reward pop-up.
        Invoke("StartRewardPopUp",1.8f);
    }

    public void StartRewardPopUp(){
        sDailyRewardPopUp.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
