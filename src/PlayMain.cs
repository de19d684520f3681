/*
 * Runs one stage of a sliding-block colour puzzle in Unity. It builds a grid of block objects from
 * the current Level entry, paints them with the stage's scrambled colours, draws the target
 * pattern on a small preview board, and frames the grid with four masking strips. Each frame,
 * Update polls mouse input: a drag on a block slides that block's whole line one cell with
 * wrap-around, and while the swap item is active, two clicked blocks exchange colours instead.
 * After each move the grid is compared with the target; a match records the move count, awards
 * stars, sends analytics events and opens the success popup after timed Invoke delays, while a
 * spent time or move limit opens the failure popup. MakeLevel must run first, because it sets
 * CurrentStage, CurrentColumnRow and GameBoard, which the move, check and input methods all read,
 * and InputOk acts as a shared lock that a slide clears and Update sets again once all blocks
 * report STOP.
 */
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Setting this.enabled to false stops Update, and with it both input and the countdown; the clear
/// path, the shop button and the swap hint popup all freeze play this way. OnEnable runs again each
/// time the component is re-enabled and refreshes the level data and turn text.
/// </summary>
public class PlayMain : MonoBehaviour
{
    [SerializeField] private GameObject sBlockPrefab; //게임보드 기본 블록
    [SerializeField] private GameObject sMiniBlockPrefab; //Levelstage 이미지 보일 미니 블록
    [SerializeField] private GameObject sMaskBlockPrefab; //블록 무비이동 시 GameBoard 바깥쪽에 스폰될 블록
    /// <summary>
    /// The first index is the vertical position, counted by CurrentColumnRow.x and stored in
    /// Block.Column; the second is horizontal, counted by CurrentColumnRow.y and stored in
    /// Block.Row. Cell [i, j] is drawn at (topX + j * blockSize.x, topY - i * blockSize.y), so [0,
    /// 0] is the top-left block.
    /// </summary>
    [SerializeField] private GameObject[,] GameBoard; //실제 2차원으로 이루어진 블록 플레이판
    [SerializeField] private GameObject[,] miniBoard; //샘플 보일 2차원으로 이루어진 미니 보드

    [SerializeField] private GameObject sMiniBlockBackBoard; //샘플 보일 미니 보드 BackGround
    [SerializeField] private GameObject sGameBlockBackBoard; //게임보드 BackGround
    [SerializeField] private PagingScrollViewController sPagingScrollViewController; //levelstage 선택 ButtonController
    [SerializeField] private GameObject sInitMain; //ExtendgameControl을 포함한 각종 기능들을 가진 오브젝트
    [SerializeField] private GameObject sGameView; //stage 선택 씬 PlayScene
    [SerializeField] public GameObject sSuccessPopUp; //스테이지 클리어 팝업
    [SerializeField] public GameObject sFailurePopUp; //스테이지 실패 팝업
    [SerializeField] private float topX; // 게임블록 시작x위치
    [SerializeField] private float topY;  // 게임블록 시작y위치
    [SerializeField] public int xMargin = 20; // 게임블록간 x축 간격
    [SerializeField] public int yMargin = 40; // 게임블록간 y축 간격
    [SerializeField] public float shapeDrawTopX = 2.8f; // 미니보드블록 시작x위치
    [SerializeField] public float shapeDrawTopY = 11.0f; // 미니보드블록 시작y위치
    [SerializeField] public int shapeDrawXmargin; // 미니보드블록 x축 여백
    [SerializeField] public int blockDrawWidth = 720;

    [SerializeField] private GameObject sStageView; //stage 선택 씬 StgaeView
    [SerializeField] private Text sLevelColRowText; //보드 칸 수 표시
    [SerializeField] private GameObject sGameMain; //LevelSelectView 씬 GameMain
    /// <summary>
    /// From the positions set in CalculateMakingBlockPos, slot 0 is the strip above the grid, 1 the
    /// strip to the right, 2 the strip below and 3 the strip to the left. The slots are filled
    /// lazily the first time a board is built.
    /// </summary>
    private GameObject[] MaskingBlock = new GameObject[4]; //게임 블록필드인 PlayBoard200X200블록에 가려지는 블록
    [SerializeField] private int sTotalLevelCount;
    /// <summary>
    /// Sets how many sprites ChangeBlockType and ChangePlayBlockType load per block type; array
    /// slot i receives the file numbered i + 1.
    /// </summary>
    [SerializeField] private int sBlockCount = 17; // 블록수
    /// <summary>
    /// Both positions are in world space. A slide is judged on the 2D distance between them, so any
    /// difference in z does not matter.
    /// </summary>
    private Vector3 startPos = Vector3.zero;
    private Vector3 endPos = Vector3.zero;
    public float currentBlockScale = 0.0f;
    private bool mouseClick = false;
    /// <summary>
    /// Holds the block under the pointer at press time; MouseMove reads its Column or Row to pick
    /// the line to slide, and a release clears it.
    /// </summary>
    private GameObject clickObject;
    /// <summary>
    /// Counts the slides made in the current attempt. It is reset by setMadeCount(0) in MakeLevel,
    /// and on a clear it becomes the stored move count and the basis for stars.
    /// </summary>
    private int madeCount = 0;

    /// <summary>
    /// x holds the level's column value and is the length of GameBoard's first dimension; y holds
    /// its row value and is the length of the second. For example, a level with column 3 and row 4
    /// gives a board of 3 lines with 4 blocks each.
    /// </summary>
    public Vector2 CurrentColumnRow = Vector2.zero;
    public List<Level> levelDatas = new List<Level>();
    private int currentBlockType;

    /// <summary>
    /// The block type number and "/block_N" are appended to this path, so type 2, sprite 1 loads
    /// "BlockImages/block_type_2/block_1" from Resources.
    /// </summary>
    private string blockImagePath = "BlockImages/block_type_";
    /// <summary>
    /// MouseMove clears this when a slide starts and MatchCheck clears it when a swap is checked;
    /// Update sets it again on any frame where every block is in STOP.
    /// </summary>
    private bool inputOk = true;
    private int prevStage;
    private int currentStage;
    private int currentLevel;
    private bool stopCheck;
    /// <summary>
    /// This is the minimum world-space drag length before a slide fires. With the default of 0.5, a
    /// drag of 0.4 units does nothing and one of 0.6 units moves a line.
    /// </summary>
    public float moveDistance = 0.5f;
    private int totalStageCount;
    private int useSwapItemCount;
    private int stageClearTotalMoveCount;
    private int stageClearReplyCount;
    /// <summary>
    /// Holds the world size of one game block, set in MakeBoard. The rolling methods read it to
    /// place a wrapped block one cell outside the grid.
    /// </summary>
    private Vector2 blockSize;

    [SerializeField] private Text sTurnCountText; //TurnCount 표시(남은 TurnCount)
    [SerializeField] private GameObject sTurnCountEffect; // Turn Count 사용 Effect
    [SerializeField] private GameObject sTurnCountWarningWindow; //턴 수가 0일 때 발생하는 충전 권유 경고창
    [SerializeField] private GameObject sBlockShopView; //블록 상점
    [SerializeField] private GameObject sFingerAnimation1; //튜토리얼
    [SerializeField] private GameObject sFingerAnimation2; //튜토리얼
    [SerializeField] private GameObject sFingerAnimation3; //튜토리얼
    [SerializeField] private GameObject sStageCompleteEffect; // StageComplete Effect
    [SerializeField] private GameObject sSubGameView; //MenuButtons
    [SerializeField] private GameObject sPlayTime; //PlayTimeCount
    private bool firstPlayStage = false;

    [SerializeField] private int sGiveStar = 5;

    private int gameMode = 0; //모드 0:Normal, 1: timeLimit, 2: moveLimit
    private int gameModeValue = 0; //gameMode가 1이면 timelimit(초), gameMode가 2면 movelimit
    private int shuffleCount;
    private bool IsStartTime = false; //true면 Time 카운트 다운 진행, false면 멈춤.
    [SerializeField] GameObject sModeValueDisplay;

    /// <summary>
    /// In modes other than 1 and 2, both limits are kept at 1 and are never reduced. That lets them
    /// pass MouseMove's timeLimit &gt;= 0.9 and moveLimit &gt;= 1 test for the whole stage.
    /// </summary>
    private float timeLimit = 1.0f; //timemode
    private int moveLimit = 1; //movemode 

    //최종 힌트 버튼을 누른 후 이동량 세팅
    [SerializeField] GameObject sMoveCountDisplay;

    [SerializeField] GameObject sPrevButton;
    [SerializeField] GameObject sTitleButton;
    [SerializeField] GameObject sShopButton;
    [SerializeField] GameObject sReplyButton;
    [SerializeField] GameObject sInAppShopButton;
    [SerializeField] GameObject sSwapBlockButton;
    [SerializeField] GameObject sMoveCountDisplayButton;
    [SerializeField] GameObject sPauseButton;
    [SerializeField] GameObject sLevelClearEndingView;
    [SerializeField] GameObject sGameModeEffect;

    /// <summary>
    /// This is true while the swap item is active; MouseMode then sends clicks to SwapItemMousePlay
    /// instead of sliding. DisableSwapItem clears it 0.5 s after a swap is checked.
    /// </summary>
    private bool useSwapItem = false;
    /// <summary>
    /// These hold the first and second picked cells of a swap. InitSwapBlock sets both back to null
    /// after SwapBlock has exchanged their colours.
    /// </summary>
    private GameObject SwapBlock1;
    private GameObject SwapBlock2;

    /// <summary>
    /// This is set when the second block is picked, so further presses are ignored until
    /// DisableSwapItem clears it after the swap has been checked.
    /// </summary>
    private bool isSwapping = false;
    private int TutorialValue = 0;

    [SerializeField] private GameObject sSwapBlockItemInfo;//조각 선택권 사용법 알려주는 팝업

    [SerializeField] private GameObject sBackGround;
    [SerializeField] private GameObject sAdObject;

    /// <summary>
    /// This limits the swap-item hint popup to once per attempt; MakeLevel sets it back to true.
    /// </summary>
    private bool FlagShowsSwapBlockItemInfoPopUp = true;

    public int TotalLevelCount
    {
        get {
            return this.sTotalLevelCount;
        }
    }

    public GameObject[,] MiniBoard
    {
        get {
            return this.miniBoard;
        }
    }

    public int CurrentBlockType
    {
        get {
            return this.currentBlockType;
        }
        set {
            this.currentBlockType = value;
        }
    }

    /// <summary>
    /// MakeLevel copies CurrentStage here before overwriting it, and a clear copies it here too.
    /// initBoard passes this value to the board-clearing methods.
    /// </summary>
    public int PrevStage
    {
        get {
            return prevStage;
        }
        set {
            prevStage = value;
        }
    }

    public int CurrentStage
    {
        get {
            return currentStage;
        }
        set {
            currentStage = value;
        }
    }

    public int CurrentLevel
    {
        get {
            return currentLevel;
        }
        set {
            currentLevel = value;
        }
    }

    public bool StopCheck
    {
        get {
            return this.stopCheck;
        }
        set {
            this.stopCheck = value;
        }
    }

    public bool InputOk
    {
        get {
            return inputOk;
        }
        set {
            this.inputOk = value;
        }
    }

    public int TotalStageCount
    {
        get {
            return totalStageCount;
        }

        set {
            totalStageCount = value;
        }
    }

    public int UseSwapItemCount
    {
        get {
            return useSwapItemCount;
        }

        set {
            useSwapItemCount = value;
        }
    }

    public int StageClearTotalMoveCount
    {
        get {
            return this.stageClearTotalMoveCount;
        }

        set {
            this.stageClearTotalMoveCount = value;
        }
    }

    public int StageClearReplyCount
    {
        get {
            return this.stageClearReplyCount;
        }

        set {
            this.stageClearReplyCount = value;
        }
    }
    public bool FirstPlayStage
    {
        get {
            return firstPlayStage;
        }

        set {
            firstPlayStage = value;
        }
    }
    /// <summary>
    /// The mode comes from the level data. Mode 1 counts GameModeValue seconds down in Update, mode
    /// 2 allows GameModeValue slides, and mode 0 has no limit.
    /// </summary>
    public int GameMode {
        get {
            return gameMode;
        }

        set {
            gameMode = value;
        }
    }

