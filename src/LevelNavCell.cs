using UnityEngine;
using UnityEngine.UI;
using Singleton;

#if UNITY_ADS
using UnityEngine.Advertisements;
#endif

public class LevelNavCell : MonoBehaviour
{
    [SerializeField]
    string      sLevelName;

    [SerializeField]
    Text         sUnLockText;

    [SerializeField]
    Text        sLevelNameText;

    [SerializeField]
    Text        sCompleteText;
    
    [SerializeField]
    Image       sLevelImage;

    [SerializeField]
    GameObject  sUnlockButton;

    [SerializeField]
    GameObject  sLevelClearMark;
    

    [SerializeField]
    GameObject  sLevelClearEmotionPictureOpenButton;

	
	[SerializeField]
	Text        sCountText;
    
    [SerializeField]
    int         sTotalStage;


    [SerializeField]
    public string sFileName;

    [SerializeField]
    int         nextOpenCount;
    [SerializeField]
    Text        sColRowText;


    public int LevelNum;

    GameObject  gameMain;

    public string CompleteText
    {
        get
        {
            return sCompleteText.text;
        }
        set
        {
            sCompleteText.text = value;

        }
    }

    public string UnLockText
    {
        get
        {
            return sUnLockText.text;
        }
        set
        {
            sUnLockText.text = value;
        }
    }

    public string ColRowText
    {
        get
        {
            return sColRowText.text;
        }
        set
        {
            sColRowText.text = value;
        }
    }

    public int TotalStage
    {
        get
        {
            return sTotalStage;
        }
    }

    public string CountText
    {
        set
        {
            sCountText.text = value;
        }
    }

    public int NextOpenCount
    {
        get
        {
            return nextOpenCount;
        }
        set
        {
            nextOpenCount = value;
        }
    }

    public GameObject GameMain
    {
        get
        {
            return gameMain;
        }
        set
        {
            gameMain = value;
        }
    }

    bool selectOnOff;
    public bool SelectOnOff
    {
        get
        {
            return selectOnOff;
        }
        set
        {
            selectOnOff = value;
            if (value)
            {
                GameObject buttonGo = this.gameObject.transform.Find("UnlockButton").gameObject;
                buttonGo.SetActive(false);

                if (Singleton<GameDataPlayControl>.Instance.GetCompleteStage(LevelNum) >= -2)
                {
                    if (Singleton<GameDataPlayControl>.Instance.GetCompleteStage(LevelNum) < 0)
                    {
                        UnLockText = string.Format("{0}/{1}", 0, sTotalStage);
                    }
                    else
                    {
                        UnLockText = string.Format("{0}/{1}", Singleton<GameDataPlayControl>.Instance.GetCompleteStage(LevelNum), sTotalStage);
                    }
                }

            }
            else
            {
                UnLockText = "LOCK";
            }
        }
    }

    public void ShowLevelClearMark()
    {        
        sLevelClearEmotionPictureOpenButton.SetActive(true);
        sLevelClearMark.SetActive(true);
    }


    
    
    void OnEnable()
    {
        sLevelNameText.text = sLevelName;
    }

    private void OnDisable()
    {
        
    }

    public void LevelCellOnClick()
    {
        Debug.Log("LevelCellOnClick()");
    }

    public string GetLevelName()
    {
        return sLevelName;
    }

    public void SetLevelName(string name)
    {
        sLevelName = name;
    }

    public void CompleteTextOnOff(bool onoff)
    {
        sCompleteText.gameObject.SetActive(onoff);
    }


    public void UnLockButtonClick()
    {
    }
    
    // Use this for initialization
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {
    }
}
