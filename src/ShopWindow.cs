/*
 * Runs the block shop panel and the choice of block type used in play. Start gathers the ShopBlock
 * children, links each one back to this window, unlocks the bought ones and checks the current
 * type. ShopBlockOnClick, called by a ShopBlock, moves the check, stores the new type in
 * GameDataPlayControl and passes it to PlayMain. Opening the panel pauses block making, and
 * closing it re-enables PlayMain only when the initial view is hidden.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class ShopWindow : MonoBehaviour
{
    [SerializeField] private GameObject[] sShopBlock;
    [SerializeField] private ShopBlock[] sShopBlocks;
    [SerializeField] private GameObject sShopBlockContent;
    [SerializeField] private Text sStarCount;
    [SerializeField] private GameObject sInitMenu;
    [SerializeField] private GameObject sGameMain;
    [SerializeField] private GameObject sInitialView;
    [SerializeField] private GameObject sGameView;
    [SerializeField] private GameObject sViewAdButton;
    [SerializeField] private GameObject sBlockShopViewAd;
    [SerializeField] private GameObject sCanvas;
    [SerializeField] private GameObject sFrontBackground;


    private int WhoCalledMe;
    private int starCount;
    private int currentBlockType;
    /// <summary>
    /// Setting it also updates the on-screen star label.
    /// </summary>
    public int StarCount {
        set {
            sStarCount.text = value.ToString();
            starCount = value;
        }
    }
    public int CurrentBlockType { get => currentBlockType; set => currentBlockType = value; }

    private void Awake()
    {
    }

    private void OnEnable()
    {
        Debug.Log(string.Format("ShopWindow OnEnable CurrentBlockType = {0}", PlayerPrefs.GetInt("CURRENTBLOCKTYPE")));
        // OnEnable runs on every opening, and on the first opening it runs before Start, so the
        // label is current each time.
        StarCount = Singleton<GameDataPlayControl>.Instance.EarnStar;
        sGameMain.GetComponent<PlayMain>().DisableMakingBlock();
        sFrontBackground.SetActive(true);
    }

    public void InitFrontBackground() {
        sFrontBackground.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        ShopBlock[] shopBlocks = sShopBlockContent.gameObject.GetComponentsInChildren<ShopBlock>();
         
        sShopBlocks = new ShopBlock[shopBlocks.Length];
        for (int i = 0; i < shopBlocks.Length; i++) {
            sShopBlocks[i] = shopBlocks[i];
        }

        for (int i = 0; i < sShopBlocks.Length; i++) {
            sShopBlocks[i].ShopWindow = this;
            // This runs after each child's Awake has locked it, so bought blocks end up unlocked
            // and are not relocked.
            if (Singleton<GameDataPlayControl>.Instance.CheckBuyItem(sShopBlocks[i].name))
            {
                Debug.Log("BuyItem --------------------------------------------");
                sShopBlocks[i].LockImage = false;
            }
        }
        Debug.Log(string.Format("buyitem = {0}", PlayerPrefs.GetString("BUYITEMLIST")));

        //단순히 체크이미지만 옴겨주는거! 
        ClearBlockCheck();
        CurrentBlockType = Singleton<GameDataPlayControl>.Instance.CurrentBlockType;
        Debug.Log("CurrentBlockType = " + CurrentBlockType);
        Debug.Log("currentBlockType = " + PlayerPrefs.GetInt("CURRENTBLOCKTYPE"));
        // The block type is used as an array index, so a child's position must match the number in
        // its name. For example, the fourth child must be named with 3.
        sShopBlocks[CurrentBlockType].CheckImage = true;

        Debug.Log(string.Format("GameDataPlayControl.Instance.CurrentBlockType = {0}", Singleton<GameDataPlayControl>.Instance.CurrentBlockType));
    }

    public void OpenToInitialView() {
        gameObject.SetActive(true);
        WhoCalledMe = 1;
    }
    public void BlockShopViewAdButtonOnOff(bool value) {
        sViewAdButton.GetComponent<ViewAdReward>().ViewAdButtonOnOff(value);
    }

    public void PrevButtonOnClick() {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        // Closing goes through OnDisable, which decides whether PlayMain resumes.
        gameObject.SetActive(false);
    }

    public void GameViewPrevButtonOnClick()
    {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        gameObject.SetActive(false);
    }

    private void ClearBlockCheck() {
        for(int i = 0; i < sShopBlocks.Length; i ++) {
            sShopBlocks[i].CheckImage = false;
        }
    }

    private void SetBlockCheck(int checkNum) {
        sShopBlocks[checkNum - 1].transform.Find("check").gameObject.SetActive(true);
    }

    public void ShopBlockOnClick(GameObject obj) {
        ClearBlockCheck();
        obj.GetComponent<ShopBlock>().CheckImage = true;

        // The block type comes from the digits in the clicked object's name, the same way
        // ShopBlock.Awake derives it.
        string intExceptStr = Regex.Replace(obj.name, @"\D", "");
        int blockNum = int.Parse(intExceptStr);

        CurrentBlockType = blockNum;
        Debug.Log("ShopBlockOnClick");
        Singleton<GameDataPlayControl>.Instance.CurrentBlockType = CurrentBlockType;
        // Refreshes the label after a purchase, because ShopBlock deducts the stars before calling
        // here.
        StarCount = Singleton<GameDataPlayControl>.Instance.EarnStar;
        sGameMain.GetComponent<PlayMain>().ChangePlayBlockType(CurrentBlockType);
        
        Debug.Log(string.Format("ShopBlockOnClick CurrentBlockType = {0}", CurrentBlockType));
    }

    private void OnDisable()
    {
        // If the shop was opened over the initial view, PlayMain stays off. If it was opened from
        // the game view, PlayMain is re-enabled and block making, paused in OnEnable, is turned
        // back on.
        if (sInitialView.activeSelf)
        {
            if (sGameMain != null)
            {
                sGameMain.GetComponent<PlayMain>().enabled = false;
            }
        }
        else {
            if (sGameMain != null)
            {
                sGameMain.GetComponent<PlayMain>().enabled = true;
                sGameMain.GetComponent<PlayMain>().EnableMakingBlock();
            }
        }

        InitFrontBackground();
        Debug.Log("ShopWindow sBlockShopViewAd.GetComponent<ViewAdRule>().ShowBadgeIcon();");
    }

    private void OnDestroy()
    {
        Debug.Log(string.Format("ShopWindow OnDestroy CurrentBlockType = {0}", PlayerPrefs.GetInt("CURRENTBLOCKTYPE")));
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