    public int GameModeValue {
        get {
            return gameModeValue;
        }

        set {
            gameModeValue = value;
        }
    }

    /// <summary>
    /// This is loaded from the level's rotateCount, the same value GetCurrentStageTargetMove
    /// returns as the target move count for stars.
    /// </summary>
    public int ShuffleCount {
        get {
            return shuffleCount;
        }

        set {
            shuffleCount = value;
        }
    }

    public bool UseSwapItem {
        get {
            return useSwapItem;
        }

        set {
            useSwapItem = value;
        }
    }

    public bool IsSwapping {
        get {
            return isSwapping;
        }

        set {
            isSwapping = value;
        }
    }

    /// <summary>
    /// Reads the starting stage from StageViewController and zeroes the per-stage statistics that
    /// the clear analytics report. This must happen before the first clear, because those counters
    /// are only incremented elsewhere.
    /// </summary>
    private void Awake()
    {
        CurrentStage = sStageView.GetComponent<StageViewController>().CurrentPlayStage;
        UseSwapItemCount = 0;
        StageClearTotalMoveCount = 0;
        stageClearReplyCount = 0;
    }

    /// <summary>
    /// Refreshes the block skin, level index, level list and remaining-turn text every time the
    /// component is enabled, then shows both board backgrounds.
    /// </summary>
    private void OnEnable()
    {
        sBackGround.SetActive(true);
        currentBlockType = Singleton<GameDataPlayControl>.Instance.CurrentBlockType;
        CurrentLevel = sStageView.GetComponent<StageViewController>().CurrentLevel;
        levelDatas = sStageView.GetComponent<StageViewController>().LevelDatas;

        sTurnCountText.text = Singleton<GameDataPlayControl>.Instance.TurnCount.ToString();

        ShowBlockBoard();
    }

    /// <summary>
    /// Returns the level's rotateCount for the current stage. RewardStar uses it as the best move
    /// count, and MouseMove uses it as the threshold for the swap hint.
    /// </summary>
    public int GetCurrentStageTargetMove() {
        return levelDatas[CurrentStage].rotateCount;
    }

    /// <summary>
    /// Only the EventTrigger components of the seven menu buttons and the Button component of the
    /// pause button are toggled, so the buttons stay visible while they ignore input.
    /// </summary>
    public void GameViewButtonOnOff(bool onoff) {
        this.sPrevButton.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = onoff;
        this.sTitleButton.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = onoff;
        this.sShopButton.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = onoff;
        this.sReplyButton.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = onoff;
        this.sInAppShopButton.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = onoff;
        this.sSwapBlockButton.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = onoff;
        this.sMoveCountDisplayButton.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = onoff;

        this.sPauseButton.GetComponent<Button>().enabled = onoff;

    }
    //stage clear 시 마스크 삭제를 위해 만듬.
    public void DestroyMaskingBlock()
    {
        // Destroyed entries stay in the array. Once Unity has finished destroying them they
        // compare equal to null, so the next CalculateMakingBlockPos makes new strips.
        foreach(GameObject item in MaskingBlock) {
            if (item != null)
            {
                Destroy(item);
            }
        }
    }

    //Helpview에서 애니메이션 그러줄 때 가려주기 위해 만듬. destroy가 아닌 disable 임.
    public void DisableMakingBlock()
    {
        // Leaves the strips alive so that EnableMakingBlock can show the same objects again; null
        // slots are skipped.
        foreach (GameObject item in MaskingBlock)
        {
            if (item != null)
            {
                item.SetActive(false);
            }
        }
    }

