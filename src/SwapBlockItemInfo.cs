using UnityEngine;

public class SwapBlockItemInfo : MonoBehaviour 
{
    [SerializeField]
    private GameObject sGameMain;

	// Use this for initialization
	void Start () {
		
	}

    public void CloseSwapBlockItemInfo()
    {
        // Play input is turned back on before the info window closes.
        sGameMain.GetComponent<PlayMain>().enabled = true;
        gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
		
	}
}
