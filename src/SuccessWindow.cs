/*
 * Drives the stage-clear popup. Enabling it stops play, fills the move, size, level name and
 * target texts, and lights one score star from StarScoreRule. On a level's last stage it either
 * unlocks the next level once with a move reward or marks every level cleared. Its buttons
 * continue to the next stage or level through BuildStage, replay the stage, or leave for the home
 * or stage-select views, each first stopping the MegaCool recording and preview. Next and replay
 * start a new recording and may show an interstitial ad unless the player is subscribed or stage
 * ads are off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuccessWindow : MonoBehaviour 
{
    #region field


    [SerializeField]
    private GameObject      sInitialView;
    [SerializeField]
    private PlayMain          sPlayMain;
    [SerializeField]
    private LevelViewController sLevelView;
    [SerializeField]
    private StageViewController sStageView;

    [SerializeField]
    private Text            sTurnCountText;
    [SerializeField]
    private Text            sColumnRowText;
    [SerializeField]
    private GameObject sLevelClearEffect;
    [SerializeField]
    private GameObject sLevel_ClearAni; //레벨클리어 UI
    private GameObject[,] ClearMiniBoard;  //미니보드

    [SerializeField]
    private Text            sStageNumText;
    [SerializeField]
    public Text             sLevelNameText;
    [SerializeField]
    public GameObject       sInitMain;
    /// <summary>
    /// Needs at least three entries: OnEnable lights index score minus one and OnDisable clears
    /// indexes 0 to 2.
    /// </summary>
    [SerializeField]
    private GameObject[]    sScoreStars;
    [SerializeField]
    private Text            sTargetMoveCountText;
    [SerializeField]
    private GameObject      sSuccessEffect;
    [SerializeField]
    private GameObject      sLevelClearEndingView;
    [SerializeField] //스테이지를 클리어했을때 최초에 한 번만 보상해준다.
    private int[] sRewardLevelClearMoveCount;
    [SerializeField]
    private GameObject sGameMain;

    [SerializeField]
    private GameObject sRewardStarAni; //달성한 미션만큼 보상된 별을 보여준다.

    [SerializeField]
    private Animator sFrameAnimator;

    [SerializeField]
    private GameObject sAdObject;

    [SerializeField]
    private MegaCoolMgr sMegaCoolMgr;

    private int rewardStarCount;

    [SerializeField]
    private Text sReward_Count; //이전에 받은 별 보상보다 큰 별 수를 보상받는다.

    [SerializeField]
    private GameObject sVideoRewardObject;

    /// <summary>
    /// Set by the caller before enabling; OnEnable shows it through RewardStar and SuccessPopUP
    /// only when it is above zero.
    /// </summary>
    public int RewardStarCount
    {
        get {return rewardStarCount ; } set { rewardStarCount = value; }
    }
    #endregion
    // Use this for initialization
    void Start () {
		
	}

    public void SetStageNum(int stageNum)
    {
        // Rich text: the localized label at size 28, followed by the plain stage number.
        sStageNumText.text = "<size=28>" + Singleton<MultiLang>.Instance.GetText(11) + "</size> " + stageNum; //Stage123
    }

    public int GetCurrentLevel()
    {
         return sPlayMain.CurrentLevel;
    }

    public int GetCurrentStage()
    {
        return sPlayMain.CurrentStage;
    }

    public string GetCurrentLevelName()
    {
        return sLevelNameText.text;
    }

    private void OnEnable()
    {
        SoundManager.Instance.Play_StageClear_Effect_Sound();

        // Play is switched off and masking blocks are removed before the result is shown.
        sPlayMain.GetComponent<GameMain>().PlayMainActiveOff();
        sPlayMain.DestroyMaskingBlock();

        // The stars shown are EarnStar minus RewardStarCount; after a replay RewardStarCount is 0,
        // so this equals EarnStar.
        int obtainedstar = Singleton<GameDataPlayControl>.Instance.EarnStar - RewardStarCount;
        sReward_Count.text = obtainedstar.ToString();

        sTurnCountText.text       =  Singleton<MultiLang>.Instance.GetText(12) + " " + sPlayMain.getMadeCount().ToString();

        
        sColumnRowText.text       = string.Format("{0}X{1}", sPlayMain.CurrentColumnRow.x, sPlayMain.CurrentColumnRow.y);
        
        sLevelNameText.text       = sLevelView.GetLevelName(sPlayMain.CurrentLevel);

        int moveValue = sPlayMain.getMadeCount();
        int targetMoveValue = sPlayMain.GetCurrentStageTargetMove();

        // Only the star matching the score is activated; a result outside 1 to 3 leaves all three
        // off.
        switch(StarScoreRule.Calculate(targetMoveValue, moveValue)) {
            case 3:
                sScoreStars[2].SetActive(true);
                break;
            case 2:
                sScoreStars[1].SetActive(true);
                break;
            case 1:
                sScoreStars[0].SetActive(true);
                break;
        }
                
        sTargetMoveCountText.text = Singleton<MultiLang>.Instance.GetText(13) + " " + targetMoveValue.ToString();

        if (RewardStarCount > 0)
        {
             sRewardStarAni.GetComponent<RewardStar>().SetStarCount(RewardStarCount);
            //별 팝업창이 뜰 때 보상을 터치하면 연출할 애니메이션 성공팝업창이 일어나면서 건물의 불이 켜지는 식으로 보여진다.
            transform.Find("Frame").GetComponent<SuccessPopUP>().RewardStarCount = RewardStarCount; 
        }

        // Stages remain while CurrentStage + 1 < levelDatas.Count; with 10 stages, finishing stage
        // index 9 falls into the else branch.
        if (sPlayMain.CurrentStage + 1 < sPlayMain.levelDatas.Count)      //아직 스테이지가 남음.
        {
        }
        else
        {
            if (sPlayMain.CurrentLevel + 1 < sPlayMain.TotalLevelCount)   //다음 레벨 존재
            {
                Transform tempClearText = sLevel_ClearAni.transform.Find("ClearTextObject1").gameObject.transform.Find("ColRowText");
                string stageSize = string.Format("{0}X{1}", sPlayMain.CurrentColumnRow.x, sPlayMain.CurrentColumnRow.y);
                tempClearText.GetComponent<Text>().text = sLevelView.GetLevelName(sPlayMain.CurrentLevel);

                Debug.Log("SplayMain.FirstPlayStage = " + sPlayMain.FirstPlayStage);
                // GetCompleteStage at -1 or below marks the next level as not yet opened. Setting
                // it to 0 below makes this block run once per level, so the move reward is not
                // paid twice.
                if (sPlayMain.FirstPlayStage && Singleton<GameDataPlayControl>.Instance.GetCompleteStage(sPlayMain.CurrentLevel + 1) <= -1)
                {
                    //레벨 클리어 뷰 초기화
                    Singleton<GameDataPlayControl>.Instance.SetCompleteStage(sPlayMain.CurrentLevel + 1, 0); //마지막 스테이지 0을 사용하지 않으므로 0
                    
                    Text rewardMoveText = sLevel_ClearAni.transform.Find("ClearTextObject1").gameObject.transform.Find("RewardMoveCountText").gameObject.GetComponent<Text>();
                    
                    rewardMoveText.text = "X " + sRewardLevelClearMoveCount[sPlayMain.CurrentLevel].ToString();

                    sLevelClearEffect.SetActive(true);

                    sLevel_ClearAni.GetComponent<Animator>().SetTrigger("NewLevel");
                    Debug.Log(string.Format("--------   ClearLevel CurrentLevel = {0} NextLevel OpenStage = {1}", sPlayMain.CurrentLevel, Singleton<GameDataPlayControl>.Instance.GetCompleteStage(sPlayMain.CurrentLevel + 1)));

                    // The reward added to TurnCount is the same value shown in the level-clear
                    // text above.
                    Singleton<GameDataPlayControl>.Instance.TurnCount += sRewardLevelClearMoveCount[sPlayMain.CurrentLevel] ;
                   
                    sLevelView.SetLevelCellPosition(sPlayMain.CurrentLevel+1);
                    Debug.Log("SuccessWindow OnEnable SetLevelCellPosition");
                }
            }
            else
            {   
                Debug.Log(string.Format("AllClear Success Effect CurrentLevel = {0}, TotalLevelCount = {1}",
                                        sPlayMain.CurrentLevel,
                                        sPlayMain.TotalLevelCount));

                // Reached when the cleared stage is the last of the last level.
                if(!Singleton<GameDataPlayControl>.Instance.AllClearLevel)
                {
                    Singleton<GameDataPlayControl>.Instance.AllClearLevel = true;
                }                
            }
        }
       
        // The frame starts at zero scale each time; OnDisable re-enables its Animator.
        transform.Find("Frame").GetComponent<RectTransform>().localScale = new Vector2(0, 0);
        sSuccessEffect.SetActive(false);
        // Starts the recording preview that the buttons later stop.
        sMegaCoolMgr.MegaCoolPreviewStart();
    }

    private void OnDisable()
    {
        // Clears all stars and the effect so the next enable starts with none lit.
        sScoreStars[0].SetActive(false);
        sScoreStars[1].SetActive(false);
        sScoreStars[2].SetActive(false);
        sSuccessEffect.SetActive(false);
        gameObject.transform.Find("Frame").GetComponent<Animator>().enabled = true;
    }

    public void StarPlusEffectOnOff(bool value)
    {

    }

    public void GoLevelView()
    {
        // Play is disabled and its objects are reset before the ending view for the current level
        // opens; the level view is then positioned at the next level.
        sPlayMain.enabled = false;
        sPlayMain.InitPlayObject();
        gameObject.SetActive(false);
        sLevelClearEndingView.SetActive(true);
        sLevelClearEndingView.GetComponent<LevelClearEndingView>().ShowLevelClearEndingView(sPlayMain.CurrentLevel);

        //level view 버튼 다음레벨 셋팅

        sLevelView.SetLevelCellPosition(sPlayMain.CurrentLevel+1);
        sLevelView.gameObject.SetActive(true);
     
    }

    public void NextButtonOnClick()
    {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        // Rebind resets the frame animator to its default state, and the idle trigger is cleared
        // so the popup opens fresh next time.
        sFrameAnimator.Rebind();
        sFrameAnimator.ResetTrigger("SuccessPopUpIdle");

        // The current recording is ended and the preview stopped before a new recording starts for
        // the coming stage.
        sMegaCoolMgr.MegaCoolStopRecording();
        sMegaCoolMgr.MegaCoolPreviewStop();
        sMegaCoolMgr.MegaCoolStartRecording();

        // Short-circuit order means AdRule is asked only for non-subscribers with stage ads on.
        if (!Singleton<GameDataPlayControl>.Instance.SubscriptionItemOk && !Singleton<GameDataPlayControl>.Instance.StageAdsOff && sGameMain.GetComponent<AdRule>().RequestInterstialAdOK(sPlayMain.CurrentLevel))
        {
            sAdObject.GetComponent<admobScript>().ShowInterstitial();
        }       
			
        if (sLevelClearEffect.activeSelf)
        {
            sLevelClearEffect.SetActive(false);
        }
        // Example: if TotalLevelCount is 12, clearing the last stage of level index 10 gives 11 ==
        // 11, so the window closes to the initial view instead of building a stage.
        if (sLevelView.TotalLevelCount - 1 == sPlayMain.CurrentLevel + 1 &&
            sPlayMain.CurrentStage + 1 >= sPlayMain.levelDatas.Count)      //다음 스테이지 없으면 초기화면.
        {
            gameObject.SetActive(false);
            sInitialView.SetActive(true);
            return;
        }
        sPlayMain.enabled = true;
        BuildStage();
    }

    /// <summary>
    /// 다음스테이지 생성, 여러 레벨이 존재한다.
    /// leveldatas레벨마다 갖는 스테이지의 총 개수에 도달하면 해당 레벨은 끝나고 다음레벨 첫번째 배열부터 레벨 출력한다.
    /// currentLevel현재 설정된 level 출력값이다. 예) currentLevel = 2
    /// 레벨은 pickup, family, parking, people, tunahouse, city, industry, kinder, food, messy, pet, zoo 순으로 출력된다.
    /// </summary>
    public void BuildStage()
    {
        // Same last-stage test as OnEnable; true means the next level must be loaded.
        if ( sPlayMain.CurrentStage + 1 >= sPlayMain.levelDatas.Count) //새로운 레벨을 불러온다.
        {
            gameObject.SetActive(false);

            sPlayMain.initBoard();

            // The file name and stage view use CurrentLevel + 1 before the increment below, so all
            // three refer to the same new level.
            string levelfilename = sLevelView.GetLevelFileName(sPlayMain.CurrentLevel + 1);
            sStageView.StageViewBuild(levelfilename, sPlayMain.CurrentLevel + 1);
            sPlayMain.GetComponent<GameMain>().PlayMainActiveOn();
            sPlayMain.CurrentLevel++;

            // Runs after CurrentLevel is advanced and requests stage 0 of the new level.
            sPlayMain.MakeLevel(0); //다른 스테이지를 불러온다.
        }
        else    //다음 스테이지를 불러온다.
        {
            sPlayMain.GetComponent<GameMain>().PlayMainActiveOn();
            int demandStage = sPlayMain.CurrentStage;
            // Otherwise the next stage index of the same level is built.
            sPlayMain.MakeLevel(demandStage + 1); 
        }
    }

    public void MegaCoolShareButtonClick()
    {
        sMegaCoolMgr.MegaCoolStopRecording();
        sMegaCoolMgr.MegaCoolShare();
    }

    /// <summary>
    /// 성공창 팝업메뉴의 홈버튼 클릭시 반응하는 동작
    /// </summary>
    public void HomeButtonOnClick()
    {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        SoundManager.Instance.Play_IntroBackgorund_Music();
        sMegaCoolMgr.MegaCoolStopRecording();
        sMegaCoolMgr.MegaCoolPreviewStop();
        gameObject.SetActive(false);
        sPlayMain.enabled = false;
        sInitialView.SetActive(true);
        // The initial view is active before it is asked to show its interstitial ad.
        sInitialView.GetComponent<InitialView>().ShowInterstitialAD();
    }

    public void StageSelectMenuButtonOnClick()
    {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        sMegaCoolMgr.MegaCoolStopRecording();
        sMegaCoolMgr.MegaCoolPreviewStop();
        gameObject.SetActive(false);
        // The board is reset before the stage list scroll view opens; PlayMain is not disabled on
        // this path.
        sPlayMain.initBoard();
        sPlayMain.GetComponent<GameMain>().ScrollViewOpen();
        Debug.Log("StageSelectMenuButtonOnClick");
    }

    /// <summary>
    /// 다시 플레이 클릭
    /// </summary>
    public void RePlayButtonOnClick()
    {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        sMegaCoolMgr.MegaCoolStopRecording();
        sMegaCoolMgr.MegaCoolPreviewStop();
        sMegaCoolMgr.MegaCoolStartRecording();

        if (!Singleton<GameDataPlayControl>.Instance.SubscriptionItemOk && !Singleton<GameDataPlayControl>.Instance.StageAdsOff)
        {
            Debug.Log("before if ************************************ SuccessWindow.cs OnEnable ShowInterstitial");
            if (sGameMain.GetComponent<AdRule>().RequestInterstialAdOK(sPlayMain.CurrentLevel))
            {
                Debug.Log("************************************ SuccessWindow.cs OnEnable ShowInterstitial");
                sAdObject.GetComponent<admobScript>().ShowInterstitial();
            }
        }
        // Zeroing the reward count keeps a replayed clear from showing the reward again in
        // OnEnable.
        RewardStarCount = 0;
        sPlayMain.GetComponent<GameMain>().PlayMainActiveOn();
        
        int demandStage = sPlayMain.CurrentStage;
        // The same stage index is rebuilt.
        sPlayMain.MakeLevel(demandStage);

        Debug.Log("RePlayButtonOnClick");
    }

	public void ShareButtonOnClick()
	{
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
	}

	public void RecordDifficulty(int difficulty)
	{
		// Stage size is formatted as column X row, the same form shown in sColumnRowText. It is
		// passed with the level name, indexes and difficulty to ModifyRequestSave on this object.
		string stageSize = string.Format("{0}X{1}", sPlayMain.CurrentColumnRow.x, sPlayMain.CurrentColumnRow.y);
		string levelName = sLevelView.GetLevelName(sPlayMain.CurrentLevel);
		
		gameObject.GetComponent<ModifyRequestSave>().AddModifyData(stageSize, levelName, GetCurrentLevel(), GetCurrentStage(), difficulty);
	}

    // Update is called once per frame
    void Update () {

    }

  
}
