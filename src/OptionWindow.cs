/*
 * Options window that keeps the sound, music and language buttons in step with SoundManager and
 * the saved language. Each time it is enabled, it redraws the sound and music sprites from
 * SoundManager's flags and highlights the current language's button. The toggles flip
 * SoundManager's flags and swap the sprite to match. A language click resets every language button
 * to white, tints the clicked one and passes it to MultiLang. Both sprite arrays use index 0 for
 * on and index 1 for off.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionWindow : MonoBehaviour {
    [SerializeField]
    private Sprite[] sSoundButtonImages;
    [SerializeField]
    private Sprite[] sMusicButtonImages;
    [SerializeField]
    private Button sSoundButton;
    [SerializeField]
    private Button sMusicButton;
    [SerializeField]
    private string sVersionNumber;
    [SerializeField]
    private Button[] sLanguageButtons = new Button[14];
    [SerializeField]
    private GameObject sLanguageButtonObject;

    private void Awake() {
        // Replaces the inspector array with every Button under sLanguageButtonObject, so the
        // buttons in that hierarchy set the list, not the preset size.
        sLanguageButtons = sLanguageButtonObject.GetComponentsInChildren<Button>();
    }

    void OnEnable(){
        SoundMusicButtonSetup();
        SelectedButtonCheck();
    }
    // Use this for initialization
    void Start () 
    {
        // Needs the path OptionPanel/VersionText under this object for the version to be shown.
        Text version = gameObject.transform.Find("OptionPanel").transform.Find("VersionText").GetComponent<Text>();
        version.text = sVersionNumber;
    }

    public void OpenOptionWindow(){
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        gameObject.SetActive(true);
    }

    private void SoundMusicButtonSetup(){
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

	public void SoundButtonClick(){
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        Debug.Log(string.Format("SoundManager.instance.SoundOnOff = {0}",SoundManager.Instance.SoundOnOff));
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

	public void OptionMusicButtonClick(){
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        Debug.Log(string.Format("SoundManager.instance.SoundOnOff = {0}",SoundManager.Instance.SoundOnOff));
		if(SoundManager.Instance.MusicOnOff){
            Debug.Log("true");
			SoundManager.Instance.MusicOnOff = false;
            sMusicButton.GetComponent<Image>().sprite = sMusicButtonImages [1];
        }else{
            Debug.Log("false");
			SoundManager.Instance.MusicOnOff = true;
			// Turning music back on also starts the intro background music.
			SoundManager.Instance.Play_IntroBackgorund_Music();
            sMusicButton.GetComponent<Image>().sprite = sMusicButtonImages [0];
        }
	}

    public void ChangeLanguageButtonClick(GameObject obj){
        SoundManager.Instance.Play_ButtonClick_Effect_Sound();
        InitLanguageButton();
        // Same tint as in SelectedButtonCheck. Keep the two in step so a clicked button and a
        // restored selection look alike.
        obj.GetComponent<Image>().color = new Color(0.7f, 0.6f, 0.6f);
        Singleton<MultiLang>.Instance.ChangeLanguage(obj);
    }
    public void InitLanguageButton(){
        Color normalColor = new Color(255.0f / 255f, 255.0f / 255f, 255.0f / 255f);
        //all button to normal color;
        foreach(Button btn in sLanguageButtons)
        {
            btn.gameObject.GetComponent<Image>().color = normalColor;
        }
    }
    public void SelectedButtonCheck(){
        InitLanguageButton();
        //select button
        Color checkingColor = new Color(0.7f, 0.6f, 0.6f);
        // Casts the saved CountryCode to SystemLanguage and uses the enum name to find a button
        // whose GameObject has exactly that name. For example, a code naming English matches a
        // button called English. If no button matches, every button stays white.
        string tempString = ((SystemLanguage)Singleton<GameDataPlayControl>.Instance.CountryCode).ToString();
        foreach(Button btn in sLanguageButtons)
        {
            if(btn.gameObject.name == tempString)
            {
                btn.gameObject.GetComponent<Image>().color = checkingColor;
                break;
            }
        }
    }

    void Update()
    {
    }
}
