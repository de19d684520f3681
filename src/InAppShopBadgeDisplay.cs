using UnityEngine;
using UnityEngine.UI;

public class InAppShopBadgeDisplay : MonoBehaviour
{
    [SerializeField] private Image sBadgeImage;
    void Awake()
    {
        // The badge starts hidden until OnEnable checks the stars. It uses the same 200-star
        // threshold as the block shop badge.
        BadgeOnOff(false);
    }

    private void OnEnable()
    {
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
