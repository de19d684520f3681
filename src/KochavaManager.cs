/*
 * Sends analytics events to the Kochava tracker. Each public method builds one Kochava.Event and
 * fills its fields from its arguments, the device id or the GameDataPlayControl singleton. It then
 * sends the event at once; nothing is batched or stored here. AdClick relies on GetClearLevel to
 * find the player's current level.
 */
using UnityEngine;

public class KochavaManager : MonoBehaviour {

    /// <summary>
    /// Serialized signature that KochavaPurchaseReceiptEvent passes along with every Google Play
    /// receipt.
    /// </summary>
    [SerializeField]
    private string sReceipt_data_signature;

	private void Start () {
		
	}

    public void KochavaPurchaseReceiptEvent(decimal price, string currency, string productName, string receipt) {

        Kochava.Event e = new Kochava.Event(Kochava.EventType.Purchase);
        // The decimal price is cast to double before it is assigned to the event.
        e.price = (double)price;
        e.currency = currency;
        e.name = productName;

        Debug.Log(string.Format("price = {0}, currency = {1}, productName = {2}, receipt = {3}", price, currency, productName, receipt));

        e.setReceiptFromGooglePlayStore(receipt, sReceipt_data_signature);

        Debug.Log("receipt = " + receipt);

        Kochava.Tracker.SendEvent(e);
    }

    // 레벨 클리어 이벤트
    public void LevelCompleteEvent(int levelNum) {

        Kochava.Tracker.SendEvent(new Kochava.Event(Kochava.EventType.LevelComplete) {
            userId = Kochava.Tracker.GetDeviceId(),
            name = "LevelComplete",
            completed = true,
            level = levelNum.ToString() + "Level"
        });

    }

    // 스테이지 클리어
    public void StageClearEvent2(int levelNum, int stageNum, int getstarcount, int moveCount, int swapItemCount, int totalMoveCount, int replyCount, bool again) {

        // Stage metrics go in the generic fields: duration holds stars, quantity moves, spatialX
        // swaps, spatialY total moves and spatialZ retries, and completed carries the again flag.
        Kochava.Tracker.SendEvent(new Kochava.Event(Kochava.EventType.LevelComplete) {
            userId = Kochava.Tracker.GetDeviceId(),
            level = string.Format("Level_{0}/Stage_{1}/Clear", levelNum, stageNum),
            name = Kochava.Tracker.GetDeviceId(),
            duration = getstarcount,
            quantity = moveCount,
            spatialX = swapItemCount,
            spatialY = totalMoveCount,
            spatialZ = replyCount,
            completed = again
        });
    }

    public void StageClearEvent(int levelNum, int currentstageNum, int totalstagecount, int getstarcount/*하트개수*/, 
                                                        int moveCount/*이동회수*/, int swapItemCount/*스왑횟수*/, int totalMoveCount /*총이동가능회수*/, 
                                                        int replyCount/*다시하기횟수*/, bool again, double playtime) {

        // Sent as a TutorialComplete event, with first and repeat clears told apart by the name
        // suffix. For example, a first clear of level 2, stage 3 of 10 is named
        // Lv2_Stage3/10_FirstClear.
        Kochava.Event e = new Kochava.Event (Kochava.EventType.TutorialComplete);

        string category = string.Empty;

        // 최초 클리어 인지 여부
        if(!again) {
            category = string.Format("Lv{0}_Stage{1}/{2}_FirstClear", levelNum, currentstageNum, totalstagecount);
        } else {
            category = string.Format("Lv{0}_Stage{1}/{2}_AgainClear", levelNum, currentstageNum, totalstagecount);
        }

        e.userId = Kochava.Tracker.GetDeviceId();       // 사용자 아이디
        e.level = levelNum.ToString();                  // 스테이지레벨
        // category has already been formatted, so this second Format returns it unchanged as long
        // as it holds no braces.
        e.name = string.Format(category, levelNum, currentstageNum, totalstagecount);
        e.duration = getstarcount;                      // 획득한 하트
        e.quantity = moveCount;                         // 해당스테이지 이동회수
        e.spatialX = swapItemCount;                     // 해당스테이지 레설이동 스왑개수 
        e.spatialY = totalMoveCount;                    // 해당스테이지 총 이동 회수
        e.spatialZ = replyCount;                        // 다시하기 횟수
        e.completed = again;                            // 다시하기 여부
        e.maxRatingValue = Singleton<GameDataPlayControl>.Instance.TurnCount; // 유저 총 보유 하트 개수
        e.price = Singleton<GameDataPlayControl>.Instance.TotalUseMoveItemCount; // 유저가 스왑아이템 사용한 총 개수
        e.ratingValue = playtime;                       // 해당스테이지를 플레이 한 시간!

        Kochava.Tracker.SendEvent(e);
    }

    public void SubscriptionCompleteEvent(string productId, double price) {
        Kochava.Tracker.SendEvent(new Kochava.Event(Kochava.EventType.Purchase) {
            name = productId,
            price = price
        });
    }


    // 로그인(구글) 실패 여부  , 성공여부
    public void RegistrationCompleteEvent(bool isloginSuccess) {

        Kochava.Tracker.SendEvent(new Kochava.Event(Kochava.EventType.RegistrationComplete) {
            name = "RegistrationComplete",
            userId = Kochava.Tracker.GetDeviceId(),
            completed = isloginSuccess
        });

    }

    public void StartTrialEvent(string productId) {

        // Uses a custom event name string instead of a predefined EventType.
        Kochava.Tracker.SendEvent(new Kochava.Event("Start Trial") {
            name = productId
        });
    }

    public void SubscribePurchaseEvent(string productId) {

        Kochava.Tracker.SendEvent(new Kochava.Event(Kochava.EventType.Purchase) {
            name = productId
        });
    }

    // 광고 클릭
    public void AdClick(string name) {
        Kochava.Event e = new Kochava.Event(Kochava.EventType.AdView);

        e.userId = Kochava.Tracker.GetDeviceId();

        // The level is the last one GetClearLevel finds with a non-negative completed-stage value,
        // and duration reports that level's value.
        int CurrentLevel = GetClearLevel();

        e.level = string.Format("Level {0}", CurrentLevel);     // 레벨
        e.duration = Singleton<GameDataPlayControl>.Instance.GetCompleteStage(CurrentLevel);
        e.quantity = Singleton<GameDataPlayControl>.Instance.TurnCount;                    // 하트 개수
        e.name = name;

        Kochava.Tracker.SendEvent(e);
    }

    /// <summary>
    /// Scans levels upward from 0 and returns the one before the first whose GetCompleteStage is
    /// negative. Example: values 4, 2, -1 return 1, and a negative value at level 0 returns -1. If
    /// levels 0 to 51 are all non-negative, the scan stops and returns -1.
    /// </summary>
    public int GetClearLevel() {
        
        for(int i = 0; ; i++) {
            if (Singleton<GameDataPlayControl>.Instance.GetCompleteStage(i) < 0) {
                i--;
                return i;
            } else {
                if (i > 50)
                    return -1;
            }
                
        }
    }

	// Update is called once per frame
	private void Update () {
		
	}
}
