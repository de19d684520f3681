using UnityEngine;
using UnityEngine.UI;

public class RewardStar : MonoBehaviour 
{
    [SerializeField]
    private Text sText1;
    [SerializeField]
    private Text sText2;

    private int StarCount = 1;


	// Use this for initialization
	void Start () {
		
	}

 	/// <summary>
 	/// Both labels show the same "+count" text; count is not checked, so 0 shows "+0".
 	/// </summary>
 	public void SetStarCount(int count)
    {
        StarCount = count;
        sText1.text = "+"+count;
        sText2.text = "+"+count;
    }

	// Update is called once per frame
	void Update () {
		
	}
}
