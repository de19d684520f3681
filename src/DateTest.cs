using UnityEngine;

public class DateTest : MonoBehaviour 
{
	private string date1 = "2017-01-07";
	private string date2 = "2017-01-08";

	// Use this for initialization
	void Start () {
        // The strings are ISO dates, so Parse reads them the same way in any culture.
        Debug.Log(System.DateTime.Parse(date1).ToString());

	     if(System.DateTime.Parse(date1) < System.DateTime.Parse(date2))
            Debug.Log("date1");
        else
            Debug.Log("date2");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
