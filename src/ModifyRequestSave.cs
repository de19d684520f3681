/*
 * Keeps a list of level/stage difficulty entries, reloads it from disk when the component is
 * enabled and saves it when disabled, and can send the entries by e-mail. Entries are keyed by
 * levelNum and stageNum: AddModifyData updates an existing entry's difficulty or appends a new
 * one. On disk the list is wrapped in DataList, serialized with JsonUtility, converted to UTF-8
 * bytes and stored as Base64 text; LoadData reverses those steps. EmailUs formats the entries as
 * text lines and opens a mailto URL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

public class ModifyRequestSave : MonoBehaviour
{
    public List<Data> SaveLoadData = new List<Data>();

    [SerializeField]
    private string sSaveFileName = "Save.dat";

    [Serializable]
    public class Data
    {
        public string columnRow;
        public string levelName;
        public int levelNum;
        public int stageNum;
        public int difficulty;

        public Data(string _columnRow,string _levelName,int _levelNum, int _stageNum, int _difficulty)
        {
            columnRow = _columnRow;
            levelName = _levelName;
            levelNum = _levelNum;
            stageNum = _stageNum;
            difficulty = _difficulty;
        }
    }

    /// <summary>
    /// JsonUtility cannot serialize a bare List at the top level, so the list travels in this
    /// wrapper's items field.
    /// </summary>
    [Serializable]
    private class DataList
    {
        public List<Data> items;
    }

    public string GetPath(string _FileName)
    {
        string path;
        //OS별로 경로를 다르게 지정
        if (Application.platform == RuntimePlatform.IPhonePlayer)   //IOS
        {
            //앱의 Documents 폴더 (persistentDataPath), 앱 번들은 읽기 전용
            path = Path.Combine(Application.persistentDataPath, _FileName);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/" + _FileName;
        }
        else                                                        //window
        {
            // Other platforms keep the file under Application.dataPath instead of
            // persistentDataPath.
            path = Application.dataPath + "/" + _FileName;
        }

        return path;
    }

    public void SaveData()
    {
        string Path = GetPath(sSaveFileName);

        // FileMode.Create overwrites any existing save file.
        FileStream fs = new FileStream(Path, FileMode.Create);

        DataList list = new DataList();
        list.items = SaveLoadData;
        string serlval = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonUtility.ToJson(list)));

        TextWriter tw = new StreamWriter(fs);
        tw.Write(serlval);             
        tw.Close();
        fs.Close();
    }

    public void LoadData()
    {
        string Path = GetPath(sSaveFileName);

        if (!File.Exists(Path))
        {
            // On first run an empty file is created so the read below succeeds; empty content ends
            // with an empty SaveLoadData.
            File.Create(Path).Close();
        }

        FileStream fs = File.OpenRead(Path);

        TextReader sr = new StreamReader(fs);
        string data = sr.ReadToEnd();

        byte[] buffer = Convert.FromBase64String(data);

        DataList list = null;
        // A JSON parse error raised as ArgumentException is swallowed and leaves list null.
        try
        {
            list = JsonUtility.FromJson<DataList>(Encoding.UTF8.GetString(buffer));
        }
        catch (ArgumentException)
        {
        }

        // The old list is emptied before it is replaced, so any other reference to it also sees no
        // entries; a null list or null items falls back to a new empty list.
        SaveLoadData.Clear();
        SaveLoadData = (list != null && list.items != null) ? list.items : new List<Data>();
        sr.Close();
        fs.Close();
    }

    string GetData()
    {
        string str = string.Empty;

        for (int i = 0; i < SaveLoadData.Count; i++)
        {
            // Example: columnRow "3x4", levelName "Forest", stageNum 2, difficulty 1 gives the
            // line "3x4_Forest|2|1"; levelNum is not written.
            str +=(SaveLoadData[i].columnRow+"_"+ SaveLoadData[i].levelName+ "|" + SaveLoadData[i].stageNum.ToString() + "|" + SaveLoadData[i].difficulty.ToString()+"\n");
        }

        return str;
    }

    public void AddModifyData(string columnRow, string levelName,int levelNum, int stageNum,int difficulty)
    {
        // For an existing (levelNum, stageNum) pair only difficulty changes; columnRow and
        // levelName keep their first values.
        if(IsValue(levelNum,stageNum))
        {
            int num = retValueNum(levelNum, stageNum);
            SaveLoadData[num].difficulty = difficulty;
        }
        else
        {
            SaveLoadData.Add(new Data(columnRow, levelName, levelNum, stageNum, difficulty));
        }
    }

    /// <summary>
    /// 리스트 중에서 찾는 값이 삽입되어 있는지 확인한다
    /// </summary>
    /// <param name="levelNum"></param>
    /// <param name="stageNum"></param>
    /// <returns></returns>
    bool IsValue(int levelNum, int stageNum)
    {
        foreach (var data in SaveLoadData)
        {
            if (data.levelNum == levelNum && data.stageNum == stageNum)
            {
                return true;
            }
        }
        return false;
    }

    int retValueNum(int levelNum, int stageNum)
    {
        // Returns -1 when absent; AddModifyData calls it only after IsValue has found a match.
        for (int i = 0; i < SaveLoadData.Count; i++)
        {
            if (SaveLoadData[i].levelNum == levelNum && SaveLoadData[i].stageNum == stageNum)
            {
                return i;
            }
        }
        return -1;
    }

    private void OnEnable()
    {
        // The list is loaded on enable and saved on disable, so edits carry over between enable
        // cycles; each enable replaces the in-memory list.
        LoadData();
        Debug.Log("LoadData");
    }

    private void OnDisable()
    {
        SaveData();
        Debug.Log("SaveData");
    }

    public void EmailUs()
    {
    	var emailaddress = "feedback@studio.example";
    	var mysubject 	 = MyEscapeURL("Modfy LEVEL/STAGE");
    	var mybody 		 = MyEscapeURL(GetData());
          
        // Subject and body are escaped separately and joined as query parameters of the mailto
        // URL.
        Application.OpenURL("mailto:" + emailaddress + "?subject=" + mysubject + "&body=" + mybody);
    }

    string MyEscapeURL (string url)
    {
    	return WWW.EscapeURL(url).Replace("+","%20");
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
