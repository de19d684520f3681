using UnityEngine;


public class jsonListTest : MonoBehaviour 
{
	[SerializeField]
	private GameObject block;

	// Use this for initialization
	void Start () {
		
	}
	
	public void CheckBlockSize()
	{
		// localScale is relative to the parent; lossyScale includes every parent's scale.
		Debug.Log(string.Format("block.scale = {0}", block.transform.localScale));
		Debug.Log(string.Format("block.lossyscale = {0}", block.transform.lossyScale));
	}

	// Update is called once per frame
	void Update () {
		
	}
}
