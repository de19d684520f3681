/*
 * Drives the swap-item button. It shows the saved swap item count, or an empty badge when none are
 * left. On click it arms swap mode, cancels it, or opens the buy window when no items remain.
 * Arming and cancelling go through PlayMain and TutorialManager on sGameMain. The count is read
 * and written in the GameDataPlayControl singleton, and DecreaseItemCount and IncreaseItemCount
 * keep the badge in step with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwipeItem : MonoBehaviour {

    [SerializeField]
    private GameObject sCountImage;
    [SerializeField]
    private GameObject sZeroItemImage;

    [SerializeField]
    private GameObject sSwapIconImage;

    [SerializeField]
    private GameObject sGameMain;

    [SerializeField]
    private GameObject sBuyItemWindow;

    [SerializeField]
    private GameObject sFeedBackMessage;

    /// <summary>
    /// Refreshes the badge each time the object is enabled, so counts changed elsewhere while it
    /// was hidden show up.
    /// </summary>
    private void OnEnable() {

        if (Singleton<GameDataPlayControl>.Instance.SwapBlockItemCount <= 0) {
            sCountImage.SetActive(false);
            sZeroItemImage.SetActive(true);
        } else {
            sCountImage.SetActive(true);
            sZeroItemImage.SetActive(false);
            sCountImage.transform.Find("ItemCountText").gameObject.GetComponent<Text>().text = Singleton<GameDataPlayControl>.Instance.SwapBlockItemCount.ToString();
        }
    }

    // Use this for initialization
    private void Start () {
    }

    public void UseSwipeItemButtonClick() {

        SoundManager.Instance.Play_SwapButton_Effect_Sound();

        // 두 블록을 바꾸는 중에는 누름을 무시한다
        if (sGameMain.GetComponent<PlayMain>().CheckSwapping()) {
            return;
        }

        // 이미 스와핑 버튼을 누른 상태이다 -> 취소를 선택한 경우
        if (sGameMain.GetComponent<PlayMain>().GetSwapItem()) {
            sGameMain.GetComponent<TutorialManager>().CancelSwapBlock();
            

        } else {

            // 스와핑 아이템이 있을 경우
            if (!sGameMain.GetComponent<PlayMain>().CheckSwapping() && Singleton<GameDataPlayControl>.Instance.SwapBlockItemCount > 0) {

                // Arming shows the swap screen, sets the swap flag, scales the button and shows
                // the how-to message; no item is spent in this method.
                sGameMain.GetComponent<TutorialManager>().SetOnSwapItemScreen();

                // 스와핑 버튼을 누른것을 fasle -> true ( -> 기본 상태가 false(안누른 상태, 누르면 true))
                sGameMain.GetComponent<PlayMain>().SetSwapItem();

                ScaleSwapButton(true);

                sFeedBackMessage.GetComponent<FeedBackMessage>().SwapBlockMethodInformation();
            } else {

                // 상점
                sBuyItemWindow.GetComponent<BuyItem>().ShowBuyItemWindow();


            }
        }
    }

    public void RotateSwapIcon(bool onoff) {

        if(onoff) {
            sSwapIconImage.GetComponent<Animator>().SetTrigger("Rotate");
        } else {
            sSwapIconImage.GetComponent<Animator>().SetTrigger("Stop");
        }
    }

    public void ScaleSwapButton(bool onOff) {

        if(onOff) {

            // The Animator is on the child named SwapItemButton, which is found by name on each
            // call.
            gameObject.transform.Find("SwapItemButton").gameObject.GetComponent<Animator>().SetTrigger("Select");
            Debug.Log(string.Format("ScaleSwapButton true"));
        } else {

            gameObject.transform.Find("SwapItemButton").gameObject.GetComponent<Animator>().SetTrigger("Idle");
        }
    }

    /// <summary>
    /// Spends one item. At zero or below, the count image is swapped for the empty image; the count
    /// image is not re-shown here because this method only lowers the count.
    /// </summary>
    public void DecreaseItemCount() {

        Singleton<GameDataPlayControl>.Instance.SwapBlockItemCount--;

        if (Singleton<GameDataPlayControl>.Instance.SwapBlockItemCount <= 0) {
            sCountImage.SetActive(false);
            sZeroItemImage.SetActive(true);
        } else {
            sCountImage.transform.Find("ItemCountText").gameObject.GetComponent<Text>().text = Singleton<GameDataPlayControl>.Instance.SwapBlockItemCount.ToString();
        }
    }

    public void IncreaseItemCount(int count) {

        // count may be negative. Whatever the resulting total, both images are set explicitly, so
        // the badge is correct even if it was showing empty before.
        Singleton<GameDataPlayControl>.Instance.SwapBlockItemCount += count;

        if (Singleton<GameDataPlayControl>.Instance.SwapBlockItemCount <= 0) {
            sCountImage.SetActive(false);
            sZeroItemImage.SetActive(true);
        } else {
            sZeroItemImage.SetActive(false);
            sCountImage.SetActive(true);
            sCountImage.transform.Find("ItemCountText").gameObject.GetComponent<Text>().text = Singleton<GameDataPlayControl>.Instance.SwapBlockItemCount.ToString();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
}
