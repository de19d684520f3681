/*
 * On Start, moves five top header images to a y offset chosen from the exact screen pixel size.
 * Three resolutions get -94 and every other size gets -43. Width and height must both match
 * exactly, so a landscape orientation of those sizes also falls to the default branch.
 */
using UnityEngine;

public class UpHudPosition : MonoBehaviour {

	[SerializeField]
	private GameObject  sLevelTopBackImage;
	[SerializeField]
	private GameObject  sStageTopBackImage;
	[SerializeField]
	private GameObject  sGameTopBackImage;
	[SerializeField]
	private GameObject  sInAppShopTopBackImage;
	[SerializeField]
	private GameObject  sBlockShopTopBackImage;

	// Use this for initialization
	void Start () {
		UpdateTopHud ();
	}

	private void UpdateTopHud(){
		// Screen size is read once at Start, so later resolution or orientation changes do not
		// move the headers.
		int width = Screen.width;
		int height = Screen.height;
		// All three tall-screen branches apply the same -94 offset; they differ only in the sizes
		// they match.
		if (width == 1125 && height == 2436) {
			//IPhoneXs Pos
			Vector3 iPhoneXsPos = new Vector3 (0.0f, -94.0f, 0.0f);

			// anchoredPosition is a Vector2, so the Vector3's z is dropped and x is forced to 0 on
			// every header.
			sLevelTopBackImage.GetComponent<RectTransform> ().anchoredPosition = iPhoneXsPos;
			sStageTopBackImage.GetComponent<RectTransform> ().anchoredPosition= iPhoneXsPos;
			sGameTopBackImage.GetComponent<RectTransform> ().anchoredPosition= iPhoneXsPos;
			sInAppShopTopBackImage.GetComponent<RectTransform> ().anchoredPosition= iPhoneXsPos;
			sBlockShopTopBackImage.GetComponent<RectTransform> ().anchoredPosition= iPhoneXsPos;

		}else if( width == 1242 && height == 2688){
			//IPhoneXs MAX
			Vector3 iPhoneXsPos = new Vector3 (0.0f, -94.0f, 0.0f);

			sLevelTopBackImage.GetComponent<RectTransform> ().anchoredPosition = iPhoneXsPos;
			sStageTopBackImage.GetComponent<RectTransform> ().anchoredPosition= iPhoneXsPos;
			sGameTopBackImage.GetComponent<RectTransform> ().anchoredPosition= iPhoneXsPos;
			sInAppShopTopBackImage.GetComponent<RectTransform> ().anchoredPosition= iPhoneXsPos;
			sBlockShopTopBackImage.GetComponent<RectTransform> ().anchoredPosition= iPhoneXsPos;
		}else if( width == 828 && height == 1792){
			//IPhoneXr
			Vector3 iPhoneXsPos = new Vector3 (0.0f, -94.0f, 0.0f);

			sLevelTopBackImage.GetComponent<RectTransform> ().anchoredPosition = iPhoneXsPos;
			sStageTopBackImage.GetComponent<RectTransform> ().anchoredPosition= iPhoneXsPos;
			sGameTopBackImage.GetComponent<RectTransform> ().anchoredPosition= iPhoneXsPos;
			sInAppShopTopBackImage.GetComponent<RectTransform> ().anchoredPosition= iPhoneXsPos;
			sBlockShopTopBackImage.GetComponent<RectTransform> ().anchoredPosition= iPhoneXsPos;
		}else{
			//Normal
			Vector3 normalPos = new Vector3 (0.0f, -43.0f, 0.0f);

			sLevelTopBackImage.GetComponent<RectTransform> ().anchoredPosition = normalPos;
			sStageTopBackImage.GetComponent<RectTransform> ().anchoredPosition= normalPos;
			sGameTopBackImage.GetComponent<RectTransform> ().anchoredPosition= normalPos;
			sInAppShopTopBackImage.GetComponent<RectTransform> ().anchoredPosition= normalPos;
			sBlockShopTopBackImage.GetComponent<RectTransform> ().anchoredPosition= normalPos;
	}
}

	// Update is called once per frame
	void Update () {
		
	}
}
