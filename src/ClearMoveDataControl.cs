using UnityEngine;

/// <summary>
/// Keeps the best move count of every cleared stage in PlayerPrefs, one key per level and stage.
/// 0 means the stage was never cleared.
/// </summary>
public class ClearMoveDataControl : MonoBehaviour
{
    [SerializeField]
    private LevelViewController sLevelView;

    private int loadedLevel;

    private string Key(int level, int stage)
    {
        return string.Format("CLEARMOVEDATA{0}_{1}", level, stage);
    }

    public void LoadLevelClearMoveData(int level)
    {
        loadedLevel = level;
    }

    public int GetLevelStageMoveDataSpeed(int stage)
    {
        return GetLevelStageMoveData(loadedLevel, stage);
    }

    public int GetLevelStageMoveData(int level, int stage)
    {
        return PlayerPrefs.GetInt(Key(level, stage), 0);
    }

    public void SetLevelStageMoveData(int level, int stage, int count)
    {
        PlayerPrefs.SetInt(Key(level, stage), count);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Test tool: every stage of every level but the last gets a best count of 1.
    /// </summary>
    public void SetTestMoveDataAllLevel()
    {
        for (int level = 0; level < sLevelView.TotalLevelCount - 1; level++)
        {
            for (int stage = 0; stage < sLevelView.GetLevelStageCount(level); stage++)
            {
                SetLevelStageMoveData(level, stage, 1);
            }
        }
    }
}
