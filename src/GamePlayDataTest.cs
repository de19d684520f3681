using UnityEngine;

/// <summary>
/// A debug helper for wiping saved data or appending numbered items.
/// </summary>
public class GamePlayDataTest : MonoBehaviour {

    int count = 2;

	// Use this for initialization
	void Start () {
		
	}

    public void DeleteAll()
    {
        Debug.Log("DeleteAll");
        Singleton<GameDataPlayControl>.Instance.DeleteAll();
    }
    public void AppendItem()
    {
        Debug.Log("AppendItem");
        // The counter starts at 2, so the first call adds "block2", then "block3".
        Singleton<GameDataPlayControl>.Instance.AddBuyItem("block"+count++);
        Singleton<GameDataPlayControl>.Instance.LoadBuyItem();
    }

	// Update is called once per frame
	void Update () {
		
	}
}
