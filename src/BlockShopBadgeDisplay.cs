using UnityEngine;
using UnityEngine.UI;

public class BlockShopBadgeDisplay : MonoBehaviour
{
    [SerializeField] private Image sBadgeImage;
    void Awake()
    {
        // The badge starts visible, but OnEnable runs right after Awake and sets it from the star
        // count. It is shown at 200 stars or more.
        BadgeOnOff(true);
    }

    private void OnEnable()
    {
        Debug.Log("BlockShopBadgeDisplay");
        if (Singleton<GameDataPlayControl>.Instance.EarnStar >= 200)
        {
            BadgeOnOff(true);
        }
        else
        {
            BadgeOnOff(false);
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    public void BadgeOnOff(bool onoff)
    {
        sBadgeImage.gameObject.SetActive(onoff);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
