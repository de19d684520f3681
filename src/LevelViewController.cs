using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Singleton;

#if UNITY_ADS
using UnityEngine.Advertisements;
#endif

public class LevelViewController : MonoBehaviour
{
    [SerializeField]
    GameObject  sInitialView;


    [SerializeField]
    GameObject  sStageView;
    [SerializeField]
    GameObject    sLevelViewContent; //레벨 셀들이 있는 그룹

    
    [SerializeField]
    GameObject      sLevelFingerAnimation;

    [SerializeField]
    PagingScrollViewController sPagingScrollViewController;

    [SerializeField]
    Text        sTurnCountText;

    [SerializeField]
    admobScript sAdObject;


    List<LevelNavCell> LevelCells = new List<LevelNavCell>();
    int totalLevelCount;
    public int TotalLevelCount
    {
        get
        {
            return totalLevelCount;
        }
        set
        {
            totalLevelCount = value;
        }
    }

    bool LevelCellClickflag;

    private void Awake()
    {
        if (Singleton<GameDataPlayControl>.Instance.LevelFingerAnimationOk)
        {
            sLevelFingerAnimation.SetActive(true);
        }
    }

    public void SetPlayLevelPosition()
    {
        int levelNum = 0;
        for (int i = 0; i < LevelCells.Count; ++i)
        {
            if (PlayerPrefs.GetInt("COMPLETESTAGE" + i, -3) < 0)
            {
                levelNum = i - 1;
                break;
            }
        }
        sPagingScrollViewController.MoveLevelScrollView(levelNum);
    }

    public void OffLevelViewFingerAnimation()
    {
        sLevelFingerAnimation.SetActive(false);
    }

    public int GetShowLevel()
    {
        return sPagingScrollViewController.GetPageIndex();
    }
    public void SetLevelCellPosition(int levelNum)
    {
        sPagingScrollViewController.MoveLevelScrollView(levelNum);
    }

    
    public void SetUnlockButtonOn(int levelNum)
    {
        LevelCells[levelNum].SelectOnOff = true;
    }

    public int GetLevelStageCount(int levelNum)
    {
        return LevelCells[levelNum].TotalStage;
    }

    public string GetLevelFileName(int levelNum)
    {
        return LevelCells[levelNum].sFileName;
    }

    public string GetLevelName(int levelNum)
    {
        return LevelCells[levelNum].GetLevelName();
    }

    public void SetLevelStageAllComplete(int levelnum)
    {
        int stagenum = LevelCells[levelnum].TotalStage;
        Singleton<GameDataPlayControl>.Instance.SetCompleteStage(levelnum, stagenum);
    }


    void OnEnable()
    {
        LoadLevelCell();
        int count = Singleton<GameDataPlayControl>.Instance.TurnCount;
        sTurnCountText.text = count.ToString();

    }

    // Use this for initialization
    void Start()
    {
        SetPlayLevelPosition();
    }

    public void PrevBtnOnClick()
    {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();

        sInitialView.GetComponent<InitialView>().ShowInterstitialAD();

        this.gameObject.SetActive(false);

        sInitialView.SetActive(true);
    }

    void LoadLevelCell()
    {
        if (LevelCells.Count > 0)
        {
            LevelCells.Clear();             //기존의 정보를 지운다
        }
        LevelCells.AddRange(sLevelViewContent.GetComponentsInChildren<LevelNavCell>());//레벨 셀들을 불러 들인다
        TotalLevelCount = LevelCells.Count;              

        //처음 레벨 조작
        int level;
        level = Singleton<GameDataPlayControl>.Instance.GetCompleteStage(LevelCells[0].LevelNum);
        if (level < LevelCells[0].TotalStage)
        {
            ++level;            //증가시킨다
            LevelCells[0].UnLockText = string.Format("{0}/{1}", level, LevelCells[0].TotalStage);
            LevelCells[0].CompleteTextOnOff(false);
        }
        else if(level+1 >= LevelCells[0].TotalStage)
        {
            LevelCells[0].UnLockText = string.Format("{0}/{1}", LevelCells[0].TotalStage, LevelCells[0].TotalStage);
            LevelCells[0].CompleteTextOnOff(true);
            LevelCells[0].ShowLevelClearMark();
        }
        LevelCells[0].SelectOnOff = true;


        for ( int i=1; i < LevelCells.Count; ++i)
        {
            level = Singleton<GameDataPlayControl>.Instance.GetCompleteStage(LevelCells[i].LevelNum);
            
            if (level < -2)
            {
                LevelCells[i].SelectOnOff = false; //Lock 해준다 (열쇠모양 정지체로)
            }
            else if (level >= -2 && level < LevelCells[i].TotalStage)
            {
                ++level;            //증가시킨다, -2, -1 일경우에는 view에서 0을 표시한다.
                if (level == -2 || level == -1)
                {
                    LevelCells[i].UnLockText = string.Format("{0}/{1}", 0, LevelCells[i].TotalStage);
                }
                else
                {
                    LevelCells[i].UnLockText = string.Format("{0}/{1}", level, LevelCells[i].TotalStage);
                }
                LevelCells[i].CompleteTextOnOff(false);
                LevelCells[i].SelectOnOff = true; //Lock 풀어준다.
            }
            else if (level >= LevelCells[i].TotalStage)
            {
                LevelCells[i].UnLockText = string.Format("{0}/{1}", LevelCells[i].TotalStage, LevelCells[i].TotalStage);
                LevelCells[i].CompleteTextOnOff(true);
                LevelCells[i].SelectOnOff = true; //Lock 풀어준다.
                LevelCells[i].ShowLevelClearMark();
            }
        }
    }


    public void LevelCellOnClick(LevelNavCell obj)
    {
        //마지막 레벨은 클리어가 되어도 효과를 내지 않는다.
        if (obj.LevelNum == TotalLevelCount - 1)
        {
            return;
        }

        int count = Singleton<GameDataPlayControl>.Instance.GetCompleteStage(obj.LevelNum);
        if (count > 0)
        {
            obj.SelectOnOff = true;
        }

        
        if (obj.SelectOnOff || Singleton<GameDataPlayControl>.Instance.TestMode)
        {
            SoundManager.Instance.Play_ButtonClick_Effect_Sound();


            if (Singleton<GameDataPlayControl>.Instance.LevelFingerAnimationOk)
            {
                Singleton<GameDataPlayControl>.Instance.LevelFingerAnimationOk = false;
                sLevelFingerAnimation.SetActive(false);
            }

            sStageView.GetComponent<StageViewController>().StageViewBuild(obj);

            this.gameObject.SetActive(false);
            sStageView.SetActive(true);
        }
    }


    // Update is called once per frame
    void Update()
    {
    }
}
