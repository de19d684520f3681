using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class ViewController : MonoBehaviour {

	private RectTransform cachedRectTransform;

	public virtual string Title{
		get{return string.Empty;}
		set{}
	}

	//This is Prevent Many GC

	public RectTransform CachedRectTransform{
		get{
			if(cachedRectTransform == null){
				cachedRectTransform = GetComponent<RectTransform>();
			}
			return cachedRectTransform;
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
