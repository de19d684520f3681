/*
 * Runs a cooldown timer for the success window's rewarded video button. StartTime picks the
 * cooldown for the current level, stamps the start time and enables the component, so FixedUpdate
 * checks the elapsed minutes. Once the cooldown passes, the timer stops and the button appears.
 * Clicking the button shows the ad, hides the button and restarts the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class VideoReward : MonoBehaviour 
{
    [SerializeField]
    private SuccessWindow       sSuccessWindow;

    [SerializeField]
    private UnityAdMgr          sUnityAdMgr; //성공창에서 비디오 광고 출력을 요청
    
    [SerializeField]
    private GameObject          sAdRewardButton; //비디오광고출력을 요청하는 버튼

    [SerializeField]
    private int                 sLimitMinutes; //쿨타임 지났는지 판단 기준
   
    [SerializeField]
    private int[]               sLevePerCoolTimes; //레벨별로 쿨타임을 무한배열로 저장

    private System.DateTime _StartDate;
    private int _CoolTimeIndex;
    private int _CurrentLevel;

    private bool _isAdOK = true;


	// Use this for initialization
	void Awake () {

	}

    void Start()
    {
        StartTime();
    }

    public void ShowRewardButton()
    {
        // The button shows only once the cooldown has run out, which is when _isAdOK is false.
        if(_isAdOK)
        {
            sAdRewardButton.SetActive(false);
        }
        else
        {
            sAdRewardButton.SetActive(true);
        }
    }

    public void SuccessWindowRewardButtonClick()
    {
        sUnityAdMgr.ShowRewardAdSuccessWindow();
        
        sAdRewardButton.SetActive(false);
        DisableAdButton(); //비디오 버튼 비활성화
    }

    public void StartTime()
    {
        int currentlevel = sSuccessWindow.GetCurrentLevel();
        // This step only ever raises CurrentPlayLevel, never lowers it.
        if (currentlevel > Singleton<GameDataPlayControl>.Instance.CurrentPlayLevel)
        {
             Singleton<GameDataPlayControl>.Instance.CurrentPlayLevel = currentlevel;
        }
        
        // Example: with 5 entries, level 7 gives index 4; a negative level also takes the last
        // entry.
        if (0 <= currentlevel && currentlevel < sLevePerCoolTimes.Length)
        {
            _CoolTimeIndex = currentlevel;
        }
        else
        {
            _CoolTimeIndex = sLevePerCoolTimes.Length - 1;
        }
        _StartDate = System.DateTime.Now;
        _isAdOK = true;
        this.enabled    = true;
    }

    public void StopTime()
    {
        _isAdOK = false;
        // Disabling the component stops FixedUpdate until StartTime runs again.
        this.enabled    = false;
    }

    public void EnableAdButton()
    {
        StopTime();
        sAdRewardButton.SetActive(true);
    }

    public void DisableAdButton()
    {
        StartTime();
    }

    public int GetDiffTime()
    {
        System.TimeSpan diffTime = System.DateTime.Now - _StartDate; //date 엔 현재시간 - 비디오 광고 출력된 시간
        // Whole minutes, truncated: 4 minutes 59 seconds counts as 4.
        return (int)diffTime.TotalMinutes;
    }

	void FixedUpdate () { //게임이 플레이 중 일때만 체크한다
        if (_isAdOK && GetDiffTime() >= sLevePerCoolTimes[_CoolTimeIndex])
        {
            //쿨타임 초과       
            EnableAdButton();
        }
    }
}
