/*
 * Switches the play screen between normal play and the tutorial or swap-item views. Tutorial steps
 * dim the background sprite by moving it to another sorting layer at alpha 0.75. They turn off the
 * EventTriggers of the HUD buttons and the pause Button, show one description text at a time,
 * toggle the arrow and finger objects, and pause the PlayMain component on the same GameObject.
 * FaintGameView moves the main HUD under sSubGameView, and InitGameView moves it back under
 * sTopBackImage while undoing every other change, so a tutorial run ends with InitGameView.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    [SerializeField]
    private GameObject sMainCanvas;
    [SerializeField]
    private GameObject sSubCanvas;

    [SerializeField]
    private GameObject sGameView;
    [SerializeField]
    private GameObject sTopBackImage;
    [SerializeField]
    private GameObject sSubGameView;
    /// <summary>
    /// Dimming overlay. Each step rewrites its sorting layer, order and alpha, and only
    /// InitGameView returns it to BackUI, order 0, alpha 1.
    /// </summary>
    [SerializeField]

    private GameObject sBackground;
    [SerializeField]
    private GameObject sSwapItem;

    [SerializeField]
    private GameObject sSwapItemButton;
    [SerializeField]
    private GameObject sHomeButton;
    [SerializeField]
    private GameObject sBlockShopButton;
    [SerializeField]
    private GameObject sReplyButton;
    [SerializeField]
    private GameObject sPrevButton;
    [SerializeField]
    private GameObject sInAppShopButton;
    [SerializeField]
    private GameObject sShopButton;
    [SerializeField]
    private GameObject sPauseButton;

    /// <summary>
    /// Reparented between sSubGameView and sTopBackImage to hide and show the HUD during the
    /// tutorial.
    /// </summary>
    [SerializeField]
    private GameObject sMainHudObject;
    [SerializeField]
    private GameObject sFingerAnimation1;
    [SerializeField]
    private GameObject sFingerAnimation2;
    [SerializeField]
    private GameObject sBlockArrowUpDown;
    [SerializeField]
    private GameObject sBlockArrowRightLeft;

    [SerializeField]
    private Text sMiniBlockDescription;
    [SerializeField]
    private Text sPlayBlockDescription;
    [SerializeField]
    private Text sActionDescriptionText1;
    [SerializeField]
    private Text sActionDescriptionText2;
    [SerializeField]
    private Text sEnjoyPlayText;


    void Start()
    {
        
    }

    //ㅡㅡㅡㅡㅡㅡㅡㅡㅡ각 튜토리얼 실행 부분 애니메이션 함수들ㅡㅡㅡㅡㅡㅡㅡㅡㅡ
    //튜토리얼마다 손가락 애니메이션 출력물 off
    public void OffFinger1Anim()
    {
        sFingerAnimation1.SetActive(false);
    }

    //튜토리얼 화살표 애니메이션 출력물 off
    public void OffBlockArrowUpDown()
    {
        sBlockArrowUpDown.SetActive(false);
    }

    /// <summary>
    /// Tutorial 2 counterpart of OffFinger1Anim; its arrow is cleared by OffBlockRightLeft.
    /// </summary>
    public void OffFinger2Anim()
    {
        sFingerAnimation2.SetActive(false);
    }

    public void OffBlockRightLeft()
    {
        sBlockArrowRightLeft.SetActive(false);
    }

    //튜토리얼에서 필요한 배경 어둡게 하기
    public void FaintGameView()
    {
        // FrontUI at order 2 puts the overlay one order above where ShowEnjoyPlayText places it on
        // the same layer.
        sBackground.GetComponent<SpriteRenderer>().sortingLayerName = "FrontUI";
        sBackground.GetComponent<SpriteRenderer>().sortingOrder = 2;
        // Color is a struct, so it is copied, the alpha is changed, and the copy is assigned back;
        // assigning to color.a directly on the property does not compile.
        Color tempColor = sBackground.GetComponent<SpriteRenderer>().color;
        tempColor.a = 0.75f;
        sBackground.GetComponent<SpriteRenderer>().color = tempColor;
        //포즈 버튼 비활성화
        GameViewButtonOnOff(false);

        //MiniHudObject 잠시 숨기기
        sMainHudObject.transform.SetParent(sSubGameView.transform);

        //플레이메인 스크립트 실행 멈추기
        gameObject.GetComponent<PlayMain>().enabled = false;
    }

    /// <summary>
    /// Disables only the input components: the seven EventTriggers and the pause Button stop
    /// reacting while the buttons stay visible. Passing true restores all eight.
    /// </summary>
    public void GameViewButtonOnOff(bool onoff)
    {
        sSwapItemButton.GetComponent<EventTrigger>().enabled = onoff;
        sHomeButton.GetComponent<EventTrigger>().enabled = onoff;
        sBlockShopButton.GetComponent<EventTrigger>().enabled = onoff;
        sReplyButton.GetComponent<EventTrigger>().enabled = onoff;
        sPrevButton.GetComponent<EventTrigger>().enabled = onoff;
        sInAppShopButton.GetComponent<EventTrigger>().enabled = onoff;
        sShopButton.GetComponent<EventTrigger>().enabled = onoff;
        sPauseButton.GetComponent<Button>().enabled = onoff;
    }

    //미니 사이즈 블럭 보여주기
    public void ShowMiniBlock()
    {
        // The main canvas drops to the Background layer and the overlay moves to MiniBlock at
        // order 0. The layer order set up in the project decides what stays visible above the
        // dimmed area.
        sMainCanvas.GetComponent<Canvas>().sortingLayerName = "Background";
        sBackground.GetComponent<SpriteRenderer>().sortingLayerName = "MiniBlock";
        sBackground.GetComponent<SpriteRenderer>().sortingOrder = 0;
        Color tempColor = sBackground.GetComponent<SpriteRenderer>().color;
        tempColor.a = 0.75f;
        sBackground.GetComponent<SpriteRenderer>().color = tempColor;
        //포즈 버튼 비활성화
        GameViewButtonOnOff(false);

        // Of the five texts only the mini-block description is shown; the other Show methods each
        // leave a different single text active.
        sMiniBlockDescription.gameObject.SetActive(true);
        sPlayBlockDescription.gameObject.SetActive(false);
        sActionDescriptionText1.gameObject.SetActive(false);
        sActionDescriptionText2.gameObject.SetActive(false);
        sEnjoyPlayText.gameObject.SetActive(false);

        //플레이메인 스크립트 실행 멈추기
        gameObject.GetComponent<PlayMain>().enabled = false;
    }

    //미니 사이즈 블럭 보여주기
    public void ShowMiniBlock2()
    {
        // Same sorting, alpha and button changes as ShowMiniBlock, but all five texts are hidden,
        // including the mini-block description.
        sMainCanvas.GetComponent<Canvas>().sortingLayerName = "Background";
        sBackground.GetComponent<SpriteRenderer>().sortingLayerName = "MiniBlock";
        sBackground.GetComponent<SpriteRenderer>().sortingOrder = 0;
        Color tempColor = sBackground.GetComponent<SpriteRenderer>().color;
        tempColor.a = 0.75f;
        sBackground.GetComponent<SpriteRenderer>().color = tempColor;
        //포즈 버튼 비활성화
        GameViewButtonOnOff(false);

        sMiniBlockDescription.gameObject.SetActive(false);
        sPlayBlockDescription.gameObject.SetActive(false);
        sActionDescriptionText1.gameObject.SetActive(false);
        sActionDescriptionText2.gameObject.SetActive(false);
        sEnjoyPlayText.gameObject.SetActive(false);

        //플레이메인 스크립트 실행 멈추기
        gameObject.GetComponent<PlayMain>().enabled = false;
    }

    //플레이 블럭 보여주기
    public void ShowPlayBlock()
    {
        sMainCanvas.GetComponent<Canvas>().sortingLayerName = "Background";
        // Moves the overlay to the Block layer without setting sortingOrder, so it keeps the order
        // the previous step left (0 after ShowMiniBlock).
        sBackground.GetComponent<SpriteRenderer>().sortingLayerName = "Block";
        Color tempColor = sBackground.GetComponent<SpriteRenderer>().color;
        tempColor.a = 0.75f;
        sBackground.GetComponent<SpriteRenderer>().color = tempColor;
        //포즈 버튼 비활성화
        GameViewButtonOnOff(false);

        sMiniBlockDescription.gameObject.SetActive(false);
        sPlayBlockDescription.gameObject.SetActive(true);
        sActionDescriptionText1.gameObject.SetActive(false);
        sActionDescriptionText2.gameObject.SetActive(false);
        sEnjoyPlayText.gameObject.SetActive(false);

        //플레이메인 스크립트 실행 멈추기
        gameObject.GetComponent<PlayMain>().enabled = false;
    }

    public void ShowDescription1()
    {
        // Only swaps texts. Sorting, alpha, buttons and PlayMain stay as the preceding step set
        // them.
        sMiniBlockDescription.gameObject.SetActive(false);
        sPlayBlockDescription.gameObject.SetActive(false);
        sActionDescriptionText1.gameObject.SetActive(true);
        sActionDescriptionText2.gameObject.SetActive(false);
        sEnjoyPlayText.gameObject.SetActive(false);
    }

    public void Show1Description2()
    {
        sMiniBlockDescription.gameObject.SetActive(false);
        sPlayBlockDescription.gameObject.SetActive(false);
        sActionDescriptionText1.gameObject.SetActive(false);
        sActionDescriptionText2.gameObject.SetActive(true);
        sEnjoyPlayText.gameObject.SetActive(false);
        // Also shows the up-down arrow, which stays on until OffBlockArrowUpDown or InitGameView.
        sBlockArrowUpDown.SetActive(true);
    }

    public void Show2Description2()
    {
        sMiniBlockDescription.gameObject.SetActive(false);
        sPlayBlockDescription.gameObject.SetActive(false);
        sActionDescriptionText1.gameObject.SetActive(false);
        sActionDescriptionText2.gameObject.SetActive(true);
        sEnjoyPlayText.gameObject.SetActive(false);
        // Also shows the right-left arrow, which stays on until OffBlockRightLeft or InitGameView.
        sBlockArrowRightLeft.SetActive(true);
    }

    public void ShowEnjoyPlayText()
    {
        // The overlay goes to FrontUI at order 1, one below FaintGameView's order 2, and only the
        // enjoy-play text remains.
        sBackground.GetComponent<SpriteRenderer>().sortingLayerName = "FrontUI";
        sBackground.GetComponent<SpriteRenderer>().sortingOrder = 1;
        Color tempColor = sBackground.GetComponent<SpriteRenderer>().color;
        tempColor.a = 0.75f;
        sBackground.GetComponent<SpriteRenderer>().color = tempColor;
        sMiniBlockDescription.gameObject.SetActive(false);
        sPlayBlockDescription.gameObject.SetActive(false);
        sActionDescriptionText1.gameObject.SetActive(false);
        sActionDescriptionText2.gameObject.SetActive(false);
        sEnjoyPlayText.gameObject.SetActive(true);
    }

    //상하 화살표 보여주기
    public void ShowUpDownArrow()
    {
        // Same as Show1Description2, except that action text 2 stays hidden too.
        sMiniBlockDescription.gameObject.SetActive(false);
        sPlayBlockDescription.gameObject.SetActive(false);
        sActionDescriptionText1.gameObject.SetActive(false);
        sActionDescriptionText2.gameObject.SetActive(false);
        sEnjoyPlayText.gameObject.SetActive(false);
        sBlockArrowUpDown.SetActive(true);
    }

    //좌우 화살표 보여주기
    public void ShowRightLeft()
    {
        // Same as Show2Description2, except that action text 2 stays hidden too.
        sMiniBlockDescription.gameObject.SetActive(false);
        sPlayBlockDescription.gameObject.SetActive(false);
        sActionDescriptionText1.gameObject.SetActive(false);
        sActionDescriptionText2.gameObject.SetActive(false);
        sEnjoyPlayText.gameObject.SetActive(false);
        sBlockArrowRightLeft.SetActive(true);
    }

    public void ShowFingerAnim1()
    {
        sFingerAnimation1.SetActive(true);
    }

    public void ShowFingerAnim2()
    {
        sFingerAnimation2.SetActive(true);
    }

    /// <summary>
    /// Only resumes PlayMain; the overlay, texts and disabled buttons stay until InitGameView.
    /// </summary>
    public void PlayTutorialStage()
    {
        //플레이메인 스크립트 실행 재개
        gameObject.GetComponent<PlayMain>().enabled = true;
    }
    //ㅡㅡㅡㅡㅡㅡㅡㅡㅡㅡ--------------------------------ㅡㅡㅡㅡㅡㅡㅡㅡㅡㅡ
    
    //튜토리얼 플레이에 필요한 게임 화면을 플레이 모드 화면으로 되돌리기 위해 호출
    public void InitGameView()
    {
        // Undoes every tutorial change. The canvas goes back to FrontUI and the overlay to BackUI
        // at order 0, fully opaque. All eight buttons come back on, the texts, arrows and fingers
        // go off, PlayMain resumes, and the HUD returns under sTopBackImage.
        sMainCanvas.GetComponent<Canvas>().sortingLayerName = "FrontUI";
        sBackground.GetComponent<SpriteRenderer>().sortingLayerName = "BackUI";
        sBackground.GetComponent<SpriteRenderer>().sortingOrder = 0;
        Color tempColor = sBackground.GetComponent<SpriteRenderer>().color;
        tempColor.a = 1f;
        sBackground.GetComponent<SpriteRenderer>().color = tempColor;
        GameViewButtonOnOff(true);
        sMiniBlockDescription.gameObject.SetActive(false);
        sPlayBlockDescription.gameObject.SetActive(false);
        sActionDescriptionText1.gameObject.SetActive(false);
        sActionDescriptionText2.gameObject.SetActive(false);
        sEnjoyPlayText.gameObject.SetActive(false);
        sBlockArrowRightLeft.SetActive(false);
        sBlockArrowUpDown.SetActive(false);
        sFingerAnimation1.SetActive(false);
        sFingerAnimation2.SetActive(false);
        //플레이메인 스크립트 실행 재개
        gameObject.GetComponent<PlayMain>().enabled = true;
        //MiniHudObject 다시 보여주기
        sMainHudObject.transform.SetParent(sTopBackImage.transform);
    }

    public void SetOnSwapItemScreen()
    {
        // Dims the overlay without changing its sorting layer and moves the swap item under the
        // sub canvas. The item then renders with the sub canvas rather than with the main canvas,
        // which is pushed to Background.
        sMainCanvas.GetComponent<Canvas>().sortingLayerName = "Background";
        Color tempColor = sBackground.GetComponent<SpriteRenderer>().color;
        tempColor.a = 0.75f;
        sBackground.GetComponent<SpriteRenderer>().color = tempColor;
        sSwapItem.transform.SetParent(sSubCanvas.GetComponent<Canvas>().transform);
        // Disables the same inputs as GameViewButtonOnOff(false) except the swap item button,
        // which stays usable; PlayMain is not paused here.
        sHomeButton.GetComponent<EventTrigger>().enabled = false;
        sBlockShopButton.GetComponent<EventTrigger>().enabled = false;
        sReplyButton.GetComponent<EventTrigger>().enabled = false;
        sPrevButton.GetComponent<EventTrigger>().enabled = false;
        sInAppShopButton.GetComponent<EventTrigger>().enabled = false;
        sShopButton.GetComponent<EventTrigger>().enabled = false;
        sPauseButton.GetComponent<Button>().enabled = false;
    }

    public void SetOffSwapItemScreen()
    {
        sMainCanvas.GetComponent<Canvas>().sortingLayerName = "FrontUI";
        Color tempColor = sBackground.GetComponent<SpriteRenderer>().color;
        tempColor.a = 1f;
        sBackground.GetComponent<SpriteRenderer>().color = tempColor;
        // Puts the swap item under sGameView, shrinks its button via ScaleSwapButton(false) and
        // clears PlayMain.UseSwapItem before re-enabling the seven inputs.
        sSwapItem.transform.SetParent(sGameView.transform);
        sSwapItem.GetComponent<SwipeItem>().ScaleSwapButton(false);
        gameObject.GetComponent<PlayMain>().UseSwapItem = false;
        sHomeButton.GetComponent<EventTrigger>().enabled = true;
        sBlockShopButton.GetComponent<EventTrigger>().enabled = true;
        sReplyButton.GetComponent<EventTrigger>().enabled = true;
        sPrevButton.GetComponent<EventTrigger>().enabled = true;
        sInAppShopButton.GetComponent<EventTrigger>().enabled = true;
        sShopButton.GetComponent<EventTrigger>().enabled = true;
        sPauseButton.GetComponent<Button>().enabled = true;
    }

    public void CancelSwapBlock()
    {
        // The screen is restored before PlayMain.InitSwapBlock runs.
        SetOffSwapItemScreen();
        gameObject.GetComponent<PlayMain>().InitSwapBlock();
    }

    void Update()
    {
        
    }
}
