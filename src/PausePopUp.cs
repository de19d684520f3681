/*
 * Pause popup used during play. Showing it disables the PlayMain component, and closing it enables
 * PlayMain again. While open, it offers the same sound and music toggles as the options window.
 * OnEnable redraws both toggle sprites from SoundManager's flags, using index 0 for on and index 1
 * for off.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePopUp : MonoBehaviour {
    [SerializeField]
    private Sprite[] sSoundButtonImages;
    [SerializeField]
    private Sprite[] sMusicButtonImages;
    [SerializeField]
    private Button sSoundButton;
    [SerializeField]
    private Button sMusicButton;
    [SerializeField]
    private PlayMain sPlayMain;

    void OnEnable(){
        if(SoundManager.Instance.SoundOnOff){
			sSoundButton.GetComponent<Image>().sprite = sSoundButtonImages [0];
		}else{
			sSoundButton.GetComponent<Image>().sprite = sSoundButtonImages [1];
		}

		if(SoundManager.Instance.MusicOnOff){
            sMusicButton.GetComponent<Image>().sprite = sMusicButtonImages [0];
        }else{
            sMusicButton.GetComponent<Image>().sprite = sMusicButtonImages [1];
        }
    }
    // Use this for initialization
    void Start () 
    {
    }

    public void ShowPausePopUp(){
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        // A disabled MonoBehaviour gets no Update calls, so PlayMain stops its per-frame work
        // until ClosePausePopUp re-enables it.
        sPlayMain.enabled = false;
        gameObject.SetActive(true);
    }

    public void ClosePausePopUp(){
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        sPlayMain.enabled = true;
        gameObject.SetActive(false);
    }

	public void SoundButtonClick(){
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        Debug.Log(string.Format("SoundManager.instance.SoundOnOff = {0}",SoundManager.Instance.SoundOnOff));
		// Flips SoundManager's flag and sets the sprite to match the new state: on shows index 0
		// and off shows index 1.
		if(SoundManager.Instance.SoundOnOff){
            Debug.Log("true");
			SoundManager.Instance.SoundOnOff = false;
			sSoundButton.GetComponent<Image>().sprite = sSoundButtonImages [1];
		}else{
            Debug.Log("false");
			SoundManager.Instance.SoundOnOff = true;
			sSoundButton.GetComponent<Image>().sprite = sSoundButtonImages [0];
		}
	}

	public void PauseMusicButtonClick(){
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        Debug.Log(string.Format("SoundManager.instance.SoundOnOff = {0}",SoundManager.Instance.SoundOnOff));
		if(SoundManager.Instance.MusicOnOff){
            Debug.Log("true");
			SoundManager.Instance.MusicOnOff = false;
            sMusicButton.GetComponent<Image>().sprite = sMusicButtonImages [1];
        }else{
            Debug.Log("false");
			SoundManager.Instance.MusicOnOff = true;
			// Turning music back on here starts the in-game background music rather than the intro
			// track.
			SoundManager.Instance.Play_InGameBackgorund_Music();
            sMusicButton.GetComponent<Image>().sprite = sMusicButtonImages [0];
        }
	}

    void Update()
    {
    }
}
