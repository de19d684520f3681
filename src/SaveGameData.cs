using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// JsonUtility needs the Serializable attribute and public fields; properties are not saved.
/// </summary>
[System.Serializable]
class SaveGameData {
  public int TotalStage; //전체 스테이지 클리어 현황
  public int CompleteStage; //해당 레벨별 클리어한 스테이지
  public int EarnStar; //습득한 별 카운트
  public int CurrentBlockType;
}
