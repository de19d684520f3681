/*
 * One stage button in a stage grid, whose setters update the visuals at once. StageNum writes the
 * number text, and GameModeType shows a time or move limit label. CellState shows the lock cover;
 * for CLEAR it removes the cover and lights stars from StarScoreRule using BestMoveCount and
 * PlayedMoveCount. PlayGame starts the stage through the GameMain and PlayMain components on
 * SPlayGame, so that object must be set before a click.
 */
using UnityEngine;
using UnityEngine.UI;
using Singleton;

public class StageCell : MonoBehaviour
{
    [SerializeField]
    GameObject sStageCountText;
    [SerializeField]
    GameObject sStarImage;
    [SerializeField]
    GameObject sMoveCounteText;
    /// <summary>
    /// This needs at least three entries, because DisplayStarScore indexes 0 to 2.
    /// </summary>
    [SerializeField]
    GameObject[] sStarScoreImages;
    [SerializeField]
    GameObject sGameModeText;

    [SerializeField]
    GameObject sStageCellFront;

    int gameModeType;
    /// <summary>
    /// A value of 0 hides the label and 1 or 2 show it; any other value is stored but leaves the
    /// label as it was.
    /// </summary>
    public int GameModeType
    {
        get
        {
            return gameModeType;
        }
        set
        {
            gameModeType = value;
            
            DisplayGameModeType(value);
        }
    }

    GameObject  sPlayGame;
    public GameObject SPlayGame
    {
        get
        {
            return sPlayGame;
        }
        set
        {
            sPlayGame = value;
        }
    }
    int     stageNum;
    /// <summary>
    /// PlayGame passes StageNum - 1 to MakeLevel, so the cell showing 1 builds stage 0.
    /// </summary>
    public int StageNum
    {
        get
        {
            return stageNum;
        }
        set
        {
            stageNum = value;
            sStageCountText.GetComponent<Text>().text = stageNum.ToString();
        }
    }

    CellStateType  cellState;
    /// <summary>
    /// A state not handled by the switch is stored without changing any visuals.
    /// </summary>
    public CellStateType CellState
    {
        get
        {
            return cellState;
        }
        set
        {
            cellState = value;
            switch (cellState)
            {
                case CellStateType.LOCK:
                    LockState();
                    break;
                case CellStateType.UNLOCK:
                    UnLockState();
                    break;
                case CellStateType.CLEAR:
                    ClearState();
                    break;
                default:
                    break;
            }
        }
    }

    int     bestMoveCount;
    public int BestMoveCount
    {
        get
        {
           return bestMoveCount; 
        }
        set
        {
            bestMoveCount = value;
        }
    }

    int     playedMoveCount;
    public int PlayedMoveCount
    {
        get
        {
            return playedMoveCount;
        }
        set
        {
            playedMoveCount = value;
        }


    }

    /// <summary>
    /// Both counts start at 0 before any external setter runs.
    /// </summary>
    private void Awake()
    {
        this.PlayedMoveCount = 0;
        this.BestMoveCount = 0;
    }

    // Use this for initialization
    void Start()
    {
        // The Vector2 converts to a Vector3 whose z is 0.
        this.gameObject.transform.localScale = new Vector2(1f, 1f);
    }

    public void DisplayStarScore()
    {
        // The score decides how many of the three stars are active. Any result other than 1, 2 or
        // 3 changes none of them, so earlier stars stay as they were.
        switch (StarScoreRule.Calculate(this.BestMoveCount, this.PlayedMoveCount))
        {
            case (1):
                sStarScoreImages[0].SetActive(true);
                sStarScoreImages[1].SetActive(false);
                sStarScoreImages[2].SetActive(false);
                break;
            case (2):
                sStarScoreImages[0].SetActive(true);
                sStarScoreImages[1].SetActive(true);
                sStarScoreImages[2].SetActive(false);
                break;
            case (3):
                sStarScoreImages[0].SetActive(true);
                sStarScoreImages[1].SetActive(true);
                sStarScoreImages[2].SetActive(true);
                break;
        }
    }
    void LockState()
    {
        // The front cover hides the stage face while the stage is locked.
        sStageCellFront.SetActive(true);
    }

    void UnLockState()
    {
        sStageCellFront.SetActive(false);
    }

    void ClearState()
    {
        // CLEAR reuses the unlocked look and adds stars, so BestMoveCount and PlayedMoveCount must
        // be set before CellState for the stars to be right.
        UnLockState();
        DisplayStarScore();
    }

    public void PlayGame()
    {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();

        // A LOCK cell only plays the click sound unless TestMode is on.
        if (Singleton<GameDataPlayControl>.Instance.TestMode || CellState == CellStateType.UNLOCK || CellState == CellStateType.CLEAR)
        {
            SoundManager.Instance.Play_InGameBackgorund_Music();

            Debug.Log("StageCell Megacool.Instance.StartRecording");
            // Recording starts before the level is built.
            Megacool.Instance.StartRecording();


            // Play is activated before MakeLevel builds the stage.
            sPlayGame.GetComponent<GameMain>().PlayMainActiveOn();
            sPlayGame.GetComponent<PlayMain>().MakeLevel(StageNum - 1);
        }
    }

    public void DisplayStar()
    {
    }

    public void hideStar()
    {
    }


    public void StageCountTextOn()
    {
        sStageCountText.SetActive(true);
    }

    public void StageCountTextOff()
    {
        sStageCountText.SetActive(false);
    }

    public void SetMoveCountText(int value)
    {
        // Zero or negative values are ignored, leaving both the text and PlayedMoveCount
        // unchanged. For example, SetMoveCountText(0) keeps whatever count was shown before.
        if (value > 0)
        {
            sMoveCounteText.GetComponent<Text>().text = value.ToString();
            PlayedMoveCount = value;
        }
    }

    void DisplayGameModeType(int gameMode)
    {
        switch (gameMode)
        {
            case 0:
                sGameModeText.SetActive(false);
                break;
            case 1:
                sGameModeText.SetActive(true);
                sGameModeText.GetComponent<Text>().text = "LIMIT TIME";
                sGameModeText.GetComponent<Text>().color = Color.red;
                break;
            case 2:
                sGameModeText.SetActive(true);
                sGameModeText.GetComponent<Text>().text = "LIMIT MOVE";
                sGameModeText.GetComponent<Text>().color = Color.white;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
