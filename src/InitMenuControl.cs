/*
 * Runs the main menu. Awake wires the localized text objects and sets the language. Start then
 * plays the intro music, opens the daily reward view, mirrors the saved sound setting, shows the
 * turn count, checks the subscription, shows an interstitial ad and opens the intro on first play.
 * The remaining methods are button handlers that swap which views are active and flip saved flags
 * in the GameDataPlayControl singleton, plus test helpers that change saved data directly.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InitMenuControl :MonoBehaviour
{

    [SerializeField]
    private GameObject sInitialView;
    [SerializeField]
    private GameObject sLevelView;
    [SerializeField]
    private GameObject sGameMain;
    [SerializeField]
    private GameObject sShopWindow;

    // 로그인 보상
    [SerializeField]
    private GameObject sRewardView;

    // 나가기 팝업
    [SerializeField]
    private GameObject sExitPopUp;

    // 아이템 구매창 
    [SerializeField]
    private GameObject sBuyItemWindow;

    // 구독 팝업
    [SerializeField]
    private GameObject sSubscriptionPopUp;

    // 최초 플레이시 인트로 뷰
    [SerializeField]
    private GameObject sIntroViewTextTyper;

    [SerializeField]
    private FeedBackMessage sFeedBackMessage;

    [SerializeField]
    private LevelClearEndingView sEmotionTexts;

    [SerializeField]
    private GameObject sSubscriptionInfoPopUp;

    [SerializeField]
    private GameObject sAdObject;

    [SerializeField]
    private GameObject sDebugText;

    /// <summary>
    /// Registration happens in Awake so the language is already applied when Start, this one
    /// included, reads text through MultiLang.
    /// </summary>
    private void Awake() {

        Singleton<MultiLang>.Instance.AddEmotionObject(sEmotionTexts);
        Singleton<MultiLang>.Instance.AddFeedBackObject(sFeedBackMessage);
        Singleton<MultiLang>.Instance.SetLanguage();

    }

    // Use this for initialization
    private void Start() {

        SoundManager.Instance.Play_IntroBackgorund_Music();

	
        // RewardDate is parsed with DateTime.Parse, which throws on a string it cannot read. The
        // reward view opens only when the saved date is strictly before today; a date of today or
        // later shows nothing.
        if (System.DateTime.Parse(Singleton<GameDataPlayControl>.Instance.RewardDate) < System.DateTime.Today) {

            sRewardView.SetActive(true);
        }


        if (Singleton<GameDataPlayControl>.Instance.SoundOnOff) {
            SoundManager.Instance.SoundOnOff = true;
        } else {
            SoundManager.Instance.SoundOnOff = false;
        }


        // Pushes the saved turn count into the GameMain display once at startup.
        int TurnCount = Singleton<GameDataPlayControl>.Instance.TurnCount;
        sGameMain.GetComponent<GameMain>().ChangeTurnCountTextValue(TurnCount);



        // 구독해서 아이템을 적용시켰너가 만료되었는지 체크하자.
        if (gameObject.GetComponent<SubscriptionManagement>().IsPurchasedSubscriptionItem()) {
            
            // Only a bought subscription is checked. An expired one is reset and announced with
            // localized text 69; otherwise its reward item is handed out on this launch.
            if(gameObject.GetComponent<SubscriptionManagement>().IsExpiredSubscription()) {

                gameObject.GetComponent<SubscriptionManagement>().InitPurchasedSubscriptionItem();

                string subscriptionExpired = Singleton<MultiLang>.Instance.GetText(69);

                sSubscriptionInfoPopUp.GetComponent<SubscriptionInfoScript>().SetStringInfoText(subscriptionExpired);
                sSubscriptionInfoPopUp.SetActive(true);
            } else {
                gameObject.GetComponent<SubscriptionManagement>().GiveSubscriptionRewardItem();
            }
        }

        // 초기 화면 전면 광고
        sInitialView.GetComponent<InitialView>().ShowInterstitialAD();

        // 최초 플레이때 인트로 보여지게 하기.
        if(Singleton<GameDataPlayControl>.Instance.OpenintroViewOk) {
            // The flag is cleared right after the intro opens, so it opens by itself only once;
            // OpenIntroView can still open it later.
            sIntroViewTextTyper.SetActive(true);
            Singleton<GameDataPlayControl>.Instance.OpenintroViewOk = false;
        }
    }

    private void OnEnable() {

    }

    public void OpenIntroView() {
        sIntroViewTextTyper.SetActive(true);
    }

    /// <summary>
    /// Each call flips the debug text panel between shown and hidden.
    /// </summary>
    public void ShowDebugText() {
        if (sDebugText.activeSelf) {
            sDebugText.SetActive(false);
        } else {
            sDebugText.SetActive(true);
        }
    }

    public void InitSubscription() {
        Singleton<GameDataPlayControl>.Instance.InitSubscriptionItem();
    }

    /// <summary>
    /// Grants 100 turns and one swap item at most once per calendar day while a subscription is
    /// active. Example: if GiveSubscriptionDate was yesterday, compare.Days is 1, so the grant runs
    /// and stamps today; a second call on the same day gets Days 0 and does nothing. The stamp is
    /// written with ToShortDateString and read back with DateTime.Parse, and both use the current
    /// culture.
    /// </summary>
    private void GiveSubscriptionItemCheck() {
        
        System.TimeSpan compare = System.DateTime.Today - System.DateTime.Parse(Singleton<GameDataPlayControl>.Instance.GiveSubscriptionDate);

        int day = compare.Days;

        if (Singleton<GameDataPlayControl>.Instance.SubscriptionItemOk && day > 0) {


            Debug.Log(string.Format("--------------   InitMenuControl Date = {0}", Singleton<GameDataPlayControl>.Instance.GiveSubscriptionDate));

            // 만료가 되지 않았으면
            if(!IsExpiredSubscriptionItem(2)) {
                Singleton<GameDataPlayControl>.Instance.TurnCount += 100;
                Singleton<GameDataPlayControl>.Instance.SwapBlockItemCount++;

                Singleton<GameDataPlayControl>.Instance.GiveSubscriptionDate = System.DateTime.Today.ToShortDateString();

                sSubscriptionPopUp.SetActive(true);
            } else {

                sSubscriptionInfoPopUp.GetComponent<SubscriptionInfoScript>().SetStringInfoText("Subscription is Expired.");
                sSubscriptionInfoPopUp.SetActive(true);

                Singleton<GameDataPlayControl>.Instance.InitSubscriptionItem();
            }
        }
    }

    /// <summary>
    /// Types 1 and 2 both count whole days from today to SubscriptionExpiredDate; any other type
    /// leaves day at 0 and so reports not expired. An expiry of tomorrow gives 1 and today gives 0,
    /// both not expired; yesterday gives -1, which is expired.
    /// </summary>
    private bool IsExpiredSubscriptionItem(int type) {

        int day = 0;
        System.DateTime compareDate = new System.DateTime();

        switch (type) {

            case 1:

                compareDate = System.DateTime.Parse(Singleton<GameDataPlayControl>.Instance.SubscriptionExpiredDate);
                day = (int)(compareDate - System.DateTime.Today).Days;

                break;


            case 2:

                compareDate = System.DateTime.Parse(Singleton<GameDataPlayControl>.Instance.SubscriptionExpiredDate);
                day = (int)(compareDate - System.DateTime.Today).Days;

                break;

        }

        if (day >= 0) {
            return false;
        }

        return true;
    }

    public void ShowBuyItemWindow() {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();

        sBuyItemWindow.SetActive(true);
        Debug.Log(string.Format("ShowBuyItemWindow()"));
    }

    public void hideBuyItemWindow() {
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();


        sGameMain.GetComponent<PlayMain>().enabled = true;
        sBuyItemWindow.SetActive(false);
    }

    public void DailyRewardTest() {
        string today = "3/6/2018";

        // Overwrites the REWARDDATE preference with a fixed string and writes it to storage
        // immediately.
        PlayerPrefs.SetString("REWARDDATE", today);
        PlayerPrefs.Save();
    }

    private void OnDestroy() {
        

    }

    public void StageCellClickOnOffButton(GameObject obj) {
        
        
        // Test mode and the stage ad flag always flip together. The banner is shown when test mode
        // turns off and hidden when it turns on, and the label is the child named Text.
        if(Singleton<GameDataPlayControl>.Instance.TestMode) {
            Singleton<GameDataPlayControl>.Instance.TestMode = false;
            obj.transform.Find("Text").gameObject.GetComponent<Text>().text = "TestOff";

            Singleton<GameDataPlayControl>.Instance.StageAdsOff = false;

            sAdObject.GetComponent<admobScript>().ShowBannerViewOnOff(true);
        } else {
            Singleton<GameDataPlayControl>.Instance.TestMode = true;
            obj.transform.Find("Text").gameObject.GetComponent<Text>().text = "TestOn";

            Singleton<GameDataPlayControl>.Instance.StageAdsOff = true;

            sAdObject.GetComponent<admobScript>().ShowBannerViewOnOff(false);
        }
    }

    // 광고 제거 온/오프
    public void StageAdsOffButton(GameObject obj) {

        // Flips only StageAdsOff and its label; unlike the test toggle, this leaves the banner as
        // it is.
        if (Singleton<GameDataPlayControl>.Instance.StageAdsOff) {

            Singleton<GameDataPlayControl>.Instance.StageAdsOff = false;
            obj.transform.Find("Text").gameObject.GetComponent<Text>().text = "광고제거 off";
        } else {

            Singleton<GameDataPlayControl>.Instance.StageAdsOff = true;
            obj.transform.Find("Text").gameObject.GetComponent<Text>().text = "광고제거 on";
        }
    }


    // 나가기 버튼
    public void ExitPopUpOkButtonClick() {
        // Uses the Android Java bridge to send the app's task to the background instead of
        // quitting, so this path needs an Android player.
        AndroidJavaClass p = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = p.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call<bool>("moveTaskToBack", true);
    }

    public void ExitPopUpNoButtonClick() {
        sExitPopUp.SetActive(false);
    }

    public void ExitPopUpExitButtonClick() {
        sExitPopUp.SetActive(false);
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, which wipes all data saved there.
    /// </summary>
    public void ClearAllSaveData() {
        PlayerPrefs.DeleteAll();
    }

    ///////////////////////////////////////////////////////////////////////////
    // 상점 버튼 클릭
    public void ShopButtonOnClick() {

        SoundManager.Instance.Play_ButtonClick_Effect_Sound();

        ShopWindowOpen();
    }

    public void ShowInitBackground() {

    }

    // 상점 창 오픈
    public void ShopWindowOpen() {

        // Disabling this component stops its Update calls while the shop is open; Start has
        // already run and does not run again on re-enable.
        this.enabled = false;
        sShopWindow.SetActive(true);
    }

    // 랭킹 버튼 클릭
    public void RankingButtonOnClick() {

        SoundManager.Instance.Play_ButtonClick_Effect_Sound();

        Debug.Log(string.Format("RankingButtonOnClick()"));
    }

    // 업적 버튼 클릭
    public void AchiveButtonOnClick() {

        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        Debug.Log(string.Format("AchiveButtonOnClick()"));
    }

    public void ShareButtonOnClick() {
    }

    // 레벨 버튼 클릭
    public void GoLevelView() {

        SoundManager.Instance.Play_ButtonClick_Effect_Sound();

        sInitialView.SetActive(false);
        sLevelView.SetActive(true);
    }

    public void TestSubScription() {
        Singleton<GameDataPlayControl>.Instance.TestSubScriptionItem();
    }

    public void SubscriptionCheckButtonOnClick() {

        
        // Writes the saved subscription flag and dates into the debug text, one per line, so the
        // state can be checked on a device.
        sDebugText.GetComponent<Text>().text = string.Format("\nSubscripItemOk = {0}, \nPurchasedDate = {1}, \nExpiredDate = {2}, \nPurchasedLocalDate = {3}, \nExpiredLocalDate = {4},\nGiveSubscriptionItemDate = {5}", 
                                        Singleton<GameDataPlayControl>.Instance.SubscriptionItemOk,
                                        Singleton<GameDataPlayControl>.Instance.BuySubscriptionDate,
                                        Singleton<GameDataPlayControl>.Instance.SubscriptionExpiredDate,
                                        Singleton<GameDataPlayControl>.Instance.BuySubscriptionLocalDate,
                                        Singleton<GameDataPlayControl>.Instance.SubscriptionLocalExpiredDate,
                                        Singleton<GameDataPlayControl>.Instance.GiveSubscriptionDate);

    }

    public void OpenTotalLevelTotalStage() {

        // Runs TotalLevelCount - 1 times, so with 5 levels, indices 0 to 3 are marked complete and
        // the last index is not. ClearMoveDataControl then fills in move data for all levels.
        for(int levelCount = 0; levelCount < sLevelView.GetComponent<LevelViewController>().TotalLevelCount - 1; levelCount++) {
            sLevelView.GetComponent<LevelViewController>().SetLevelStageAllComplete(levelCount);
        }

        gameObject.GetComponent<ClearMoveDataControl>().SetTestMoveDataAllLevel();
    }
    ///////////////////////////////////////////////////////////////////////////


    // Update is called once per frame
    private void Update() {

    }
}
