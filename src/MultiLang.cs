/*
 * Holds the strings for the current language and pushes them to the UI. SetCountry loads a JSON
 * text asset from Resources/Languages for a three-letter code and refills four lists: general
 * texts, feedback messages, emotion (ending) texts and level names. Every load is followed by the
 * same refresh steps: ChangeLang updates each MultiText registered through AddTextList,
 * ChangeFeedBackText feeds the registered FeedBackMessage, and ChangeEmotionText feeds the
 * registered LevelClearEndingView. The language comes from the saved CountryCode in SetLanguage,
 * from the device language when none is saved, or from a flag button's name in ChangeLanguage, and
 * the chosen SystemLanguage value is written back to GameDataPlayControl.CountryCode.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

public class MultiLang : Singleton<MultiLang>
{
    /// <summary>
    /// Holds the SystemLanguage name picked by SetLanguage or InitialLanguage; for an unsupported
    /// language it keeps that language's name while English text is loaded.
    /// </summary>
    [SerializeField]
    public string country;

    /// <summary>
    /// SetCountry clears and refills these four lists in place, so a reference returned by
    /// GetFeedBackStrs or GetEmotionTextStrs keeps pointing at the current language's strings.
    /// </summary>
    List<string> langText = new List<string>();
    List<string> langFeedBack = new List<string>();
    List<string> langEmotion = new List<string>();
    List<string> langLevelName = new List<string>();

    /// <summary>
    /// Counts read from the last loaded JSON; each bounds the loop that fills its list.
    /// </summary>
    int textCount = 0;
    int feedBackCount = 0;
    int emotionCount = 0;
    int levelNameCount = 0;

    /// <summary>
    /// Every MultiText registered here is refreshed by ChangeLang on each language load.
    /// </summary>
    List<MultiText> TextList = new List<MultiText>();

    /// <summary>
    /// Both must be set through AddFeedBackObject and AddEmotionObject before any language load,
    /// because ChangeFeedBackText and ChangeEmotionText call straight into them.
    /// </summary>
    public FeedBackMessage sFeedBackMessage;
    public LevelClearEndingView sEmotionTexts;

    static Dictionary<string, int> Language_countryCodes;
    static Dictionary<string, int> LanguageMutiTextCode;
    static Dictionary<string, int> sLanguageEmotionTextCode;

    private void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {

    }

    public void SetLanguage()
    {
        // A code of -1 means no language is saved, so the device language decides.
        if(Singleton<GameDataPlayControl>.Instance.CountryCode == -1)
        {
            InitialLanguage();
        }
        else
        {
            // The stored int is cast back to SystemLanguage and its enum name drives both country
            // and the switch; e.g. a stored (int)SystemLanguage.Japanese gives "Japanese" and
            // loads Languages/jap.
            country = ((SystemLanguage)Singleton<GameDataPlayControl>.Instance.CountryCode).ToString();

            switch (((SystemLanguage)Singleton<GameDataPlayControl>.Instance.CountryCode).ToString())
            {
                //한국어
                case "Korean":
                    // Supported cases write back the same code they matched, so only the default
                    // branch changes the saved value.
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Korean);
                    SetCountry("kor");
                    // Each case loads the file before the three refresh calls, because those calls
                    // read the freshly filled lists.
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //영어
                case "English":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.English);
                    SetCountry("eng");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //중국간체 - CHN
                case "ChineseSimplified":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.ChineseSimplified);
                    SetCountry("chs");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //중국번체 - TW
                case "ChineseTraditional":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.ChineseTraditional);
                    SetCountry("cht");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //일본어
                case "Japanese":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Japanese);
                    // Each three-letter code must match a text asset name under
                    // Resources/Languages.
                    SetCountry("jap");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //독일어
                case "German":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.German);
                    SetCountry("ger");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //러시아어
                case "Russian":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Russian);
                    SetCountry("rus");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //스페인어
                case "Spanish":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Spanish);
                    SetCountry("spa");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //이탈리아어 - ITA
                case "Italian":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Italian);
                    SetCountry("ita");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //인도네시아어 - IDN
                case "Indonesian":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Indonesian);
                    SetCountry("ind");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //태국어
                case "Thai":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Thai);
                    SetCountry("tha");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //브라질포르투칼어 - BR
                case "Portuguese":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Portuguese);
                    SetCountry("por");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //프랑스
                case "French":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.French);
                    SetCountry("fre");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
                //터키
                case "Turkish":
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Turkish);
                    SetCountry("tur");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;

                default:
                    // Any language without its own case, e.g. a stored Dutch code, is replaced by
                    // English in CountryCode and loads Languages/eng.
                    Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.English);
                    SetCountry("eng");
                    ChangeLang();
                    ChangeFeedBackText();
                    ChangeEmotionText();
                    break;
            }
        }
    }

    void InitialLanguage()
    {
        // Application.systemLanguage gives the device language; its enum name is matched against
        // the same case labels as SetLanguage.
        SystemLanguage lang = Application.systemLanguage;

        Debug.Log(lang.ToString() + "Language");

        country = lang.ToString();

        switch (lang.ToString())
        {
            //한국어
            case "Korean":
                // Once this sets CountryCode it is no longer -1, so later SetLanguage calls take
                // the saved-code branch instead of coming here.
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Korean);
                SetCountry("kor");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //영어
            case "English":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.English);
                SetCountry("eng");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //중국간체 - CHN
            case "ChineseSimplified":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.ChineseSimplified);
                SetCountry("chs");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //중국번체 - TW
            case "ChineseTraditional":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.ChineseTraditional);
                SetCountry("cht");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //일본어
            case "Japanese":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Japanese);
                SetCountry("jap");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //독일어
            case "German":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.German);
                SetCountry("ger");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //러시아어
            case "Russian":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Russian);
                SetCountry("rus");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //스페인어
            case "Spanish":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Spanish);
                SetCountry("spa");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //이탈리아어 - ITA
            case "Italian":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Italian);
                SetCountry("ita");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //인도네시아어 - IDN
            case "Indonesian":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Indonesian);
                SetCountry("ind");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //태국어
            case "Thai":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Thai);
                SetCountry("tha");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //브라질포르투칼어 - BR
            case "Portuguese":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Portuguese);
                SetCountry("por");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //프랑스
            case "French":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.French);
                SetCountry("fre");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //터키
            case "Turkish":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Turkish);
                SetCountry("tur");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;

            default:
                // Device languages without a case fall back to English, as in SetLanguage.
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.English);
                SetCountry("eng");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
        }
    }

    public void AddTextList(MultiText _text)
    {
        // There is no duplicate check; an object registered twice is updated twice per refresh.
        TextList.Add(_text);
    }

    /// <summary>
    /// 개별 text리스트에서 id에 맞는 멀티언어 text를 리턴한다
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetText(int index)
    {
        // index must be below the textcount of the loaded file; there is no range check.
        return langText[index];
    }

    public void ChangeLang()
    {
        // Each registered MultiText refreshes itself, e.g. MultiLevelNameText through
        // GetLevelNameText, so this must run after SetCountry has refilled the lists.
        foreach (MultiText text in TextList)
        {
            text.UpdateText();
        }
    }

    /// <summary>
    /// 개별 text리스트에서 id에 맞는 멀티언어 text를 리턴한다
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetLevelNameText(int index)
    {
        // Level names come from the "levelname" array, and index must be below levelnamecount.
        return langLevelName[index];
    }

    /// <summary>
    /// FeedBackMessage 를 클릭했을 때 발생하도록 하기 위해 바디를 찾는다
    /// </summary>
    /// <param name="obj"></param>
    public void AddFeedBackObject(FeedBackMessage obj)
    {
        // Only one FeedBackMessage is kept; a later call replaces the earlier one.
        sFeedBackMessage = obj;
    }

    public List<string> GetFeedBackStrs()
    {
        // Returns the live list, not a copy.
        return langFeedBack;
    }

    public void ChangeFeedBackText()
    {
        sFeedBackMessage.UpdateTexts(langFeedBack);
    }

    public void AddEmotionObject(LevelClearEndingView obj)
    {
        // Only one LevelClearEndingView is kept; a later call replaces the earlier one.
        sEmotionTexts = obj;
    }

    public List<string> GetEmotionTextStrs()
    {
        return langEmotion;
    }

    public void ChangeEmotionText()
    {
        // LevelClearEndingView.UpdateTexts copies the strings, so the view keeps this language's
        // texts even after the next SetCountry clears langEmotion.
        sEmotionTexts.UpdateTexts(langEmotion);
    }

	/// <summary>
    /// 각 국가의 Text.json 파일을 읽어들인다
    /// 각각의 언어의 리스트들을 만든다
    /// </summary>
    /// <param name="country"></param>
	public void SetCountry(string country)
	{
        
        //코드로만
        string FilePath = "Languages/" + country;

        //전체 string데이터 불러옴
        string File = string.Empty;

        //json 파싱해서 노드 가져옴
        TextAsset text = Resources.Load(FilePath) as TextAsset;
        // Loads Resources/Languages/<code> as a TextAsset; e.g. SetCountry("kor") reads the asset
        // Languages/kor, which must exist.
        File = text.text;

        // Parsed with SimpleJSON; the expected shape is a count field plus an array for each of
        // the four lists.
        JSONNode json = JSON.Parse(File);

        // All four lists are emptied first so the new language never mixes with the old one.
        if (langText.Count > 0)
        {
            langText.Clear();
        }
        if (langFeedBack.Count > 0)
        {
            langFeedBack.Clear();
        }
        if (langEmotion.Count > 0)
        {
            langEmotion.Clear();
        }
        if (langLevelName.Count > 0)
        {
            langLevelName.Clear();
        }

        //국가 별 Text.json 파일을 읽어들여 리스트에 Text 추가
        textCount = json["textcount"].AsInt;

        // e.g. textcount 3 reads text[0], text[1] and text[2]; the count, not the array length,
        // decides how many entries are taken.
        for (int i = 0; i < textCount; i++)
        {
            langText.Add((string)json["text"][i]);
        }

        feedBackCount = json["feedbackcount"].AsInt;

        // The feedback strings go to FeedBackMessage through ChangeFeedBackText.
        for(int i=0;i< feedBackCount;i++)
        {
           langFeedBack.Add((string)json["feedback"][i]);
        }

        emotionCount = json["emotioncount"].AsInt;

        // The emotion strings become the ending texts of LevelClearEndingView, indexed by level
        // number.
        for (int i = 0; i < emotionCount; i++)
        {
            langEmotion.Add((string)json["emotion"][i]);
        }

        levelNameCount = json["levelnamecount"].AsInt;

        for (int i = 0; i < levelNameCount; i++)
        {
            // These are the names MultiLevelNameText displays and passes on to LevelNavCell.
            langLevelName.Add((string)json["levelname"][i]);
        }
    }

    /// <summary>
    /// 국기 버튼 클릭시 호출
    /// </summary>
    /// <param name="obj"> 클릭된 버튼 오브젝트 </param>
    public void ChangeLanguage(GameObject obj)
    {
        // 오직 클릭된 버튼 오브젝트의 이름만 판정해서 호출.
        Debug.Log(obj.name);
        // Button names must equal SystemLanguage enum names such as "ChineseSimplified", and any
        // other name falls to the English default. This path does not update the country field.
        switch (obj.name)
        {
            //한국어
            case "Korean":
                // The code is stored first, then the file is loaded and the UI refreshed, in the
                // same order as SetLanguage.
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Korean);
                SetCountry("kor");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //영어
            case "English":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.English);
                SetCountry("eng");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //중국간체 - CHN
            case "ChineseSimplified":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.ChineseSimplified);
                SetCountry("chs");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //중국번체 - TW
            case "ChineseTraditional":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.ChineseTraditional);
                SetCountry("cht");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //일본어
            case "Japanese":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Japanese);
                SetCountry("jap");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //독일어
            case "German":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.German);
                SetCountry("ger");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //러시아어
            case "Russian":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Russian);
                SetCountry("rus");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //스페인어
            case "Spanish":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Spanish);
                SetCountry("spa");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //이탈리아어 - ITA
            case "Italian":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Italian);
                SetCountry("ita");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //인도네시아어 - IDN
            case "Indonesian":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Indonesian);
                SetCountry("ind");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //태국어
            case "Thai":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Thai);
                SetCountry("tha");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //브라질포르투칼어 - BR
            case "Portuguese":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Portuguese);
                SetCountry("por");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //프랑스
            case "French":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.French);
                SetCountry("fre");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
            //터키
            case "Turkish":
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.Turkish);
                SetCountry("tur");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;

            default:
                // An unknown button name still loads English rather than keeping the old language.
                Singleton<GameDataPlayControl>.Instance.CountryCode = ((int)SystemLanguage.English);
                SetCountry("eng");
                ChangeLang();
                ChangeFeedBackText();
                ChangeEmotionText();
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
