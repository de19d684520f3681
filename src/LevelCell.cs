/*
 * A level tile holding serialized references to its background image, texts and clear marker, plus
 * a read-only stage total and level number. Setting SelectOnOff switches the tile between two
 * looks. The unlocked look is full opacity with a progress count taken from GameDataPlayControl
 * for levelNum. The locked look is faded and shows LOCKED. Setting ClearOk shows or hides the
 * clear image, and the GameMain object is only stored.
 */
using UnityEngine;
using UnityEngine.UI;
using Singleton;


public class LevelCell : MonoBehaviour
{
    [SerializeField]
    Image       sLockImage;

    [SerializeField]
    Text        sCountText;
    
    [SerializeField]
    int         sTotalStage;

    [SerializeField]
    Sprite[]     sBackImage;

    [SerializeField]
    GameObject  sClearImage;
    
    [SerializeField]
    public string sFileName;

    [SerializeField]
    int         levelNum;
    [SerializeField]
    int         nextOpenCount;
    
    [SerializeField]
    Text        sColRowText;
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

    GameObject  gameMain;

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

    public int LevelNum
    {
        get
        {
            return levelNum;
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

    /// <summary>
    /// Backing flag; the getter returns only what was last set, not the lock state in saved data.
    /// </summary>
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
                // Color is a struct, so it is read, changed and written back; changing the alpha
                // on the copy alone would leave the Image unchanged.
                Color col = GetComponent<Image>().color;
                col.a = 1f;
                GetComponent<Image>().color = col;

                // Progress is completed stages plus one, capped at the total. With 10 stages and 3
                // completed it reads 4/10; with 9 or more completed it reads 10/10.
                if (Singleton<GameDataPlayControl>.Instance.GetCompleteStage(levelNum) + 1 < sTotalStage)
                {
                    sCountText.text = string.Format("{0}/{1}", Singleton<GameDataPlayControl>.Instance.GetCompleteStage(levelNum) + 1, sTotalStage);

                }
                else
                {
                    sCountText.text = string.Format("{0}/{1}", sTotalStage, sTotalStage);
                }
            }
            else
            {
                Color col = GetComponent<Image>().color;
                // An alpha of 100/255 (about 0.39) fades the locked tile while keeping its colour.
                col.a = 100f / 255f;
                GetComponent<Image>().color = col;

                sCountText.text = "LOCKED";

            }
        }
    }

    bool    clearOK;
    /// <summary>
    /// The setter shows or hides sClearImage to match the value, then stores it. The getter never
    /// checks the image.
    /// </summary>
    public bool ClearOk
    {
        get
        {
            return clearOK;
        }
        set
        {
            if (value)
            {
                sClearImage.SetActive(true);
            }
            else
            {
                sClearImage.SetActive(false);
            }
            clearOK = value;
        }
    }







    void OnEnable()
    {
    }

    private void OnDisable()
    {
        
    }

    /// <summary>
    /// Only logs; the click has no other effect here.
    /// </summary>
    public void LevelCellOnClick()
    {
        Debug.Log("LevelCellOnClick()");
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
