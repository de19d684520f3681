/*
 * Records a turn count per stage in one text file per level, each line written as "stage:turns".
 * SaveTurnData loads the level's file into PlayTurnDatas only when the level differs from the last
 * one saved. It then updates or appends the stage's line and rewrites the whole file from that
 * list. SearchSaveData looks the stage up in the cached list.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;

public class SavePlayGameData : MonoBehaviour
{
    [SerializeField] int sStageCount;
    private string CurrentFileName;
    /// <summary>
    /// Holds the lines of the file named by CurrentFileName, and matches the file only while that
    /// name equals the level being saved.
    /// </summary>
    private List<string> PlayTurnDatas;        //스테이지:턴수 데이터
    #region 에디터
    private void Awake()
    {
        CurrentFileName = string.Empty;
        PlayTurnDatas = new List<string>();
    }
    #endregion
    // Start is called before the first frame update
    void Start()
    {
    }

    public void SaveTurnData(string levelNum, int stageNum, int turnCount)
    {
        string strDirUrl = Application.dataPath + "/Resources/SaveTurnCount/";
        string fileName = string.Format("Level{0}.txt", levelNum); 	        //레벨 번호에 따른 파일 이름
        string filePath = strDirUrl + fileName;

        FileStream fs;
        string str = null;
        // The file is reloaded only on a level change. Repeated saves to the same level reuse the
        // in-memory list, so changes made to the file elsewhere in the meantime are not picked up.
        if (fileName != CurrentFileName) {
            CurrentFileName = fileName;
            PlayTurnDatas.Clear();

            if (File.Exists(filePath))
            {
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);


                StreamReader sr = new StreamReader(fs);
                str = sr.ReadToEnd();
                sr.Close();
            }

            if (str != null)
            {
                string[] contentLines = str.Split('\n');
                foreach (string line in contentLines)
                {
                    // Lines of two characters or fewer, such as the empty one after a trailing
                    // newline, are dropped. The shortest real entry, "1:1", has three.
                    if (line.Length > 2) {
                        PlayTurnDatas.Add(line);
                    }
                }    
            }

            UnityEngine.Debug.Log("CurrentFile != fileName");
        }

        //스테이지 탐색 후 리턴, 없으면 -1 리턴
        int dataIndex = SearchSaveData(stageNum);
        // Example: SaveTurnData("3", 5, 12) on a Level3 list holding "5:20" overwrites that line
        // with "5:12". If stage 5 is absent, "5:12" is appended instead.
        if (dataIndex == -1) {
            string str1 = string.Format("{0}:{1}", stageNum, turnCount);           //스테이지:턴수 문자열

            PlayTurnDatas.Add(str1);
        }
        else {
            string str1 = string.Format("{0}:{1}", stageNum, turnCount);           //스테이지:턴수 문자열
            PlayTurnDatas[dataIndex] = str1;
        }
        
        string contents = string.Empty;                                         //파일의 모든 내용이 들어갈 문자열

        foreach (string line in PlayTurnDatas) {
            if (line.Length > 2) {
                contents += line + '\n';                                          //스테이지:턴수 문자열 추가, ':'는 구분문자
            }
        }

        contents = contents.Substring(0, contents.Length - 1);                   //맨 마지막 문자열 개행문자 제거
        UnityEngine.Debug.Log(contents);

        if (!File.Exists(filePath))
        {
            // 파일이 없는 경우
            UnityEngine.Debug.Log("파일이 없습니다.");
            // The SaveTurnCount folder is not created here, so it must already exist.
            fs = new FileStream(filePath, FileMode.CreateNew, FileAccess.Write);
        } else {
            // Truncate empties the existing file first, so a shorter new text leaves none of the
            // old content behind.
            fs = new FileStream(filePath, FileMode.Truncate, FileAccess.Write);
        }

        StreamWriter writer = new StreamWriter(fs);
        writer.Write(contents);
        writer.Flush();
        writer.Close();
    }

    private int SearchSaveData(int stageNum)
    {
        if (PlayTurnDatas.Count <= 0)
            return -1;

        for (int i = 0; i < PlayTurnDatas.Count; i++) {
            string[] strSplit = PlayTurnDatas[i].Split(':');
            // Each entry must start with an integer before ':', or int.Parse throws. The first
            // matching line wins.
            if (int.Parse(strSplit[0]) == stageNum)
                return i;
        }
        return -1;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
