/*
 * Keeps the subscription state held in the GameDataPlayControl singleton. Purchase and restore
 * calls set the owned flag, the package value and the server and local date strings, then hide the
 * buy button, the banner and the subscription popup. Dates are stored with ToShortDateString and
 * read back with DateTime.Parse, so both sides rely on the current culture's short date format.
 * IsExpiredSubscription and GiveSubscriptionRewardItem compare those stored dates with today, and
 * the latter grants its reward at most once per calendar day. Cancelling and expiry both reset
 * everything through the singleton's InitSubscriptionItem.
 */
using UnityEngine;

public class SubscriptionManagement : MonoBehaviour 
{
    [SerializeField]
    private GameObject sGiveSubscriptionItemPopUp;
    [SerializeField]
    private GameObject sSubscriptionPopUp;
    [SerializeField]
    private GameObject sBuyItemPopUp;
    [SerializeField]
    private admobScript sAdmobScript;
    [SerializeField]
    private GameMain sGameMain;
    [SerializeField]
    private GameObject sSwipeItemButton;

    [SerializeField]
    private int sRewardMoveItemCount = 100; //구독한 유저에게 주는 보상(이동수 증가)
    [SerializeField]
    private int sRewardSwapItemCount = 1; //구독한 유저에게 주는 보상(스왑아이템 증가)

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// 현재 구독여부 상태 보고 true or false 반환
    /// </summary>
    public bool IsPurchasedSubscriptionItem()
    {
        // Reflects only the stored flag; it does not check the expiry date.
        if (Singleton<GameDataPlayControl>.Instance.SubscriptionItemOk == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 구매한 구독 아이템이 있다면 구독여부, 구독날짜를 초기화
    /// </summary>
    public void SetSubscribing(System.DateTime purchaseddate, System.DateTime expiredate, System.TimeSpan remaintime, int subscriptionitemtype)
    {
        // Unlike PurchaseSubscriptionItem, this path skips ServerDateToLocalDate and records today
        // as the last reward day, so GiveSubscriptionRewardItem grants nothing until tomorrow.
        Singleton<GameDataPlayControl>.Instance.SubscriptionItemOk = true;
        Singleton<GameDataPlayControl>.Instance.BuySubscriptionValue = subscriptionitemtype;
        Singleton<GameDataPlayControl>.Instance.IsExpired = false;
        
        Singleton<GameDataPlayControl>.Instance.BuySubscriptionDate = purchaseddate.ToShortDateString(); 
        Singleton<GameDataPlayControl>.Instance.SubscriptionExpiredDate = expiredate.ToShortDateString();
        
        Singleton<GameDataPlayControl>.Instance.BuySubscriptionLocalDate = purchaseddate.ToShortDateString();
        // The local expiry counts whole days from today, not from the purchase date; for example,
        // a remaining span of 29 days 20 hours gives today plus 29 days.
        Singleton<GameDataPlayControl>.Instance.SubscriptionLocalExpiredDate = System.DateTime.Today.AddDays(remaintime.Days).ToShortDateString();

        Singleton<GameDataPlayControl>.Instance.GiveSubscriptionDate = System.DateTime.Today.ToShortDateString();

        sBuyItemPopUp.GetComponent<BuyItem>().OpenBuySubscriptionButtonOnOff(false);
        sAdmobScript.ShowBannerViewOnOff(false);
        sSubscriptionPopUp.SetActive(false);
    }

    /// <summary>
    /// 구독 아이템 처리
    /// </summary>
    public void PurchaseSubscriptionItem(int type, System.DateTime purchasedDate, System.DateTime expiredDate, System.TimeSpan remaintime) //type에는 3가지 패키지 종류가 들어간다.
    {
        // The three cases differ only in the package value stored; any other type changes nothing.
        switch (type)
        {
            case 1: //1개월 패키지
                Singleton<GameDataPlayControl>.Instance.SubscriptionItemOk = true;
                Singleton<GameDataPlayControl>.Instance.BuySubscriptionValue = 1;
                Singleton<GameDataPlayControl>.Instance.IsExpired = false;
                
                //시간값을 보정한다.
                ServerDateToLocalDate(purchasedDate, expiredDate);
                
                // Recording yesterday as the last reward day makes today count as a new day, so
                // the first GiveSubscriptionRewardItem call after purchase pays out at once.
                Singleton<GameDataPlayControl>.Instance.GiveSubscriptionDate = System.DateTime.Today.AddDays(-1).ToShortDateString();

                sBuyItemPopUp.GetComponent<BuyItem>().OpenBuySubscriptionButtonOnOff(false);
                sAdmobScript.ShowBannerViewOnOff(false);
                sSubscriptionPopUp.SetActive(false);
                break;
            case 2: //3개월 패키지
                Singleton<GameDataPlayControl>.Instance.SubscriptionItemOk = true;
                Singleton<GameDataPlayControl>.Instance.BuySubscriptionValue = 2;
                Singleton<GameDataPlayControl>.Instance.IsExpired = false;
                
                ServerDateToLocalDate(purchasedDate, expiredDate);
                
                Singleton<GameDataPlayControl>.Instance.GiveSubscriptionDate = System.DateTime.Today.AddDays(-1).ToShortDateString();

                sBuyItemPopUp.GetComponent<BuyItem>().OpenBuySubscriptionButtonOnOff(false);
                sAdmobScript.ShowBannerViewOnOff(false);
                sSubscriptionPopUp.SetActive(false);
                break;
            case 3: //1년간 패키지
                Singleton<GameDataPlayControl>.Instance.SubscriptionItemOk = true;
                Singleton<GameDataPlayControl>.Instance.BuySubscriptionValue = 3;
                Singleton<GameDataPlayControl>.Instance.IsExpired = false;
                
                ServerDateToLocalDate(purchasedDate, expiredDate);
                
                Singleton<GameDataPlayControl>.Instance.GiveSubscriptionDate = System.DateTime.Today.AddDays(-1).ToShortDateString();

                sBuyItemPopUp.GetComponent<BuyItem>().OpenBuySubscriptionButtonOnOff(false);
                sAdmobScript.ShowBannerViewOnOff(false);
                sSubscriptionPopUp.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 구독 아이템을 해지하면 현재 구독중지
    /// </summary>
    public void CancelSubscriptionItem() //해지처리
    {
        // Cancellation and expiry share the same reset; neither touches the popups or the banner.
        InitPurchasedSubscriptionItem();
    }

    /// <summary>
    /// 구독기간이 만료되면 해당 구독 상품 비활성화
    /// </summary>
	public void ExpiredSubscription()  //소멸처리
    {
        InitPurchasedSubscriptionItem();
    }

    /// <summary>
    /// 유저의 구독아이템이 만료가 되었는가 확인한다.
    /// </summary>
    public bool IsExpiredSubscription()
    {
        // Today minus the stored local expiry date is zero or negative up to and including the
        // expiry day. With an expiry on the 5th, the result is false on the 5th and true from the
        // 6th.
        System.TimeSpan remianingtime = System.DateTime.Today - System.DateTime.Parse(Singleton<GameDataPlayControl>.Instance.SubscriptionLocalExpiredDate);
        int remainingday = remianingtime.Days;
        if (remainingday <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 구독 여부, 구독 기간, 사용자에게 보상을 주는 기록들을 초기화 한다.
    /// </summary>
    public void InitPurchasedSubscriptionItem()
    {
        Singleton<GameDataPlayControl>.Instance.InitSubscriptionItem();
    }

    /// <summary>
    /// 구독을 했다면 구독자에게 매일 보상을 준다.
    /// </summary>
    public void GiveSubscriptionRewardItem()
    {
        // Today is at midnight and the stored date carries no time, so this difference counts
        // whole calendar days since the last reward.
        System.TimeSpan remianingtime = System.DateTime.Today - System.DateTime.Parse(Singleton<GameDataPlayControl>.Instance.GiveSubscriptionDate);
        int remainingday = remianingtime.Days;
        if (remainingday > 0) //보상팝업을 띄운날과 비교하여 날짜의 차이가 생긴다면 보상해준다.
        {
            // The new TurnCount is pushed to the turn text straight away.
            Singleton<GameDataPlayControl>.Instance.TurnCount += sRewardMoveItemCount;
            sGameMain.ChangeTurnCountTextValue(Singleton<GameDataPlayControl>.Instance.TurnCount);
            sSwipeItemButton.GetComponent<SwipeItem>().IncreaseItemCount(sRewardSwapItemCount);
            Singleton<GameDataPlayControl>.Instance.GiveSubscriptionItemCount++;
            // Recording today blocks a second reward from a repeat call on the same day.
            Singleton<GameDataPlayControl>.Instance.GiveSubscriptionDate = System.DateTime.Today.ToShortDateString();
            sGiveSubscriptionItemPopUp.SetActive(true);
        }
    }

    /// <summary>
    /// 서버에서 받은 구독시간을 사용자의 날짜, 시간에 맞게 변환한다. 사용자의 날짜 데이터가 10.0.2017 이라고 할때 날짜를 비교하여 서버에서 받은 시간에 보정치를 계산하여 더해준다.
    /// </summary>
    public void ServerDateToLocalDate(System.DateTime purchasedDate, System.DateTime expiredDate)
    {
        // TimeSpan.Days truncates toward zero, so a purchase time later today (a negative span
        // under one day) still falls into the zero case.
        System.TimeSpan calcTime = System.DateTime.Today - purchasedDate;

        if (calcTime.Days == 0)
        {
            Singleton<GameDataPlayControl>.Instance.BuySubscriptionDate = purchasedDate.ToShortDateString();
            Singleton<GameDataPlayControl>.Instance.SubscriptionExpiredDate = expiredDate.ToShortDateString();

            Singleton<GameDataPlayControl>.Instance.BuySubscriptionLocalDate = purchasedDate.ToShortDateString();
            Singleton<GameDataPlayControl>.Instance.SubscriptionLocalExpiredDate = expiredDate.ToShortDateString();
        }
        else if (calcTime.Days < 0)
        {
            Singleton<GameDataPlayControl>.Instance.BuySubscriptionDate = purchasedDate.ToShortDateString();
            Singleton<GameDataPlayControl>.Instance.SubscriptionExpiredDate = expiredDate.ToShortDateString();
            // When the purchase date is at least one day after the device's date, the local dates
            // move one day back; the server dates stay as received.
            Singleton<GameDataPlayControl>.Instance.BuySubscriptionLocalDate = purchasedDate.AddDays(-1).ToShortDateString();
            Singleton<GameDataPlayControl>.Instance.SubscriptionLocalExpiredDate = expiredDate.AddDays(-1).ToShortDateString();
        }
        else if (calcTime.Days > 0)
        {
            Singleton<GameDataPlayControl>.Instance.BuySubscriptionDate = purchasedDate.ToShortDateString();
            Singleton<GameDataPlayControl>.Instance.SubscriptionExpiredDate = expiredDate.ToShortDateString();
            // When the device is one or more days ahead, the local dates move forward by exactly
            // one day whatever the size of the gap; for example, today the 10th and purchase the
            // 7th gives a local purchase date of the 8th.
            Singleton<GameDataPlayControl>.Instance.BuySubscriptionLocalDate = purchasedDate.AddDays(1).ToShortDateString();
            Singleton<GameDataPlayControl>.Instance.SubscriptionLocalExpiredDate = expiredDate.AddDays(1).ToShortDateString();
        }
    }

	// Update is called once per frame
	void Update () {
		
	}
}
