/*
 * Round-trips a small shop save through JSON in PlayerPrefs. Awake creates the SaveShopData. Start
 * fills it with a block count and two items, stores it under "saveFile2", then reads the key back
 * into a second object with FromJsonOverwrite and logs the items. AddItem appends an owned item
 * and rewrites the same key.
 */
using System.Collections.Generic;
using UnityEngine;

public class JsonTest : MonoBehaviour {

private SaveShopData ssd;
	[SerializeField]
	private int count = 1;


	// Use this for initialization
	void Awake () {
	    ssd = new SaveShopData();
	}

	void Start()
	{   //게임을 처음 실행했을때
		ssd.TotalBlockCount = 10;

		// The list is created only here, so AddItem depends on Start having run first.
		ssd.BuyBlockList = new List<ShopBlockItem>();
		
		ShopBlockItem item = new ShopBlockItem();
		item.name = "block1";
		item.IsOwn = false;
		ssd.BuyBlockList.Add(item);

        ShopBlockItem item2 = new ShopBlockItem();
        item2.name = "block2";
        item2.IsOwn = true;
        ssd.BuyBlockList.Add(item2);
        
		PlayerPrefs.SetString("saveFile2", JsonUtility.ToJson(ssd));
		PlayerPrefs.Save();
        Debug.Log("Start" + PlayerPrefs.GetString("saveFile2"));
		
        SaveShopData tmp = new SaveShopData();
        tmp.BuyBlockList = new List<ShopBlockItem>();
        tmp.BuyBlockList.Add(item);
        tmp.BuyBlockList.Add(item2);
        JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString("saveFile2"), tmp); //저장된 값을 가져온다.
        foreach(var item3 in tmp.BuyBlockList) {
            Debug.Log(string.Format("item.name = {0}, item.iown = {1}", item3.name,  item3.IsOwn));
        }

		Debug.Log(string.Format("BuyBlockList = {0}", PlayerPrefs.GetString("saveFile2")));
	}

	public void AddItem()
	{
		ShopBlockItem item = new ShopBlockItem();
		item.name = "block" + count;
		item.IsOwn = true;
		ssd.BuyBlockList.Add(item);

		PlayerPrefs.SetString("saveFile2", JsonUtility.ToJson(ssd));

	    Debug.Log(PlayerPrefs.GetString("saveFile2"));
	}

	public void DeleteAll()
	{
        // Removes every PlayerPrefs key, including "saveFile2", not just this test's data.
        PlayerPrefs.DeleteAll();
	}


	// Update is called once per frame
	void Update () {

	}

}
