/*
 * Handles one purchasable block in the shop. Awake takes the block type from the digits in the
 * GameObject name and shows the block locked with its star price. A click on a locked block buys
 * it with stars and unlocks it, while a click on an unlocked block asks the owning ShopWindow to
 * make it the current block. Blocks flagged as ad blocks skip all of this.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class ShopBlock : MonoBehaviour
{
    [SerializeField] private Sprite[] sBlockTypes;
    [SerializeField] private GameObject sCheckImage;
    [SerializeField] private GameObject sLockImage;
    [SerializeField] private GameObject sPriceText;
    [SerializeField] private GameObject sStarImage;
    [SerializeField] private int sStarMoney;
    [SerializeField] private bool sIsADBlock;

    private ShopWindow shopWindow;
    private int blockType;
    private bool checkImage;
    private bool lockImage;

    public ShopWindow ShopWindow { get => shopWindow; set => shopWindow = value; }
    public int BlockType { get => blockType;
        set
        {
            blockType = value;
            gameObject.transform.Find("BlockImage").GetComponent<Image>().sprite = sBlockTypes[value];
        } 
    }
    public bool CheckImage
    {
        get => checkImage;
        set
        {
            checkImage = value;
            sCheckImage.SetActive(value);
        }
    }
    public bool LockImage {
        get => lockImage;
        // The lock icon, star icon and price text always show or hide together.
        set {
            lockImage = value;
            sLockImage.SetActive(value);
            sStarImage.SetActive(value);
            sPriceText.SetActive(value);
        }
    }


    public void SaveDataInitialize()
    {
        // Deletes every PlayerPrefs key, not only the ones for this block.
        PlayerPrefs.DeleteAll();
    }

    void Awake()
    {
        if (!sIsADBlock)
        {
            //블록 타입 뽑아내기
            string intExceptStr = Regex.Replace(name, @"\D", "");
            int blockNum = int.Parse(intExceptStr);
            BlockType = blockNum;
            sPriceText.GetComponent<Text>().text = sStarMoney.ToString();

            CheckImage = false;
            LockImage = true;

        }
    }
    // Start is called before the first frame update
    void Start() {

    }

    public void ShopBlockOnClick(GameObject obj){
        if (!sIsADBlock)
        {
            SoundManager.Instance.Play_ButtonClick_Effect_Sound();

            if (LockImage)
            {
                Debug.Log(Singleton<GameDataPlayControl>.Instance.EarnStar);
                // Example: with 250 stars and a price of 200, 50 stars remain and the block
                // unlocks. With 150 stars the click does nothing.
                if (Singleton<GameDataPlayControl>.Instance.EarnStar >= sStarMoney)
                {
                    Singleton<GameDataPlayControl>.Instance.EarnStar -= sStarMoney;
                    Singleton<GameDataPlayControl>.Instance.AddBuyItem(name);
                    LockImage = false;
                    // shopWindow must already be set, which ShopWindow.Start does for each child
                    // block.
                    shopWindow.ShopBlockOnClick(obj);
                }
            }
            else
            {
                Debug.Log("ShopBlock-ShopBlockOnClick");
                shopWindow.ShopBlockOnClick(obj);
                CheckImage = true;
            }
        }
    }

    public void BuyBlock()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
