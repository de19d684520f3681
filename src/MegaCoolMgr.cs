/*
 * Wraps the Megacool SDK for the success screen. Start subscribes two share-opened handlers and
 * then starts the SDK; after that the other methods record a GIF, preview it and share it.
 * MegaCoolShare builds the share text from the SuccessWindow's level name and stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class MegaCoolMgr : MonoBehaviour
{
    [SerializeField]
    private MegacoolGifPreview sMegaCoolGifPreview;

    [SerializeField]
    private GameObject sGiveSubscriptionItemPopUpTest;

    [SerializeField]
    private GameObject sSuccessWindow;

    // Use this for initialization
    void Start()
    {
        // Both handlers act only when FirstSession is true, and then they only write a log line.
        Megacool.OnReceivedShareOpened += megacoolEvent =>
        {
            if (megacoolEvent.FirstSession)
            {
                Debug.Log("This device installed the app.");
            }
        };

        Megacool.OnSentShareOpened += megacoolEvent =>
        {
            if (megacoolEvent.FirstSession)
            {
                Debug.Log("Your friend installed the app. Here's your reward!");
            }
        };

        Megacool.Instance.Start();
    }

    public void MegaCoolShare()
    {
        // The stage is shown one-based, so GetCurrentStage() returning 0 gives "Stage1".
        Megacool.Instance.SharingText = 
            string.Format("It's funny!! \n{0}/Stage{1}. \nThis is how I solved it...\n",
            sSuccessWindow.GetComponent<SuccessWindow>().GetCurrentLevelName(), sSuccessWindow.GetComponent<SuccessWindow>().GetCurrentStage()+1);

        // FallbackImage is the only share option set here.
        var config = new MegacoolShareConfig
        {
            FallbackImage = "share.png"
        };

        Megacool.Instance.Share(config);
    }

    /// <summary>
    /// GIF 녹화를 시작한다
    /// </summary>
    public void MegaCoolStartRecording()
    {
        Debug.Log("MegaCoolMgr StartRecording");
        Megacool.Instance.StartRecording();
    }

    /// <summary>
    /// GIF 녹화를 멈춘다
    /// </summary>
    public void MegaCoolStopRecording()
    {
        Debug.Log("MegaCoolMgr StopRecording");
        Megacool.Instance.StopRecording();
    }

    public void MegaCoolPreviewStart()
    {
        Debug.Log("MegaCool Preview Start");
        // Preview start and stop only delegate to the serialized preview component, which must be
        // assigned in the inspector.
        sMegaCoolGifPreview.StartPreview();
    }

    public void MegaCoolPreviewStop()
    {
        Debug.Log("MegaCool Preview Stop");
        sMegaCoolGifPreview.StopPreview();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
