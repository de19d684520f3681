/*
 * Shows a full-screen ending picture and text for a level, either right after the level is cleared
 * or when a level is picked on the selection screen, and closes it through an animator trigger.
 * The ending texts come from MultiLang's emotion list on Awake and are replaced whenever MultiLang
 * pushes new strings through UpdateTexts. A level number indexes both the sprite array and that
 * text list. WhereisCall records which show method ran last so closing can decide whether to show
 * the new-level message, and the ad banner is hidden while the view is open and shown again on
 * close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelClearEndingView : MonoBehaviour
{
    /// <summary>
    /// Level index currently on screen; both show methods set it and SelectCheckButton reads it.
    /// </summary>
    public int CurrentLevel
    {
        get { return currentLevel; }
        set { currentLevel = value; }
    }

    public bool ShowNewLevelOpenMessageOk
    {
        get { return ShowNewLevelOpenMessageOK; }
        set { ShowNewLevelOpenMessageOK = value; }
    }

    [SerializeField]
    private Sprite[] sEndingImages;

    [SerializeField]
    private GameObject sSelectCheckButton;

    [SerializeField]
    private GameObject sFeedBackMessage;

    private int currentLevel;

    List<string> sLevelEndingTexts = new List<string>();

    /// <summary>
    /// 1 after ShowLevelClearEndingView(int), 2 after the GameObject overload, 0 until either has
    /// run.
    /// </summary>
    private int WhereisCall;

    /// <summary>
    /// When false, the next CloseEndingView skips the new-level message once and sets this back to
    /// true.
    /// </summary>
    private bool ShowNewLevelOpenMessageOK = true;

    //////////////////////////////////////////////
    ///////////////광고///////////////////////////
    [SerializeField]
    private GameObject sAdObject;

    /// <summary>
    /// Cleared on the first close click so further clicks are ignored while the closing animation
    /// plays, until CloseEndingView or CloseButtonClickOn sets it again.
    /// </summary>
    private bool CloseButtonClickOK = true;

	private void Awake()
	{
        UpdateText();
	}

    /// <summary>
    /// Runs each time a show method activates the view, so every opening hides the banner and
    /// starts the ending music.
    /// </summary>
    private void OnEnable ()
    {
        sAdObject.GetComponent<admobScript>().ShowBannerViewOnOff(false);
        SoundManager.Instance.Play_EndingBackgorund_Music();
    }

    // Use this for initialization
    void Start ()
    {
	}
	
    public void CloseButtonClickOn()
    {
        CloseButtonClickOK = true;
        sAdObject.GetComponent<admobScript>().ShowBannerViewOnOff(true);
    }

    public void UpdateTexts(List<string> strs)
    {
        if (sLevelEndingTexts.Count > 0)
        {
            sLevelEndingTexts.Clear();
        }

        foreach (string str in strs)
        {
            sLevelEndingTexts.Add(str);
        }
    }

    /// <summary>
    /// Copies the strings, so this view keeps them after MultiLang clears its own list for the next
    /// language.
    /// </summary>
    public void UpdateText()
    {
        if (sLevelEndingTexts.Count > 0)
        {
            sLevelEndingTexts.Clear();
        }

        foreach (string str in Singleton<MultiLang>.Instance.GetEmotionTextStrs())
        {
            sLevelEndingTexts.Add(str);
        }
    }

    public void ChangeBackgroundImage(int LevelNum)
    {
        this.gameObject.transform.Find("Background").GetComponent<Image>().sprite = sEndingImages[LevelNum];
    }

    public void ChangeEndingText(string str)
    {
        this.gameObject.transform.Find("EndingText").GetComponent<Text>().text = str;
    }

    /// <summary>
    /// 레벨이 끝나고 불려졌을 때
    /// </summary>
    /// <param name="levelNum"></param>
    public void ShowLevelClearEndingView(int levelNum)
    {
        WhereisCall = 1;

        CurrentLevel = levelNum;
        sSelectCheckButton.SetActive(false);
        ChangeBackgroundImage(levelNum);
        // levelNum must be a valid index into both sEndingImages and sLevelEndingTexts; e.g. level
        // 2 uses sEndingImages[2] and sLevelEndingTexts[2].
        ChangeEndingText(sLevelEndingTexts[levelNum]);

        // Content is set while the view is still inactive; activating last means OnEnable runs
        // with image and text already in place.
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 레벨 선택 창에서 선택된 레벨의 Ending 그림을 보여준다
    /// </summary>
    /// <param name="obj"></param>
    public void ShowLevelClearEndingView(GameObject obj)
    {
        WhereisCall = 2;

        this.gameObject.SetActive(true);
        
        // The clicked cell's LevelNavCell supplies the level index.
        CurrentLevel = obj.GetComponent<LevelNavCell>().LevelNum;

        ChangeBackgroundImage(CurrentLevel);
        ChangeEndingText(sLevelEndingTexts[CurrentLevel]);

        // The check button appears only on this path, and its mark is synced to the saved
        // initial-image choice.
        sSelectCheckButton.SetActive(true);
        sSelectCheckButton.GetComponent<SelectCheckButton>().SetCheckImageOnOff();
    }

	public void CloseLevelClearEndingView()
	{
        if (CloseButtonClickOK)
        {
            CloseButtonClickOK = false;

            // Both call paths fire the same "Ending" trigger.
            if (WhereisCall == 1)
            {
                gameObject.GetComponent<Animator>().SetTrigger("Ending");
            }
            else if(WhereisCall == 2)
            {
                gameObject.GetComponent<Animator>().SetTrigger("Ending");
            }
        }
	}

    public void CloseEndingView()
    {
        SoundManager.Instance.Play_IntroBackgorund_Music();
        CloseButtonClickOK = true;
        sAdObject.GetComponent<admobScript>().ShowBannerViewOnOff(true);
        if (WhereisCall == 1)
        {
            // Only the level-cleared path can show the message; opening from the selection screen
            // (WhereisCall 2) never does.
            if(ShowNewLevelOpenMessageOk)
                sFeedBackMessage.GetComponent<FeedBackMessage>().NewLevelOpenMessage();
            else
                ShowNewLevelOpenMessageOk = true;
        }
        CloseButtonClickOn();
        this.gameObject.SetActive(false);
        
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
