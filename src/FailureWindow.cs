/*
 * Drives the stage-failure panel. Enabling it plays the failure sound, switches play off through
 * the GameMain component on the PlayMain object, and fills in the move count, board size and level
 * name from PlayMain and LevelViewController. Its buttons either go back to the initial view or
 * rebuild the same stage.
 */
using UnityEngine;
using UnityEngine.UI;
using Singleton;


public class FailureWindow : MonoBehaviour
{
    [SerializeField]
    UnityEngine.GameObject sInitialView;
    [SerializeField]
    PlayMain    sPlayMain;

    [SerializeField]
    LevelViewController sLevelView;
    [SerializeField]
    Text    sTurnCountText;
    [SerializeField]
    Text    sColumnRowText;
    GameObject[,] ClearMiniBoard;       //클리어 화면



    [SerializeField]
    public Text sLevelNameText;

    // Use this for initialization
    void Start()
    {
    }

    public int GetCurrentLevel()
    {
        return sPlayMain.CurrentLevel;
    }
    public int GetCurrentStage()
    {
        return sPlayMain.CurrentStage;
    }

    /// <summary>
    /// This runs each time the panel is activated, so the texts always show the stage that was just
    /// played.
    /// </summary>
    void OnEnable()
    {
        SoundManager.Instance.Play_StageFailure_Effect_Sound();
        sPlayMain.GetComponent<GameMain>().PlayMainActiveOff();
        sTurnCountText.text = "MOVE " + sPlayMain.getMadeCount().ToString();
        // The board size shows as columns by rows, so a CurrentColumnRow of (5, 6) renders as 5X6.
        sColumnRowText.text = string.Format("{0}X{1}", sPlayMain.CurrentColumnRow.x, sPlayMain.CurrentColumnRow.y);
        sLevelNameText.text = sLevelView.GetLevelName(sPlayMain.CurrentLevel);
    }

    private void OnDisable()
    {
        
    }

    
    public void HomeButtonOnClick()
    {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        // The panel hides itself before PlayMain is disabled and the initial view is shown.
        this.gameObject.SetActive(false);

        sPlayMain.enabled = false;
        sInitialView.SetActive(true);
    }
    public void RePlayButtonOnClick()
    {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();

        // Play is switched back on before MakeLevel rebuilds the stage whose number PlayMain
        // currently holds.
        sPlayMain.GetComponent<GameMain>().PlayMainActiveOn();
        int stagenum = sPlayMain.CurrentStage;
        sPlayMain.MakeLevel(stagenum);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