    //Helpview에서 애니메이션 그러줄 때 가려주기 위해 만듬. destroy가 아닌 disable 임.
    public void EnableMakingBlock()
    {
        foreach (GameObject item in MaskingBlock)
        {
            if (item != null)
            {
                item.SetActive(true);
            }
        }
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Destroys the cells of both boards over the current CurrentColumnRow size but keeps the
    /// arrays. Both boards are built from the same level's column and row values, so one size
    /// covers both.
    /// </summary>
    public void initMiniGameBoard()
    {
        for (int i = 0; i < CurrentColumnRow.x; i++)
        {
            for (int j = 0; j < CurrentColumnRow.y; j++)
            {
                if (miniBoard[i, j] != null)
                {
                    Destroy(miniBoard[i, j]);
                }
                if (GameBoard[i, j] != null)
                {
                    Destroy(GameBoard[i, j]);
                }
            }
        }
    }

    /// <summary>
    /// Plays the click sound, hides the play view, destroys both boards and asks GameMain to open
    /// the stage scroll view.
    /// </summary>
    public void StageSelectMenuButtonOnClick()
    {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        sGameView.SetActive(false);
        initBoard();
        sGameMain.GetComponent<GameMain>().ScrollViewOpen();
        Debug.Log("StageSelectMenuButtonOnClick");
    }

    public void ShopMenuButtonOnClick()
    {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        // Disabling the component stops Update, so no drag or countdown runs while the shop is
        // open; re-enabling it later runs OnEnable again.
        this.enabled = false;

        sBlockShopView.SetActive(true);
    }

    public void TurnCountWarningWindowOff()
    {
        sTurnCountWarningWindow.SetActive(false);
    }

    public void ShowBlockBoard()
    {
        sGameBlockBackBoard.SetActive(true);
        sMiniBlockBackBoard.SetActive(true);
    }

    /// <summary>
    /// Each background is null-checked before it is hidden, so this can run after either object has
    /// been destroyed.
    /// </summary>
    public void hideBlockBoard()
    {
        if (sGameBlockBackBoard != null) {
            sGameBlockBackBoard.SetActive(false);
        }
        if (sMiniBlockBackBoard != null)
        {
            sMiniBlockBackBoard.SetActive(false);
        }
    }
    public void OnCllickCellButton(GameObject obj)
    {
        Debug.Log("StageNum = " + obj.GetComponent<StageCell>().StageNum);
        Debug.Log("Beginning " + obj.name);
    }

    /// <summary>
    /// Game board first, then mini board; both methods only destroy existing blocks and set their
    /// array to null.
    /// </summary>
    public void initBoard()
    {
        InitGameBoard(PrevStage);
        InitMiniBoard(PrevStage);
    }

    public void InitMaskingBlock()
    {
        foreach (GameObject item in MaskingBlock)
        {
            if (item != null)
            {
                Destroy(item);
            }
        }
    }
    /// <summary>
    /// Stops Update first, then destroys both boards and the masking strips. After this call,
    /// nothing can be played until MakeLevel builds a new stage.
    /// </summary>
    public void InitPlayObject()
    {
        Debug.Log("InitPlayObject()");
        this.enabled = false;

        InitMiniBoard(CurrentStage);
        InitGameBoard(CurrentStage);
        DestroyMaskingBlock();
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// This writes the scale of the mask prefab itself, so every strip instantiated from it
    /// afterwards starts with this scale.
    /// </summary>
    private void SetMaskBlockScale(float scale)
    {
        sMaskBlockPrefab.transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// Works out the same value as BlockSize(sBlockPrefab): sprite pixels divided by pixels per
    /// unit, times the prefab's lossy scale.
    /// </summary>
    private Vector2 DrawBlockSize()
    {
        Vector2 imageSize = this.sBlockPrefab.GetComponent<SpriteRenderer>().sprite.rect.size;
        Vector2 origin_unit = imageSize / sBlockPrefab.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;

        origin_unit.x *= this.sBlockPrefab.transform.lossyScale.x;
        origin_unit.y *= this.sBlockPrefab.transform.lossyScale.y;

        return origin_unit;
    }

    //borad의 스테이지마다 유니크한 colcount, rowCount에 따라 
    //maksingblock의 위치, 스케일이 바뀌어야한다.
    private void CalculateMakingBlockPos(Vector2 blockSize)
    {
        // These are the centres of the four corner blocks: [0] top-left, [1] top-right, [2]
        // bottom-left and [3] bottom-right. GameBoard must already be filled, because indexes x -
        // 1 and y - 1 are read.
        Vector2[] borderPoints = new Vector2[4];
        borderPoints[0] = GameBoard[0, 0].transform.position;
        borderPoints[1] = GameBoard[0, (int)CurrentColumnRow.y - 1].transform.position;

        borderPoints[2] = GameBoard[(int)CurrentColumnRow.x - 1, 0].transform.position;
        borderPoints[3] = GameBoard[(int)CurrentColumnRow.x - 1, (int)CurrentColumnRow.y - 1].transform.position;

        #region Scale

        // Strips that already exist are reused; only missing or destroyed slots are instantiated
        // again.
        for (int i = 0; i < 4; i++)
        {
            if (MaskingBlock[i] == null)
            {
                MaskingBlock[i] = Instantiate(sMaskBlockPrefab);
                MaskingBlock[i].name = string.Format("MaskingBlock[{0}]", i);
            }
        }

        // The top and bottom strips are 10 by 2 in local scale and the side strips 2 by 10; the
        // position maths below uses half of these scale values as the strips' half thickness.
        MaskingBlock[0].transform.localScale = new Vector3(10.0f, 2.0f, 1.0f);
        MaskingBlock[1].transform.localScale = new Vector3(2.0f, 10.0f, 1.0f);
        MaskingBlock[2].transform.localScale = new Vector3(10.0f, 2.0f, 1.0f);
        MaskingBlock[3].transform.localScale = new Vector3(2.0f, 10.0f, 1.0f);

        #endregion Scale

        #region Position

        // Trace for a row of 4 blocks, a block width of 1.0 and a top-left centre at x = 0.5: 1.0
        // * 6 / 2 + 0.5 - 2.0 = 1.5. The y value is half a block plus half the strip height above
        // the top row.
        float orign_Point0_PosX = blockSize.x * (CurrentColumnRow.y + 2) / 2.0f + borderPoints[0].x - (blockSize.x * 2.0f);
        float orign_Point0_PosY = borderPoints[0].y + blockSize.y / 2.0f + MaskingBlock[0].transform.localScale.y / 2.0f;

        // The right strip sits half a block plus half its width to the right of the top-right
        // block. Its y uses the same column-count formula as the left strip, so both side strips
        // share one height.
        float orign_Point1_PosX = borderPoints[1].x + blockSize.x / 2.0f + MaskingBlock[1].transform.localScale.x / 2.0f;
        float orign_Point1_PosY = borderPoints[1].y - blockSize.y * (CurrentColumnRow.x + 2) / 2.0f + (blockSize.y * 2.0f);

        float orign_Point2_PosX = blockSize.x * (CurrentColumnRow.y + 2) / 2.0f + borderPoints[0].x - (blockSize.x * 2.0f);
        // The bottom strip uses the top strip's x and sits half a block plus half its height below
        // the bottom-left block.
        float orign_Point2_PosY = borderPoints[2].y - blockSize.y / 2.0f - MaskingBlock[2].transform.localScale.y / 2.0f;

        // The left strip sits half a block plus half its width to the left of the top-left block,
        // mirroring the right strip.
        float orign_Point3_PosX = borderPoints[0].x - blockSize.x / 2.0f - MaskingBlock[3].transform.localScale.x / 2.0f;
        float orign_Point3_PosY = borderPoints[1].y - blockSize.y * (CurrentColumnRow.x + 2) / 2.0f + blockSize.y * 2.0f;

        // All four strips are placed at z = 1, while the blocks, positioned from Vector2 values,
        // are at z = 0.
        MaskingBlock[0].transform.position = new Vector3(orign_Point0_PosX, orign_Point0_PosY, 1f);
        MaskingBlock[1].transform.position = new Vector3(orign_Point1_PosX, orign_Point1_PosY, 1f);
        MaskingBlock[2].transform.position = new Vector3(orign_Point2_PosX, orign_Point2_PosY, 1f);
        MaskingBlock[3].transform.position = new Vector3(orign_Point3_PosX, orign_Point3_PosY, 1f);

        #endregion Position
    }

    /// <summary>
    /// Picks the mini board's start point and margin from a fixed table keyed on the exact
    /// column-by-row pair. Any pair not listed falls to the last branch, so a new board size needs
    /// its own branch if it should not use those fallback values.
    /// </summary>
    private void SetMiniBlockPosition()
    {
        // LevelSelectScene 미니보드 위치 조절
        if (CurrentColumnRow.x == 1 && CurrentColumnRow.y == 3)
        {
            shapeDrawTopX = 3.23f;
            shapeDrawTopY = 9.92f;
            shapeDrawXmargin = 328;
        }
        else if (CurrentColumnRow.x == 3 && CurrentColumnRow.y == 1)
        {
            shapeDrawTopX = 3.61f;
            shapeDrawTopY = 10.2f;
            shapeDrawXmargin = 328;
        }
        else if (CurrentColumnRow.x == 2 && CurrentColumnRow.y == 2)
        {
            shapeDrawTopX = 3.42f;
            shapeDrawTopY = 10.06f;
            shapeDrawXmargin = 328;
        }
        else if (CurrentColumnRow.x == 2 && CurrentColumnRow.y == 3)
        {
            shapeDrawTopX = 3.197f;
            shapeDrawTopY = 10.044f;
            shapeDrawXmargin = 312;
        }
        else if (CurrentColumnRow.x == 3 && CurrentColumnRow.y == 2)
        {
            shapeDrawTopX = 3.42f;
            shapeDrawTopY = 10.24f;
            shapeDrawXmargin = 328;
        }
        else if (CurrentColumnRow.x == 3 && CurrentColumnRow.y == 3)
        {
            shapeDrawTopX = 3.22f;
            shapeDrawTopY = 10.24f;
            shapeDrawXmargin = 312;
        }
        else if (CurrentColumnRow.x == 3 && CurrentColumnRow.y == 4)
        {
            shapeDrawTopX = 3.00f;
            shapeDrawTopY = 10.20f;
            shapeDrawXmargin = 296;
        }
        else if (CurrentColumnRow.x == 4 && CurrentColumnRow.y == 3)
        {
            shapeDrawTopX = 3.22f;
            shapeDrawTopY = 10.41f;
            shapeDrawXmargin = 312;
        }
        else if (CurrentColumnRow.x == 4 && CurrentColumnRow.y == 4)
        {
            shapeDrawTopX = 3.027f;
            shapeDrawTopY = 10.4f;
            shapeDrawXmargin = 296;
        }
        else if (CurrentColumnRow.x == 4 && CurrentColumnRow.y == 5)
        {
            shapeDrawTopX = 2.823f;
            shapeDrawTopY = 10.391f;
            shapeDrawXmargin = 280;
        }
        else if (CurrentColumnRow.x == 5 && CurrentColumnRow.y == 4)
        {
            shapeDrawTopX = 3.011f;
            shapeDrawTopY = 10.585f;
            shapeDrawXmargin = 296;
        }
        else if (CurrentColumnRow.x == 5 && CurrentColumnRow.y == 5)
        {
            shapeDrawTopX = 2.819f;
            shapeDrawTopY = 10.59f;
            shapeDrawXmargin = 280;
        }
        else if (CurrentColumnRow.x == 6 && CurrentColumnRow.y == 6)
        {
            shapeDrawTopX = 2.73f; // 블록 개수에 따라 왼쪽 크기가 바뀜.
            shapeDrawTopY = 9.49f; // 블록 개수에 따라 y축 조정.
            shapeDrawXmargin = 260;
        }
        else if (CurrentColumnRow.x == 8 && CurrentColumnRow.y == 8)
        {
            shapeDrawTopX = 2.68f; // 블록 개수에 따라 왼쪽 크기가 바뀜.
            shapeDrawTopY = 10.29f; // 블록 개수에 따라 y축 조정.
            shapeDrawXmargin = 260;
        }
        else if (CurrentColumnRow.x == 10 && CurrentColumnRow.y == 10)
        {
            shapeDrawTopX = 2.68f; // 블록 개수에 따라 왼쪽 크기가 바뀜.
            shapeDrawTopY = 10.29f; // 블록 개수에 따라 y축 조정.
            shapeDrawXmargin = 260;
        }
        else
        {
            shapeDrawTopX = 2.45f; // 블록 개수에 따라 왼쪽 크기가 바뀜.
            shapeDrawTopY = 10.29f; // 블록 개수에 따라 y축 조정.
            shapeDrawXmargin = 230;
        }

        // The mini background is placed and sized the same way for every board shape; only the
        // blocks drawn on it move.
        sMiniBlockBackBoard.transform.position = new Vector2(3.58f, 9.82f);
        sMiniBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(2.25f, 2.25f);
    }

    /// <summary>
    /// Picks margins, top y and, for shapes up to 5 by 5, the game background's position and size
    /// for the exact column-by-row pair. The 6x6, 8x8, 10x10 and fallback branches do not touch the
    /// background, so it keeps whatever transform and size it had last.
    /// </summary>
    private void SetBlockPosition()
    {
        // PlayScene 게임보드 위치 조절
        if (CurrentColumnRow.x == 1 && CurrentColumnRow.y == 3)
        {
            xMargin = 210;
            yMargin = 50;
            topY = 5.95f;

            sGameBlockBackBoard.transform.position = new Vector2(3.60f, 5.93f);
            sGameBlockBackBoard.transform.localScale = new Vector2(1.0f, 1.0f);
            sGameBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(3.3f, 1.35f);
        }
        else if (CurrentColumnRow.x == 3 && CurrentColumnRow.y == 1)
        {
            xMargin = 310;
            yMargin = 30;
            topY = 6.93f;

            sGameBlockBackBoard.transform.position = new Vector2(3.60f, 5.93f);
            sGameBlockBackBoard.transform.localScale = new Vector2(1.0f, 1.0f);
            sGameBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(1.4f, 3.3f);
        }
        else if (CurrentColumnRow.x == 2 && CurrentColumnRow.y == 2)
        {
            xMargin = 260;
            yMargin = 50;
            topY = 6.48f;

            sGameBlockBackBoard.transform.position = new Vector2(3.60f, 5.97f);
            sGameBlockBackBoard.transform.localScale = new Vector2(1.0f, 1.0f);
            sGameBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(2.23f, 2.25f);
        }
        else if (CurrentColumnRow.x == 2 && CurrentColumnRow.y == 3)
        {
            xMargin = 210;
            yMargin = 50;
            topY = 6.35f;

            sGameBlockBackBoard.transform.position = new Vector2(3.597f, 5.85f);
            sGameBlockBackBoard.transform.localScale = new Vector2(1.0f, 1.0f);
            sGameBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(3.3f, 2.25f);
        }
        else if (CurrentColumnRow.x == 3 && CurrentColumnRow.y == 2)
        {
            xMargin = 260;
            yMargin = 50;
            topY = 6.93f;

            sGameBlockBackBoard.transform.position = new Vector2(3.60f, 5.92f);
            sGameBlockBackBoard.transform.localScale = new Vector2(1.0f, 1.0f);
            sGameBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(2.25f, 3.3f);
        }
        else if (CurrentColumnRow.x == 3 && CurrentColumnRow.y == 3)
        {
            xMargin = 210;
            yMargin = 50;
            topY = 6.94f;

            sGameBlockBackBoard.transform.position = new Vector2(3.60f, 5.93f);
            sGameBlockBackBoard.transform.localScale = new Vector2(1.0f, 1.0f);
            sGameBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(3.3f, 3.3f);
        }
        else if (CurrentColumnRow.x == 3 && CurrentColumnRow.y == 4)
        {
            xMargin = 160;
            yMargin = 50;
            topY = 7.02f;

            sGameBlockBackBoard.transform.position = new Vector2(3.60f, 6.01f);
            sGameBlockBackBoard.transform.localScale = new Vector2(1.0f, 1.0f);
            sGameBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(4.35f, 3.3f);
        }
        else if (CurrentColumnRow.x == 4 && CurrentColumnRow.y == 3)
        {
            xMargin = 210;
            yMargin = 50;
            topY = 7.20f;

            sGameBlockBackBoard.transform.position = new Vector2(3.60f, 5.7f);
            sGameBlockBackBoard.transform.localScale = new Vector2(1.0f, 1.0f);
            sGameBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(3.3f, 4.35f);
        }
        else if (CurrentColumnRow.x == 4 && CurrentColumnRow.y == 4)
        {
            xMargin = 160;
            yMargin = 50;
            topY = 7.23f;

            sGameBlockBackBoard.transform.position = new Vector2(3.60f, 5.73f);
            sGameBlockBackBoard.transform.localScale = new Vector2(1.0f, 1.0f);
            sGameBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(4.35f, 4.35f);
        }
        else if (CurrentColumnRow.x == 4 && CurrentColumnRow.y == 5)
        {
            xMargin = 110;
            yMargin = 50;
            topY = 7.26f;

            sGameBlockBackBoard.transform.position = new Vector2(3.60f, 5.75f);
            sGameBlockBackBoard.transform.localScale = new Vector2(1.0f, 1.0f);
            sGameBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(5.3f, 4.3f);
        }
        else if (CurrentColumnRow.x == 5 && CurrentColumnRow.y == 4)
        {
            xMargin = 160;
            yMargin = 50;
            topY = 7.59f;

            sGameBlockBackBoard.transform.position = new Vector2(3.60f, 5.59f);
            sGameBlockBackBoard.transform.localScale = new Vector2(1.0f, 1.0f);
            sGameBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(4.3f, 5.3f);
        }
        else if (CurrentColumnRow.x == 5 && CurrentColumnRow.y == 5)
        {
            xMargin = 110;
            yMargin = 50;
            topY = 7.66f;

            sGameBlockBackBoard.transform.position = new Vector2(3.60f, 5.65f);
            sGameBlockBackBoard.transform.localScale = new Vector2(1.0f, 1.0f);
            sGameBlockBackBoard.GetComponent<SpriteRenderer>().size = new Vector2(5.3f, 5.3f);
        }
        else if (CurrentColumnRow.x == 6 && CurrentColumnRow.y == 6)
        {
            // Only the margins and topY change here; the background keeps its earlier placement.
            xMargin = 50;
            yMargin = 50;
            topY = 6.7f;
        }
        else if (CurrentColumnRow.x == 8 && CurrentColumnRow.y == 8)
        {
            xMargin = 50;
            yMargin = 50;
            topY = 6.8f;
        }
        else if (CurrentColumnRow.x == 10 && CurrentColumnRow.y == 10)
        {
            xMargin = 50;
            yMargin = 50;
            topY = 6.9f;
        }
        else
        {
            xMargin = 50;
            yMargin = 50;
            topY = 6.7f;
        }
    }

    /// <summary>
    /// Rebuilds the preview of the target pattern for CurrentStage. It must run after CurrentStage
    /// is set, because both its size and its colours are read from that level.
    /// </summary>
    public void MakeMiniBoard()
    {
        float blockScale = 0.0f;

        // Any earlier preview is destroyed first, so repeated calls do not stack blocks.
        if (miniBoard != null)
        {
            InitMiniBoard(PrevStage);
        }

        int colCount = levelDatas[CurrentStage].column;
        int rowCount = levelDatas[CurrentStage].row;

        Vector2 colrow = new Vector2(colCount, rowCount);
        miniBoard = new GameObject[colCount, rowCount];

        Vector2 createPos = Vector2.zero;
        Vector2 imageSize = Vector2.zero;

        SetMiniBlockPosition();

        blockScale = 1.0f;

        // The mini prefab's x and y scale are forced to 1 before its world size is measured, so
        // nBlockSize reflects an unscaled block.
        if (sMiniBlockPrefab != null)
        {
            Vector3 prefabScale = sMiniBlockPrefab.transform.localScale;
            prefabScale.x = blockScale;
            prefabScale.y = blockScale;
            sMiniBlockPrefab.transform.localScale = prefabScale;
        }

        if (sBlockPrefab != null)
        {
            imageSize = sMiniBlockPrefab.GetComponent<SpriteRenderer>().sprite.rect.size;
        }

        Vector2 nBlockSize = BlockSize(sMiniBlockPrefab);
        // topX is shared with MakeBoard, which sets it again before it is used there; the mini
        // blocks themselves are positioned from shapeDrawTopX.
        topX = (float)(shapeDrawXmargin * 0.01 + nBlockSize.x / 2.0f);

        // The same layout as the game board: the outer index steps down by one block height and
        // the inner index steps right by one block width from (shapeDrawTopX, shapeDrawTopY).
        for (int row = 0; row < colrow.x; row++)
        {
            for (int column = 0; column < colrow.y; column++)
            {
                miniBoard[row, column] = Instantiate(sMiniBlockPrefab);

                createPos.x = shapeDrawTopX + (column) * nBlockSize.x;
                createPos.y = shapeDrawTopY - (row) * nBlockSize.y;

                miniBoard[row, column].transform.position = createPos;

                miniBoard[row, column].GetComponent<Block>().Row = column;
                miniBoard[row, column].GetComponent<Block>().Column = row;
                // The flat index is outer * rowCount + inner. For a 3 by 4 level, cell [1, 2]
                // reads blockData[6], the same entry CompleteShape compares against that game
                // cell.
                miniBoard[row, column].GetComponent<Block>().CurrentColor = (BlockColor)levelDatas[CurrentStage].blockData[(row * rowCount) + column].color;

                miniBoard[row, column].name = string.Format("miniblock[{0}, {1}]", row, column);
            }
        }
    }

    /// <summary>
    /// Destroys every preview block and nulls the array. The stage argument does not change what is
    /// removed.
    /// </summary>
    private void InitMiniBoard(int stageNum)
    {
        if (miniBoard != null)
        {
            foreach (GameObject item in miniBoard)
            {
                Destroy(item);
            }

            miniBoard = null;
        }
    }

    /// <summary>
    /// Destroys every game block and nulls GameBoard, which CheckMoveBlocksStatus and Update treat
    /// as there being no board.
    /// </summary>
    private void InitGameBoard(int stageNum)
    {
        if (GameBoard != null)
        {
            foreach (GameObject item in GameBoard)
            {
                Destroy(item);
            }

            GameBoard = null;
        }
    }

    /// <summary>
    /// Rebuilds the current stage from scratch: new grid, scrambled colours, move count 0. It also
    /// counts the replay for the clear analytics.
    /// </summary>
    public void RePlayButtonOnClick()
    {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        MakeLevel(CurrentStage);

        Debug.Log("RePlayButtonOnClick");
        StageClearReplyCount++;
    }
    
    private void PrepareGameMode(int modeType) {

    }
    
    /// <summary>
    /// Builds a stage: it resets per-attempt state, sets up the mode display and limits, builds the
    /// game board and preview, and starts the play timer. Every play path depends on the
    /// CurrentStage and CurrentColumnRow values set here.
    /// </summary>
    public void MakeLevel(int stageNum)
    {
        // The level-start event is sent only when stage 0 is opened and the level's
        // completed-stage value is still 0 or lower.
        if (stageNum == 0 && Singleton<GameDataPlayControl>.Instance.GetCompleteStage(CurrentLevel) <= 0)
        {
            sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsLevelStart(CurrentLevel);
        }

        Vector3 setScale = Vector3.zero;
        UseSwapItemCount = 0;
        IsStartTime = false;
        sSuccessPopUp.SetActive(false);
        FlagShowsSwapBlockItemInfoPopUp = true;
        // Levels 0 and below start a tutorial animation on stages 0, 1 and 2, picked by trigger
        // name.
        if (CurrentLevel <= 0 && stageNum == 0)
        {
            sSubGameView.SetActive(true);
            sSubGameView.GetComponent<Animator>().SetTrigger("Tutorial1");
        }
        else if (CurrentLevel <= 0 && stageNum == 1)
        {
            sSubGameView.SetActive(true);
            sSubGameView.GetComponent<Animator>().SetTrigger("Tutorial2");
        }
        else if (CurrentLevel <= 0 && stageNum == 2)
        {
            sSubGameView.SetActive(true);
            sSubGameView.GetComponent<Animator>().SetTrigger("Tutorial3");
        }

        sGameView.SetActive(true);
        // StageCount is one-based, so stage index 0 is shown as 1.
        GetComponent<GameMain>().StageCount = stageNum + 1;   
        this.levelDatas = sStageView.GetComponent<StageViewController>().LevelDatas;

        // The previous stage must be copied before CurrentStage is overwritten, because PrevStage
        // is what initBoard clears later.
        PrevStage = CurrentStage;
        CurrentStage = stageNum;

        //get level mode - stage
        GameMode = levelDatas[stageNum].mode;
        GameModeValue = levelDatas[stageNum].modeValue;
        ShuffleCount = levelDatas[stageNum].rotateCount;
        

        // A mode value other than 0, 1 or 2 matches no branch, so the displays and limits stay as
        // the previous stage left them.
        if (GameMode == 0)
        {
            sMoveCountDisplay.SetActive(true);
            sModeValueDisplay.SetActive(false);
            sGameMain.GetComponent<GameMain>().TurnCount = 0;
            // Setting both limits to 1 lets MouseMove's limit test pass for the whole stage, since
            // only modes 1 and 2 reduce them.
            timeLimit = 1;
            moveLimit = 1;
        }
        else if (GameMode == 1)
        {
            sMoveCountDisplay.SetActive(false);
            sModeValueDisplay.SetActive(true);
            sModeValueDisplay.transform.Find("ModeText").gameObject.GetComponent<Text>().text = "Limit Time:";
            sModeValueDisplay.transform.Find("ModeValueText").gameObject.GetComponent<Text>().text = GameModeValue.ToString();
            // The countdown does not start here; GameModeEffectEnd sets IsStartTime once the mode
            // effect ends.
            timeLimit = GameModeValue;
            moveLimit = 1;
        }
        else if (GameMode == 2)
        {
            sMoveCountDisplay.SetActive(false);
            sModeValueDisplay.SetActive(true);
            sModeValueDisplay.transform.Find("ModeText").gameObject.GetComponent<Text>().text = "Limit Move:";
            sModeValueDisplay.transform.Find("ModeValueText").gameObject.GetComponent<Text>().text = GameModeValue.ToString();
            timeLimit = 1;
            // Each slide in mode 2 takes one from this. When a slide leaves it at 0 or below
            // without a clear, the failure window follows.
            moveLimit = GameModeValue;
        }

        // The grid size is recorded before building. MakeBoard stores the same values again from
        // the level data.
        CurrentColumnRow.x = levelDatas[stageNum].column;
        CurrentColumnRow.y = levelDatas[stageNum].row;
        
        sLevelColRowText.text = string.Format("{0}X{1}", CurrentColumnRow.x, CurrentColumnRow.y);

        // Order matters: the board is built and painted with the target colours, MakeShuffleBoard
        // then overwrites every cell with the starting colours, and the preview is drawn last.
        ReBuildLevelBoard();
        MakeShuffleBoard();
        MakeMiniBoard();
        setMadeCount(0);
        
        // Only the limited modes show the mode effect, and its end is what starts the mode-1
        // countdown.
        if(GameMode == 1 || GameMode == 2)
        {
            sGameModeEffect.SetActive(true);
        }
        sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalysticsStartStage(CurrentLevel, stageNum, levelDatas.Count);
        sPlayTime.GetComponent<PlayTime>().StartTime();
    }

    /// <summary>
    /// Starts the mode-1 countdown that Update runs. Mode 2 needs no start signal, since its limit
    /// is checked per slide.
    /// </summary>
    public void GameModeEffectEnd()
    {
        if (GameMode == 1)
        {
            IsStartTime = true;
        }
        else if(GameMode == 2)
        {
            
        }

        sGameModeEffect.SetActive(false);
    }

    /// <summary>
    /// Creates a fresh grid for CurrentStage and paints each SaveBlock's colour at [item.column,
    /// item.row]. MakeLevel then replaces these colours with the scrambled ones.
    /// </summary>
    public void ReBuildLevelBoard()
    {
        int stageNum = CurrentStage;
        Level data = levelDatas[stageNum];

        Vector2 playBoardColRow = new Vector2(data.column, data.row);

        if (GameBoard != null)
        {
            InitGameBoard(PrevStage);
        }

        MakeBoard(playBoardColRow);

        // Any cell that has no SaveBlock entry keeps the WHITE colour MakeBoard gave it.
        foreach (SaveBlock item in data.blockData)
        {
            GameBoard[item.column, item.row].GetComponent<Block>().CurrentColor = (BlockColor)item.color;
        }
    }

    /// <summary>
    /// Paints the starting colours from shuffleColorData using the flat index i *
    /// CurrentColumnRow.y + j. GameBoard must already hold the full grid.
    /// </summary>
    private void MakeShuffleBoard()
    {
        for (int i = 0; i < CurrentColumnRow.x; i++)
        {
            for (int j = 0; j < CurrentColumnRow.y; j++)
            {
                GameBoard[i, j].GetComponent<Block>().CurrentColor = (BlockColor)levelDatas[CurrentStage].shuffleColorData[i * (int)CurrentColumnRow.y + j];
            }
        }
    }

    //한칸 왼쪽 이동
    private void rollingLeftBlockSort(int columnNum)
    {
        // The first block of the horizontal line at first index columnNum leaves on the left and
        // re-enters on the right. For a line A B C D, the array becomes B C D A.
        GameObject wrapTargetItem = GameBoard[columnNum, 0];

        // Each block is shifted one slot to the left in the array, and its Row and name are
        // updated to match. The transforms are not moved here; OneMoveBlock animates them below.
        for (int j = 0; j < CurrentColumnRow.y - 1; j++)
        {
            GameBoard[columnNum, j] = GameBoard[columnNum, j + 1];
            GameBoard[columnNum, j].GetComponent<Block>().Row = j;
            GameBoard[columnNum, j].name = string.Format("block[{0},{1}]", GameBoard[columnNum, j].GetComponent<Block>().Column, GameBoard[columnNum, j].GetComponent<Block>().Row);
        }
        //복사 생성하여, 한칸 오른쪽으로 초기화해주기 위함.
        GameObject wrapTargetClone = Instantiate(wrapTargetItem);

        GameBoard[columnNum, (int)CurrentColumnRow.y - 1] = wrapTargetItem;
        // The entry position is taken from the block now second-to-last (on a one-block line, the
        // block itself), which has not moved yet. One block width is added to that x, which puts
        // the wrapped block just past the last visible cell.
        Vector2 targetBoardLastItempos = this.GameBoard[columnNum, Mathf.Max((int)CurrentColumnRow.y - 2, 0)].transform.position;
        GameBoard[columnNum, (int)CurrentColumnRow.y - 1].transform.position = new Vector2(targetBoardLastItempos.x + blockSize.x, targetBoardLastItempos.y);
        GameBoard[columnNum, (int)CurrentColumnRow.y - 1].GetComponent<Block>().Row = (int)CurrentColumnRow.y - 1;
        GameBoard[columnNum, (int)CurrentColumnRow.y - 1].name = string.Format("block[{0},{1}]", GameBoard[columnNum, (int)CurrentColumnRow.y - 1].GetComponent<Block>().Column, GameBoard[columnNum, (int)CurrentColumnRow.y - 1].GetComponent<Block>().Row);

        // The clone was made before the wrapped block was moved, so it starts in the leaving cell.
        // It gets the leaving motion, while the original re-enters from outside the right edge.
        wrapTargetClone.GetComponent<Block>().OneMoveDestroyBlock(BlockMoveDirection.LEFT);

        // Every block in the line, including the re-entering one, is told to move one cell left.
        // This keeps the whole line in step.
        for (int i = 0; i < CurrentColumnRow.y; i++)
        {
            GameBoard[columnNum, i].GetComponent<Block>().OneMoveBlock(BlockMoveDirection.LEFT);
        }
    }

    //한칸 오른쪽 이동
    private void rollingRightBlockSort(int columnNum)
    {
        // This mirrors rollingLeftBlockSort: the last block leaves on the right and re-enters on
        // the left, so A B C D becomes D A B C.
        GameObject wrapTargetItem = GameBoard[columnNum, (int)CurrentColumnRow.y - 1];

        for (int j = ((int)CurrentColumnRow.y - 1); j > 0; j--)
        {
            GameBoard[columnNum, j] = GameBoard[columnNum, j - 1];
            GameBoard[columnNum, j].GetComponent<Block>().Row = j;
            GameBoard[columnNum, j].name = string.Format("block[{0},{1}]", GameBoard[columnNum, j].GetComponent<Block>().Column, GameBoard[columnNum, j].GetComponent<Block>().Row);
        }
        //복사 생성하여, 한칸 오른쪽으로 초기화해주기 위함.
        GameObject wrapTargetClone = Instantiate(wrapTargetItem);

        GameBoard[columnNum, 0] = wrapTargetItem;
        // The block now in slot 1 has not moved yet and still sits in the first visible cell, so
        // subtracting one block width puts the wrapped block just outside the left edge. On a
        // one-block line, slot 0 is read.
        Vector2 targetBoardFrontItempos = this.GameBoard[columnNum, Mathf.Min(1, (int)CurrentColumnRow.y - 1)].transform.position;
        GameBoard[columnNum, 0].transform.position = new Vector2(targetBoardFrontItempos.x - blockSize.x, targetBoardFrontItempos.y);
        GameBoard[columnNum, 0].GetComponent<Block>().Row = 0;
        GameBoard[columnNum, 0].name = string.Format("block[{0},{1}]", GameBoard[columnNum, 0].GetComponent<Block>().Column, GameBoard[columnNum, 0].GetComponent<Block>().Row);
        wrapTargetClone.GetComponent<Block>().OneMoveDestroyBlock(BlockMoveDirection.RIGHT);

        for (int i = 0; i < CurrentColumnRow.y; i++)
        {
            GameBoard[columnNum, i].GetComponent<Block>().OneMoveBlock(BlockMoveDirection.RIGHT);
        }
    }

    //한칸 위로
    private void rollingUpBlockSort(int row)
    {
        // This slides the vertical line at second index row upwards: the top block leaves and
        // re-enters from below the bottom cell.
        GameObject wrapTargetItem = GameBoard[0, row];

        for (int j = 0; j < CurrentColumnRow.x - 1; j++)
        {
            GameBoard[j, row] = GameBoard[j + 1, row];
            GameBoard[j, row].GetComponent<Block>().Column = j;
            GameBoard[j, row].name = string.Format("block[{0},{1}]", GameBoard[j, row].GetComponent<Block>().Column, GameBoard[j, row].GetComponent<Block>().Row);
        }
        GameObject wrapTargetClone = Instantiate(wrapTargetItem);
        GameBoard[(int)CurrentColumnRow.x - 1, row] = wrapTargetItem;
        // The block now in the second-to-last slot has not moved and sits in the bottom cell, so
        // subtracting one block height places the wrapped block just under the grid.
        Vector2 targetBoardLastItempos = this.GameBoard[Mathf.Max((int)CurrentColumnRow.x - 2, 0), row].transform.position;
        GameBoard[(int)CurrentColumnRow.x - 1, row].transform.position = new Vector2(targetBoardLastItempos.x, targetBoardLastItempos.y - blockSize.y);
        GameBoard[(int)CurrentColumnRow.x - 1, row].GetComponent<Block>().Column = (int)CurrentColumnRow.x - 1;
        GameBoard[(int)CurrentColumnRow.x - 1, row].name = string.Format("block[{0},{1}]", GameBoard[(int)CurrentColumnRow.x - 1, row].GetComponent<Block>().Column, GameBoard[(int)CurrentColumnRow.x - 1, row].GetComponent<Block>().Row);
        wrapTargetClone.GetComponent<Block>().OneMoveDestroyBlock(BlockMoveDirection.UP);

        for (int i = 0; i < CurrentColumnRow.x; i++)
        {
            GameBoard[i, row].GetComponent<Block>().OneMoveBlock(BlockMoveDirection.UP);
        }
    }

    //한칸 아래로
    private void rollingDownBlockSort(int row)
    {
        // This slides the vertical line downwards: the bottom block leaves and re-enters from
        // above the top cell, placed one block height above the cell now in slot 1.
        GameObject wrapTargetItem = GameBoard[(int)CurrentColumnRow.x - 1, row];

        for (int j = (int)CurrentColumnRow.x - 1; j > 0; j--)
        {
            GameBoard[j, row] = GameBoard[j - 1, row];
            GameBoard[j, row].GetComponent<Block>().Column = j;
            GameBoard[j, row].name = string.Format("block[{0},{1}]", GameBoard[j, row].GetComponent<Block>().Column, GameBoard[j, row].GetComponent<Block>().Row);
        }

        GameObject wrapTargetClone = Instantiate(wrapTargetItem);

        GameBoard[0, row] = wrapTargetItem;
        Vector2 targetBoardFrontItempos = this.GameBoard[Mathf.Min(1, (int)CurrentColumnRow.x - 1), row].transform.position;
        GameBoard[0, row].transform.position = new Vector2(targetBoardFrontItempos.x, targetBoardFrontItempos.y + blockSize.y);
        GameBoard[0, row].GetComponent<Block>().Column = 0;
        GameBoard[0, row].name = string.Format("block[{0},{1}]", GameBoard[0, row].GetComponent<Block>().Column, GameBoard[0, row].GetComponent<Block>().Row);
        wrapTargetClone.GetComponent<Block>().OneMoveDestroyBlock(BlockMoveDirection.DOWN);

        for (int i = 0; i < CurrentColumnRow.x; i++)
        {
            GameBoard[i, row].GetComponent<Block>().OneMoveBlock(BlockMoveDirection.DOWN);
        }
    }

    /// <summary>
    /// The count is also mirrored into GameMain.TurnCount on this object. MouseMove sets that same
    /// field directly after each slide.
    /// </summary>
    public void setMadeCount(int count)
    {
        this.madeCount = count;
        //설정 움직인 카운트에 매칭되어 표시해주는 함수 넣어줌.
        this.GetComponent<GameMain>().TurnCount = this.madeCount;
    }

    public int getMadeCount()
    {
        return this.madeCount;
    }

    /// <summary>
    /// This writes the scale of the prefab object itself. MakeBoard calls it with 1.0 before
    /// measuring, so block size depends only on the sprite and its parents.
    /// </summary>
    public void setBlockScale(float scale)
    {
        if (sBlockPrefab != null)
        {
            Vector3 prefabScale = sBlockPrefab.transform.localScale;
            prefabScale.x = scale;
            prefabScale.y = scale;
            sBlockPrefab.transform.localScale = prefabScale;
        }
    }

    public float getBlockScale()
    {
        return currentBlockScale;
    }

    /// <summary>
    /// Divides the width left after both margins among the blocks, then divides that by the
    /// sprite's pixel width. For 720, 4 blocks and a margin of 20: (720 - 40) / 4 = 170, and with a
    /// 200 px sprite the scale is 0.85.
    /// </summary>
    private float BlockScaleCalculate(float screen_width, int blockCount, int widthMargin)
    {
        float scaleWidth = 0.0f;
        float marginAddedWidth = screen_width - (widthMargin * 2);
        Vector2 imageSize = this.sBlockPrefab.GetComponent<SpriteRenderer>().sprite.rect.size;

        scaleWidth = marginAddedWidth / blockCount;

        return scaleWidth / imageSize.x;
    }

    //블록 이미지의 픽셀 크기를 pixelsPerUnit으로 나눈 뒤 lossyScale을 곱해 실제 월드 크기를 구한다.
    Vector2 BlockSize(GameObject param)
    {
        // For example, a 200 by 200 px sprite at 100 pixels per unit and a lossy scale of 1 gives
        // a world size of 1.0 by 1.0.
        Vector2 imageSize = param.GetComponent<SpriteRenderer>().sprite.rect.size;
        Vector2 origin_unit = imageSize / param.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;

        Vector2 scaleApplication = origin_unit;

        scaleApplication.x *= param.transform.lossyScale.x;
        scaleApplication.y *= param.transform.lossyScale.y;

        return scaleApplication;
    }

    /// <summary>
    /// Builds a white grid of cl.x by cl.y blocks and places the masking strips around it. It sets
    /// CurrentColumnRow, blockSize and topX, which later slides and clicks rely on.
    /// </summary>
    private void MakeBoard(Vector2 cl)
    {
        if (GameBoard != null)
        {
            // Any existing grid is destroyed first, so calling this again never leaves old blocks
            // in place.
            InitBoard();
        }

        CurrentColumnRow = cl;
        GameBoard = new GameObject[(int)cl.x, (int)cl.y];

        Vector2 createPos;
        
        if (sBlockPrefab != null)
        {
            Vector2 imageSize = this.sBlockPrefab.GetComponent<SpriteRenderer>().sprite.rect.size;
        }
            
        // This must run before topX is computed, because it sets xMargin and topY for the board
        // shape.
        SetBlockPosition();
        
        this.currentBlockScale = 1.0f;
        setBlockScale(this.currentBlockScale);

        blockSize = BlockSize(sBlockPrefab);
        
        // The left edge is xMargin hundredths of a unit plus half a block. With xMargin 210 and a
        // block width of 1.0, that is 2.1 + 0.5 = 2.6 for the first block's centre.
        topX = (float)(xMargin * 0.01 + blockSize.x / 2.0f);

        // The sprites are loaded into the prefab before the loop, so every instantiated block gets
        // the current skin.
        ChangeBlockType(Singleton<GameDataPlayControl>.Instance.CurrentBlockType);
        
        for (int i = 0; i < cl.x; i++)
        {
            for (int j = 0; j < cl.y; j++)
            {
                // Each new block starts WHITE; ReBuildLevelBoard and MakeShuffleBoard give it its
                // real colour afterwards.
                GameBoard[i, j] = Instantiate(sBlockPrefab);
                createPos.x = topX + (j) * blockSize.x;
                createPos.y = topY - (i) * blockSize.y;
                GameBoard[i, j].transform.position = createPos;
                GameBoard[i, j].GetComponent<Block>().Row = j;
                GameBoard[i, j].GetComponent<Block>().Column = i;
                GameBoard[i, j].GetComponent<Block>().CurrentColor = BlockColor.WHITE;
                GameBoard[i, j].GetComponent<Block>().SetBlockScale(blockSize);
                // With VisibleOutsideMask, a block's sprite is hidden wherever a sprite mask
                // covers it.
                GameBoard[i, j].GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
            }
        }

        // Strip placement reads the corner blocks, so it must come after the grid is filled.
        CalculateMakingBlockPos(blockSize);
    }

    /// <summary>
    /// Fills slots 0 to sBlockCount - 1 of the prefab's sBlockImages with the type's sprites
    /// numbered 1 to sBlockCount. Blocks instantiated afterwards carry this array.
    /// </summary>
    private void ChangeBlockType(int blocktype)
    {
        string tempString = string.Format("{0}{1}/block_", blockImagePath, blocktype);

        for (int i = 0; i < sBlockCount; i++)
        {
            int tCount = i + 1;
            sBlockPrefab.GetComponent<Block>().sBlockImages[i] = Resources.Load<Sprite>(tempString + tCount);
        }
    }

    /// <summary>
    /// Reskins a grid that is already on screen: each block reloads its sprite array for the new
    /// type and redraws with the sprite for its current colour. Without a grid, it returns at once.
    /// </summary>
    public void ChangePlayBlockType(int blockType)
    {
        Debug.Log("ChangePlayBlockType");
        if (GameBoard == null)
        {
            return;
        }

        string tempString = string.Format("{0}{1}/block_", blockImagePath, blockType);

        for (int i = 0; i < CurrentColumnRow.x; i++)
        {
            for (int j = 0; j < CurrentColumnRow.y; j++)
            {
                for (int k = 0; k < sBlockCount; k++)
                {
                    int tCount = k + 1;
                    GameBoard[i, j].GetComponent<Block>().sBlockImages[k] = Resources.Load<Sprite>(tempString + tCount);

                    int colorIndex = (int)GameBoard[i, j].GetComponent<Block>().CurrentColor;
                    // The sprite is reassigned on each k pass, using the colour's int value as the
                    // array index. The value left after the last pass comes from the fully
                    // reloaded array.
                    GameBoard[i, j].GetComponent<SpriteRenderer>().sprite = GameBoard[i, j].GetComponent<Block>().sBlockImages[colorIndex];
                }
            }
        }
    }

    /// <summary>
    /// Destroys every block and nulls GameBoard. Unlike InitGameBoard it does not check for null,
    /// so only callers that have checked, such as MakeBoard, use it.
    /// </summary>
    private void InitBoard()
    {
        foreach (GameObject item in GameBoard)
        {
            Destroy(item);
        }

        GameBoard = null;
    }

    /// <summary>
    /// Stops at the first cell whose sprite bounds contain pos and stores it in clickObject; if
    /// none matches, it clears clickObject and returns false.
    /// </summary>
    private bool MouseClickBlockSearch(Vector2 pos)
    {
        for (int i = 0; i < CurrentColumnRow.x; i++)
        {
            for (int j = 0; j < CurrentColumnRow.y; j++)
            {
                if (GameBoard[i, j].GetComponent<SpriteRenderer>().bounds.Contains(pos))
                {
                    clickObject = GameBoard[i, j];
                    return true;
                }
            }
        }

        clickObject = null;
        return false;
    }

    /// <summary>
    /// Classifies the drag from startPos to endPos into one of four directions.
    /// </summary>
    private MouseMoveDirection calculateDirection()
    {
        float deltaX = (endPos.x - startPos.x);
        float deltaY = (endPos.y - startPos.y);

        // With x passed first, Atan2 gives the angle clockwise from straight up. A drag of (1, 0)
        // gives 90, (0, 1) gives 0, (-1, 0) gives -90, which becomes 270, and (0, -1) gives 180.
        float angle = Mathf.Atan2(deltaX, deltaY) * 180 / Mathf.PI;

        //평각    :  180도
        //직각    :  90도
        //예각    :  0 ~ 90도
        //둔각    :  90 ~ 180도

        if (angle < 0)
        {
            angle += 360;
        }

        // Each direction covers a 90-degree sector centred on its axis. A diagonal at exactly 45
        // degrees, such as (1, 1), counts as RIGHT, and one at 315, such as (-1, 1), counts as UP.
        if (angle >= 315 || angle < 45)
        {
            return MouseMoveDirection.MOUSEMOVEUP;
        }
        else if (angle >= 45 && angle < 135)
        {
            return MouseMoveDirection.MOUSEMOVERIGHT;
        }
        else if (angle >= 135 && angle < 225)
        {
            return MouseMoveDirection.MOUSEMOVEDOWN;
        }
        else if (angle >= 225 && angle < 315)
        {
            return MouseMoveDirection.MOUSEMOVELEFT;
        }

        return MouseMoveDirection.MOUSEMOVEDOWN;
    }

    //튜토리얼 화면
    //현재 Level과 해당 레벨에서의 Stage별 손가락 애니메이션 변경 조절함.
    private void FingerAnimation()
    {
        // The first finger hint is hidden for stage 0 of level 0 or below.
        if (CurrentLevel <= 0 && CurrentStage == 0)
        {
            sFingerAnimation1.SetActive(false);
        }

        // The second hint is hidden only while the GameFingerAnimation3Ok flag is set, and that
        // flag is cleared at once so this happens a single time.
        if (CurrentLevel <= 0 && CurrentStage == 1 && Singleton<GameDataPlayControl>.Instance.GameFingerAnimation3Ok == true)
        {
            sFingerAnimation2.SetActive(false);
            Singleton<GameDataPlayControl>.Instance.GameFingerAnimation3Ok = false;
        }
    }

    /// <summary>
    /// Adds stars to EarnStar and TotalStarScoreCount and returns how many were added for the
    /// success popup. A first clear adds the full count; a better replay adds only the difference
    /// from the stored count.
    /// </summary>
    private int RewardStar(int BestMoveCount, int PlayedMoveCount, bool isAgain, int PrevPlayedMoveCount)
    {
        int Result = 0;

        //점수 계산 룰.
        if (isAgain)
        {
            int PrevStarCount = StarScoreRule.Calculate(BestMoveCount, PrevPlayedMoveCount );
            int CurrentStarCount = StarScoreRule.Calculate(BestMoveCount, PlayedMoveCount);

            // Only rises from 1 or 2 pay out. For example, if StarScoreRule.Calculate gives 1 for
            // the stored count and 3 for the new one, 2 stars are added. A rise from any other
            // starting value, such as 0 to 2, adds nothing.
            if (PrevStarCount < CurrentStarCount)
            {
                if (PrevStarCount == 1)
                {
                    if (CurrentStarCount == 2)
                    {
                        Singleton<GameDataPlayControl>.Instance.EarnStar += 1;
                        Singleton<GameDataPlayControl>.Instance.TotalStarScoreCount += 1;
                        Result = 1;
                    }
                    else if (CurrentStarCount == 3)
                    {
                        Singleton<GameDataPlayControl>.Instance.EarnStar += 2;
                        Singleton<GameDataPlayControl>.Instance.TotalStarScoreCount += 2;
                        Result = 2;
                    }
                }
                else if (PrevStarCount == 2)
                {
                    if (CurrentStarCount == 3)
                    {
                        Singleton<GameDataPlayControl>.Instance.EarnStar += 1;
                        Singleton<GameDataPlayControl>.Instance.TotalStarScoreCount += 1;
                        Result = 1;
                    }
                }
            }
        }
        else
        {
            // On a first clear, the full result of StarScoreRule.Calculate for the target and
            // played counts goes into both totals.
            int RewardStarCount = StarScoreRule.Calculate(BestMoveCount, PlayedMoveCount);
            Singleton<GameDataPlayControl>.Instance.TotalStarScoreCount += RewardStarCount;
            Singleton<GameDataPlayControl>.Instance.EarnStar += RewardStarCount;
            Result = RewardStarCount;
        }

        // The leaderboard gets the running total after every call, even when no stars were added.
        sGameMain.GetComponent<LeaderBoard>().ReportScore(Singleton<GameDataPlayControl>.Instance.TotalStarScoreCount);

        return Result;
    }

    /// <summary>
    /// Handles one drag step: it checks the drag is long enough and allowed, slides the line,
    /// updates counters and limits, then checks for a clear or a failure. A slide also sets
    /// mouseClick to false, so each press moves at most one line.
    /// </summary>
    private void MouseMove()
    {
        float distance = Vector2.Distance(startPos, endPos);
        int tempCount = Singleton<GameDataPlayControl>.Instance.TurnCount;

        // If the pointer started on a block and no turns remain, the warning shows. The slide
        // below is then refused, because the gate also needs tempCount above 0.
        if (clickObject != null && tempCount <= 0)
        {
            sTurnCountWarningWindow.SetActive(true);
        }

        // Every condition must hold. For example, in mode 1 with timeLimit at 0.85, no slide
        // happens even before the failure window appears.
        if (distance > this.moveDistance && clickObject != null && InputOk == true && tempCount > 0 && timeLimit >= 0.9f && moveLimit >= 1) //moveLimit and time limit
        {
            SoundManager.Instance.Play_BlockSlide_Effect_Sound();

            // Input stays locked until Update sees every block back in STOP. Without this lock,
            // one long drag would fire a slide on every frame.
            this.InputOk = false;
            
            // The clicked block's Column picks the horizontal line for left and right slides, and
            // its Row picks the vertical line for up and down slides.
            MouseMoveDirection tempDir = this.calculateDirection();

            if (tempDir == MouseMoveDirection.MOUSEMOVELEFT)
            {
                rollingLeftBlockSort(clickObject.GetComponent<Block>().Column);
            }
            else if (tempDir == MouseMoveDirection.MOUSEMOVERIGHT)
            {
                rollingRightBlockSort(clickObject.GetComponent<Block>().Column);
            }
            else if (tempDir == MouseMoveDirection.MOUSEMOVEUP)
            {
                rollingUpBlockSort(clickObject.GetComponent<Block>().Row);
            }
            else if (tempDir == MouseMoveDirection.MOUSEMOVEDOWN)
            {
                rollingDownBlockSort(clickObject.GetComponent<Block>().Row);
            }

            madeCount++;

            // The lifetime move total is raised to 0 first if it is negative, then counted up.
            if (Singleton<GameDataPlayControl>.Instance.TotalUseMoveItemCount < 0)
            {
                Singleton<GameDataPlayControl>.Instance.TotalUseMoveItemCount = 0;
            }
            Singleton<GameDataPlayControl>.Instance.TotalUseMoveItemCount++;
            StageClearTotalMoveCount++;

            // This updates GameMain.TurnCount with this attempt's slide count. The remaining-turn
            // pool in GameDataPlayControl is a separate value, reduced below.
            GetComponent<GameMain>().TurnCount = madeCount;

            // Only mode 2 spends the move limit. When a slide leaves it at 0 or below without a
            // clear, the failure path below runs.
            if (GameMode == 2)
            {
                moveLimit--;
                sModeValueDisplay.transform.Find("ModeValueText").gameObject.GetComponent<Text>().text = moveLimit.ToString();
            }

            // tempCount was read before the slide and the gate already required it to be above 0,
            // so every slide spends one turn and plays the turn effect.
            if (tempCount > 0)
            {
                sTurnCountEffect.SetActive(true);
                sTurnCountEffect.GetComponent<Animator>().SetTrigger("MoveCount");
                Singleton<GameDataPlayControl>.Instance.TurnCount--;
                sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(Singleton<GameDataPlayControl>.Instance.TurnCount);
            }

            // Zeroing both positions ends this drag's measurement, so the next press starts from
            // fresh points.
            startPos = endPos = Vector3.zero;

            //완료 여부 판단.
            if (this.CompleteShape())
            {
                // For level 0 or below, stages 0 to 2, the tutorial overlay is reset when the
                // stage is cleared.
                if (CurrentLevel <= 0 && CurrentStage <= 2)
                {
                    sSubGameView.GetComponent<PlayTutorial>().InitializeTutorialAction();
                }

                // The timer stops, buttons are locked and Update is halted until the success popup
                // flow re-enables them.
                IsStartTime = false;
                GameViewButtonOnOff(false);
                this.enabled = false;

                Vector3 nScale = Vector3.one;

                PrevStage = CurrentStage;

                // A stored count of 0 means the stage has never been cleared. A stored count above
                // madeCount means this clear is a new best, and any other count leaves the record
                // and stars unchanged.
                int tempPlayedMoveCount = sInitMain.GetComponent<ClearMoveDataControl>().GetLevelStageMoveData(CurrentLevel, CurrentStage);
                FirstPlayStage = false;
                // The reward is zeroed first so a replay that ties or loses to the stored best
                // (no recording, stars or analytics) never shows a stale count.
                sSuccessPopUp.GetComponent<SuccessWindow>().RewardStarCount = 0;
                if (tempPlayedMoveCount == 0)
                {
                    FirstPlayStage = true;
                    sInitMain.GetComponent<ClearMoveDataControl>().SetLevelStageMoveData(CurrentLevel, CurrentStage, madeCount);

                    int getStarCount = RewardStar(GetCurrentStageTargetMove(), madeCount, false, 0);
                    sSuccessPopUp.GetComponent<SuccessWindow>().RewardStarCount = getStarCount;

                    sPlayTime.GetComponent<PlayTime>().StopTime();

                    sGameMain.GetComponent<KochavaManager>().StageClearEvent(CurrentLevel, CurrentStage, levelDatas.Count, getStarCount , madeCount, UseSwapItemCount, StageClearTotalMoveCount, StageClearReplyCount, false, sPlayTime.GetComponent<PlayTime>().GetTime());
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalysticsClearedStage(CurrentLevel, CurrentStage, levelDatas.Count, getStarCount, madeCount, UseSwapItemCount, StageClearTotalMoveCount, StageClearReplyCount, false, sPlayTime.GetComponent<PlayTime>().GetTime());
                }
                else if (tempPlayedMoveCount > madeCount)
                {
                    // The shorter run replaces the stored best, and stars are paid only for the
                    // rise over the stored count's rating.
                    sInitMain.GetComponent<ClearMoveDataControl>().SetLevelStageMoveData(CurrentLevel, CurrentStage, madeCount);

                    int getStarCount = RewardStar(GetCurrentStageTargetMove(), madeCount, true, tempPlayedMoveCount);
                    sSuccessPopUp.GetComponent<SuccessWindow>().RewardStarCount = getStarCount;

                    sPlayTime.GetComponent<PlayTime>().StopTime();

                    sGameMain.GetComponent<KochavaManager>().StageClearEvent(CurrentLevel, CurrentStage, levelDatas.Count, getStarCount, madeCount, UseSwapItemCount, StageClearTotalMoveCount, StageClearReplyCount, true, sPlayTime.GetComponent<PlayTime>().GetTime());
                    sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalysticsClearedStage(CurrentLevel, CurrentStage, levelDatas.Count, getStarCount, madeCount, UseSwapItemCount, StageClearTotalMoveCount, StageClearReplyCount, true, sPlayTime.GetComponent<PlayTime>().GetTime());
                    Debug.Log( string.Format("CurrentLevel[{0}]/ CurrentStage[{1}]/ getStarCount[{2}]/ madeCount[{3}]/ UseSwapItemCount[{4}]/ StageClearTotalMoveCount[{5}]/ StageClearReplyCount[{6}]/ again[{7}]", CurrentLevel, CurrentStage, getStarCount, madeCount, UseSwapItemCount, StageClearTotalMoveCount, StageClearReplyCount, true));
                }

                // The success flow waits 0.8 s so the last slide can finish, then
                // SuccessDialogWindowOpen shows the popup after another 0.8 s.
                Invoke("SuccessDialogWindowOpen", 0.8f);
            }
            else
            {
                //MoveMode에서 무브를 초과할 시 시간다됐을 때 처럼 종료.
                if (GameMode == 2 && moveLimit <= 0)
                {
                    // The failure window opens after 1 s. The move gate in MouseMove already
                    // refuses slides once moveLimit is below 1.
                    GameViewButtonOnOff(false);
                    Invoke("DisplayFailureWindow", 1f);
                }
                
                // This shows once per attempt, while the global counter is above 0. With a target
                // of 5, it first appears on the 12th slide, since 12 is the first count above 11.
                if(madeCount > GetCurrentStageTargetMove() + 6 && FlagShowsSwapBlockItemInfoPopUp == true && Singleton<GameDataPlayControl>.Instance.OpenSwapInfoPopUpOpenCount > 0)
                {
                    sSwapBlockItemInfo.SetActive(true);
                    // The hint freezes play the same way the clear path does, by disabling this
                    // component.
                    gameObject.GetComponent<PlayMain>().enabled = false;
                    this.FlagShowsSwapBlockItemInfoPopUp = false;
                    Singleton<GameDataPlayControl>.Instance.OpenSwapInfoPopUpOpenCount--;
                    Debug.Log(string.Format("OpenSwapInfoPopUpOpenCount = {0}", Singleton<GameDataPlayControl>.Instance.OpenSwapInfoPopUpOpenCount));
                }
            }

            // With mouseClick false, the held drag stops producing slides until the next press.
            mouseClick = false;
        }
    }

    //어떤 룰에 매칭했을 때 조각 선택권 사용법 나옴.
    private bool OpenSwapItemPopUpRule(int levelNum, int stageNum, int targetMoveCount, int moveCount)
    {
        // Only levelNum is read: levels 0 to 3 return true and every later level returns false.
        if(levelNum < 4)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks the board after a swap item exchanged two colours. It spends one item, turns swap
    /// mode off after 0.5 s, and runs the same clear path as MouseMove. It does not change
    /// madeCount.
    /// </summary>
    private void MatchCheck()
    {
        SoundManager.Instance.Play_BlockSlide_Effect_Sound();
        this.InputOk = false;

        // A swap costs no move limit; the mode-2 display is only refreshed.
        if (GameMode == 2)
        {
            sModeValueDisplay.transform.Find("ModeValueText").gameObject.GetComponent<Text>().text = moveLimit.ToString();
        }

        // This expects a child named "SwapItem" under the play view carrying a SwipeItem
        // component.
        sGameView.transform.Find("SwapItem").GetComponent<SwipeItem>().DecreaseItemCount();

        // The 0.5 s delay keeps IsSwapping set until the swap has been checked, so a quick extra
        // press cannot start another swap.
        Invoke("DisableSwapItem", 0.5f);

        //종료 여부 판단.
        if (this.CompleteShape())
        {
            // A clear after a swap records and rewards exactly as a clear after a slide, but
            // without resetting the tutorial. With no clear, the swap simply ends and no failure
            // check runs.
            IsStartTime = false;
            GameViewButtonOnOff(false);
            this.enabled = false;

            Vector3 nScale = Vector3.one;

            PrevStage = CurrentStage;

            int tempPlayedMoveCount = sInitMain.GetComponent<ClearMoveDataControl>().GetLevelStageMoveData(CurrentLevel, CurrentStage);
            FirstPlayStage = false;
            sSuccessPopUp.GetComponent<SuccessWindow>().RewardStarCount = 0;
            if (tempPlayedMoveCount == 0)
            {
                FirstPlayStage = true;
                sInitMain.GetComponent<ClearMoveDataControl>().SetLevelStageMoveData(CurrentLevel, CurrentStage, madeCount);

                int getStarCount = RewardStar(GetCurrentStageTargetMove(), madeCount, false, 0);
                sSuccessPopUp.GetComponent<SuccessWindow>().RewardStarCount = getStarCount;

                sPlayTime.GetComponent<PlayTime>().StopTime();

                sGameMain.GetComponent<KochavaManager>().StageClearEvent(CurrentLevel, CurrentStage, levelDatas.Count, getStarCount, madeCount, UseSwapItemCount, StageClearTotalMoveCount, StageClearReplyCount, false, sPlayTime.GetComponent<PlayTime>().GetTime());
                sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalysticsClearedStage(CurrentLevel, CurrentStage, levelDatas.Count, getStarCount, madeCount, UseSwapItemCount, StageClearTotalMoveCount, StageClearReplyCount, false, sPlayTime.GetComponent<PlayTime>().GetTime());
                Debug.Log( string.Format("CurrentLevel[{0}]/ CurrentStage[{1}]/ getStarCount[{2}]/ madeCount[{3}]/ UseSwapItemCount[{4}]/ StageClearTotalMoveCount[{5}]/ StageClearReplyCount[{6}]/ again[{7}]", CurrentLevel, CurrentStage, getStarCount, madeCount, UseSwapItemCount, StageClearTotalMoveCount, StageClearReplyCount, false));
            }
            else if (tempPlayedMoveCount > madeCount)
            {
                sInitMain.GetComponent<ClearMoveDataControl>().SetLevelStageMoveData(CurrentLevel, CurrentStage, madeCount);

                int getStarCount = RewardStar(GetCurrentStageTargetMove(), madeCount, true, tempPlayedMoveCount);
                sSuccessPopUp.GetComponent<SuccessWindow>().RewardStarCount = getStarCount;

                sPlayTime.GetComponent<PlayTime>().StopTime();

                sGameMain.GetComponent<KochavaManager>().StageClearEvent(CurrentLevel, CurrentStage, levelDatas.Count, getStarCount, madeCount, UseSwapItemCount, StageClearTotalMoveCount, StageClearReplyCount, true, sPlayTime.GetComponent<PlayTime>().GetTime());
                sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalysticsClearedStage(CurrentLevel, CurrentStage, levelDatas.Count, getStarCount, madeCount, UseSwapItemCount, StageClearTotalMoveCount, StageClearReplyCount, true, sPlayTime.GetComponent<PlayTime>().GetTime());
            }

            Invoke("SuccessDialogWindowOpen", 0.8f);
        }
    }

    /// <summary>
    /// Called by Invoke after a swap; returns input to normal sliding and allows new presses.
    /// </summary>
    public void DisableSwapItem()
    {
        this.UseSwapItem = false;
        this.IsSwapping = false;
    }

    /// <summary>
    /// Shows the failure popup and unlocks the buttons and input. The board is left as it is.
    /// </summary>
    public void DisplayFailureWindow()
    {
        sFailurePopUp.SetActive(true);
        GameViewButtonOnOff(true);
        Debug.Log("DisplayFailureWindow");
        InputOk = true;
    }

    /// <summary>
    /// Saves progress when this clear is new, unlocks the next stage or finishes the level, and
    /// schedules the popup 0.8 s later. It then resets the per-stage statistics that the clear
    /// analytics reported.
    /// </summary>
    public void SuccessDialogWindowOpen()
    {
        int Stage = Singleton<GameDataPlayControl>.Instance.GetCompleteStage(CurrentLevel);

        // The stored value is the number of stages completed in this level. For a 10-stage level
        // with a stored 3 and CurrentStage 3, it becomes 4: cell 3 is marked CLEAR and cell 4
        // UNLOCK. With CurrentStage 9, 9 + 1 >= 10, so the level-clear branch runs.
        if (Stage <= CurrentStage) {
            Singleton<GameDataPlayControl>.Instance.SetCompleteStage(CurrentLevel, CurrentStage + 1);

            if (CurrentStage + 1 >= levelDatas.Count)
            {
                Debug.Log("LevelClear");
                sGameMain.GetComponent<KochavaManager>().LevelCompleteEvent(CurrentLevel);
                sInitMain.GetComponent<FirebaseMgr>().FireBaseAnalyticsLevelEnd(CurrentLevel);

                // The selected initial image number moves on only when it pointed at the level
                // just finished.
                if (Singleton<GameDataPlayControl>.Instance.SelectInitialImageNum == CurrentLevel)
                {
                    Singleton<GameDataPlayControl>.Instance.SelectInitialImageNum += 1;
                }

                // When the next level's stored value is exactly -2, the new-level message is
                // switched off. Any value at or below -2 is then replaced with -1.
                int NextLevel = Singleton<GameDataPlayControl>.Instance.GetCompleteStage(CurrentLevel + 1);
                if (NextLevel == -2)
                {
                    sLevelClearEndingView.GetComponent<LevelClearEndingView>().ShowNewLevelOpenMessageOk = false;
                }

                if (NextLevel <= -2)
                {
                    Singleton<GameDataPlayControl>.Instance.SetCompleteStage(CurrentLevel + 1, -1);
                }

                sPagingScrollViewController.NextButtonClick();
                sSuccessPopUp.GetComponent<SuccessWindow>().SetStageNum(CurrentStage + 1);
                Invoke("ShowSuccessWindow", 0.8f);
            }
            else
            {
                // BeginningCells must hold at least CurrentStage + 2 cells. That holds here
                // because this branch runs only when CurrentStage + 1 is below levelDatas.Count.
                GetComponent<GameMain>().BeginningCells[CurrentStage].GetComponent<StageCell>().CellState = CellStateType.CLEAR;
                GetComponent<GameMain>().BeginningCells[CurrentStage + 1].GetComponent<StageCell>().CellState = CellStateType.UNLOCK;
                sSuccessPopUp.GetComponent<SuccessWindow>().SetStageNum(CurrentStage + 1);
                Invoke("ShowSuccessWindow", 0.8f);
            }
        }
        else if(Stage >= CurrentStage){
            // Reached when stored progress is already past this stage, since the equal case was
            // taken above. Progress and cells stay unchanged and only the popup is shown.
            Debug.Log("ReplyClear");
            sSuccessPopUp.GetComponent<SuccessWindow>().SetStageNum(CurrentStage + 1);
            Invoke("ShowSuccessWindow", 0.8f);

            Debug.Log("Reply Clear ---------------------");
        }

        // These per-stage statistics start again from 0 for the next attempt; RePlayButtonOnClick
        // and MouseMove count them up.
        UseSwapItemCount = 0;
        StageClearTotalMoveCount = 0;
        stageClearReplyCount = 0;

        sAdObject.GetComponent<admobScript>().GiveBannerMe();
    }

    /// <summary>
    /// Runs from Invoke after the success dialog delay; it plays the popup's frame animation and
    /// unlocks the menu buttons.
    /// </summary>
    public void ShowSuccessWindow()
    {
        sSuccessPopUp.SetActive(true);
        sSuccessPopUp.transform.Find("Frame").GetComponent<Animator>().SetTrigger("ClearPopUpAni");

        GameViewButtonOnOff(true);
    }

    /// <summary>
    /// Compares each cell's colour as an int with blockData at index i * CurrentColumnRow.y + j.
    /// The first mismatch returns false, and a full match returns true.
    /// </summary>
    private bool CompleteShape()
    {
        for (int i = 0; i < CurrentColumnRow.x; i++)
        {
            for (int j = 0; j < CurrentColumnRow.y; j++)
            {
                if ((int)GameBoard[i, j].GetComponent<Block>().CurrentColor != levelDatas[CurrentStage].blockData[(i * (int)CurrentColumnRow.y) + j].color)
                {
                    return false;
                }
            }
        }

        return true;
    }
    
    //기존 PC 클릭 조작 블록 플레이
    private void NormalMousePlay()
    {
        // On press, the start point is recorded and the last cell whose bounds contain it becomes
        // clickObject. A press outside the grid leaves clickObject as it was.
        if (Input.GetMouseButtonDown(0))
        {
            mouseClick = true;
            startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Blocks are placed from Vector2 values and sit at z 0, so the point's z is zeroed for
            // Bounds.Contains to match a sprite.
            startPos.z = 0;

            for (int i = 0; i < CurrentColumnRow.x; i++)
            {
                for (int j = 0; j < CurrentColumnRow.y; j++)
                {
                    if (GameBoard[i, j].GetComponent<SpriteRenderer>().bounds.Contains(startPos))
                    {
                        clickObject = GameBoard[i, j];
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Releasing the button ends the drag and drops the clicked block, so the next drag
            // needs a new press.
            mouseClick = false;

            startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            clickObject = null;
        }

        if (mouseClick)
        {
            // MouseMove runs only on frames where the mouse actually moved along either axis while
            // held.
            if (Input.GetAxis("Mouse X") < 0 || Input.GetAxis("Mouse X") > 0 || Input.GetAxis("Mouse Y") < 0 || Input.GetAxis("Mouse Y") > 0)
            {
                endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                MouseMove();
            }
        }
    }
    
    //조각 선택권으로 블록 플레이
    private void SwapItemMousePlay()
    {
        // Presses are ignored while a swap is pending. The first hit picks SwapBlock1, pressing it
        // again cancels, and pressing another block picks SwapBlock2 and schedules SwapBlock after
        // 0.3 s.
        if (Input.GetMouseButtonDown(0) && IsSwapping == false)
        {
            mouseClick = true;
            startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            endPos = startPos;

            startPos.z = 0;

            for (int i = 0; i < CurrentColumnRow.x; i++)
            {
                for (int j = 0; j < CurrentColumnRow.y; j++)
                {
                    if (GameBoard[i, j].GetComponent<SpriteRenderer>().bounds.Contains(startPos))
                    {
                        clickObject = GameBoard[i, j];
                        if (SwapBlock1 == null)
                        {
                            SoundManager.Instance.Play_SwapSelect_Effect_Sound();
                            Debug.Log("SwapBlock1");
                            SwapBlock1 = clickObject;
                            SwapBlock1.GetComponent<Block>().PlaySelectAnim();
                        }
                        else if (SwapBlock1 != null)
                        {
                            // Pressing the same block again cancels through TutorialManager and
                            // clears the first pick; no item is spent.
                            if (SwapBlock1 == clickObject)
                            {
                                SoundManager.Instance.Play_SwapSelect_Effect_Sound();
                                this.gameObject.GetComponent<TutorialManager>().CancelSwapBlock();
                                SwapBlock1 = null;
                                Debug.Log("SwapBlock1 = clickObject");
                            }
                            else
                            {
                                SoundManager.Instance.Play_SwapChange_Effect_Sound();
                                SwapBlock2 = clickObject;
                                SwapBlock2.GetComponent<Block>().PlaySelectAnim();
                                // IsSwapping blocks further presses during the 0.3 s delay and
                                // until DisableSwapItem runs.
                                IsSwapping = true;
                                
                                Debug.Log("SwapBlock2 = clickObject");
                                UseSwapItemCount += 1;
                                Invoke("SwapBlock", 0.3f);
                            }
                        }
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            mouseClick = false;

            startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            clickObject = null;
        }
    }

    /// <summary>
    /// Routes the same pointer input either to sliding or to swapping, based on UseSwapItem.
    /// </summary>
    private void MouseMode()
    {
        if(this.UseSwapItem == false)
        {
            NormalMousePlay();
        }
        else
        {
            SwapItemMousePlay();
        }
    }
    
    /// <summary>
    /// Returns both picked blocks to their idle animation and forgets them; null picks are skipped.
    /// </summary>
    public void InitSwapBlock()
    {
        if (SwapBlock1 != null)
        {
            SwapBlock1.GetComponent<Block>().PlayIdleAnim();
            SwapBlock1 = null;
        }
        if (SwapBlock2 != null)
        {
            SwapBlock2.GetComponent<Block>().PlayIdleAnim();
            SwapBlock2 = null;
        }
    }

    /// <summary>
    /// Exchanges only the two blocks' colours; the objects stay in their cells. It then leaves swap
    /// mode and checks for a clear through MatchCheck.
    /// </summary>
    public void SwapBlock()
    {
        BlockColor tempColor = SwapBlock1.GetComponent<Block>().CurrentColor;
        SwapBlock1.GetComponent<Block>().CurrentColor = SwapBlock2.GetComponent<Block>().CurrentColor;
        SwapBlock2.GetComponent<Block>().CurrentColor = tempColor;
        
        sGameMain.GetComponent<TutorialManager>().SetOffSwapItemScreen();
        InitSwapBlock();

        MatchCheck();
    }

    public void SetSwapItem()
    {
        this.UseSwapItem = true;
    }

    public bool GetSwapItem()
    {
        return this.UseSwapItem;
    }

    public bool CheckSwapping()
    {
        return this.IsSwapping;
    }

    /// <summary>
    /// Update calls this each frame. It sends pointer input to the slide or swap handler depending
    /// on UseSwapItem.
    /// </summary>
    private void TouchMode()
    {
        if (this.UseSwapItem == false)
        {
            NormalMousePlay();
        }
        else
        {
            SwapItemMousePlay();
        }
    }

    /// <summary>
    /// A touch version of SwapItemMousePlay that reads only the first touch. A second pick on the
    /// same block returns it to idle here instead of going through TutorialManager.
    /// </summary>
    private void SwapItemTouchMode()
    {
        if (Input.touchCount > 0 && IsSwapping == false)
        {
            Touch tempTouch = Input.GetTouch(0);

            switch (tempTouch.phase)
            {
                case TouchPhase.Began:
                    mouseClick = true;
                    startPos = Camera.main.ScreenToWorldPoint(tempTouch.position);
                    endPos = Camera.main.ScreenToWorldPoint(tempTouch.position);

                    startPos.z = 0;
                    
                    for (int i = 0; i < CurrentColumnRow.x; i++)
                    {
                        for (int j = 0; j < CurrentColumnRow.y; j++)
                        {
                            if (GameBoard[i, j].GetComponent<SpriteRenderer>().bounds.Contains(startPos))
                            {
                                clickObject = GameBoard[i, j];
                                if (SwapBlock1 == null)
                                {
                                    SwapBlock1 = clickObject;
                                    SwapBlock1.GetComponent<Block>().PlaySelectAnim();
                                }
                                else if (SwapBlock1 != null)
                                {
                                    if (SwapBlock1 == clickObject)
                                    {
                                        SwapBlock1.GetComponent<Block>().PlayIdleAnim();
                                        SwapBlock1 = null;
                                    }
                                    else
                                    {
                                        SwapBlock2 = clickObject;
                                        SwapBlock2.GetComponent<Block>().PlaySelectAnim();
                                        IsSwapping = true;

                                        Invoke("SwapBlock", 0.3f);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case TouchPhase.Ended:
                    mouseClick = false;

                    clickObject = null;

                    startPos = Camera.main.ScreenToWorldPoint(tempTouch.position);
                    endPos = Camera.main.ScreenToWorldPoint(tempTouch.position);
                    break;
                case TouchPhase.Canceled:

                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// A touch version of NormalMousePlay using the first touch. Moved phases call MouseMove only
    /// while the touch started a press and InputOk is set.
    /// </summary>
    private void NormalPlayTouchMode()
    {
        if (Input.touchCount > 0)
        {
            Touch tempTouch = Input.GetTouch(0);

            switch (tempTouch.phase)
            {
                case TouchPhase.Began:
                    mouseClick = true;
                    startPos = Camera.main.ScreenToWorldPoint(tempTouch.position);
                    endPos = Camera.main.ScreenToWorldPoint(tempTouch.position);

                    startPos.z = 0;

                    for (int i = 0; i < CurrentColumnRow.x; i++)
                    {
                        for (int j = 0; j < CurrentColumnRow.y; j++)
                        {
                            if (GameBoard[i, j].GetComponent<SpriteRenderer>().bounds.Contains(startPos))
                            {
                                clickObject = GameBoard[i, j];
                            }
                        }
                    }
                    break;
                case TouchPhase.Ended:
                    mouseClick = false;

                    clickObject = null;

                    startPos = Camera.main.ScreenToWorldPoint(tempTouch.position);
                    endPos = Camera.main.ScreenToWorldPoint(tempTouch.position);
                    break;
                case TouchPhase.Moved:
                    if (mouseClick && InputOk)
                    {
                        endPos = Camera.main.ScreenToWorldPoint(tempTouch.position);
                        MouseMove();
                    }
                    break;
                case TouchPhase.Canceled:

                    break;
                default:
                    break;
            }
        }
    }
    
    //다른 기기서 보이는 화면과 에디터에서 구현이 달라서 만든 임시방편..
    public void InputTrue()
    {
        Debug.Log("InputTrue");
        InputOk = true;
    }

    /// <summary>
    /// Adds the fixed sGiveStar amount, 5 by default, to EarnStar.
    /// </summary>
    private void PresentClearRewardStar()
    {
        Singleton<GameDataPlayControl>.Instance.EarnStar += sGiveStar;
    }

    /// <summary>
    /// Returns true only when every existing block is STOP. Null cells are skipped, so a partly
    /// built board does not block input.
    /// </summary>
    private bool CheckMoveBlocksStatus()
    {
        for (int i = 0; i < CurrentColumnRow.x; i++)
        {
            for (int j = 0; j < CurrentColumnRow.y; j++)
            {
                if ( GameBoard[i, j] != null && GameBoard[i, j].GetComponent<Block>().CurrentStatus != BlockStatus.STOP)
                {
                    return false;
                }
            }
        }

        return true;
    }
    
    // Update is called once per frame
    void Update()
    {
        // Input runs before the unlock check below, so a slide that starts this frame locks
        // InputOk after the check of the frame before.
        TouchMode();

        // This unlocks input once every existing block is back in STOP. It also sets InputOk again
        // after a time-out or swap lock, so other gates must keep play stopped in those cases.
        if (GameBoard != null && CheckMoveBlocksStatus() == true)
        {
            InputOk = true;
        }
        else
        {

        }

        // The countdown runs only in mode 1 and only after GameModeEffectEnd has set IsStartTime.
        if (gameMode == 1 && IsStartTime == true)
        {
            timeLimit -= Time.deltaTime;
            // The display shows whole seconds by truncation, so 12.6 shows "12" and 0.95 already
            // shows "0". Slides are still allowed until timeLimit drops below 0.9.
            int value = (int)timeLimit;
            sModeValueDisplay.transform.Find("ModeValueText").gameObject.GetComponent<Text>().text = value.ToString();

            // Once below 0.1, the countdown stops and the failure window opens after 1 s. The next
            // frame's status check may set InputOk again, but MouseMove's timeLimit >= 0.9 test
            // keeps refusing slides.
            if (timeLimit < 0.1f)
            {
                IsStartTime = false;
                InputOk = false;
                GameViewButtonOnOff(false);
                Invoke("DisplayFailureWindow", 1.0f);
            }
        }
    }
}
