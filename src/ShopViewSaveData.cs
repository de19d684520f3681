using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only public fields are written by JsonUtility, so a renamed field loses its saved value.
/// </summary>
[System.Serializable]
public class ShopBlockItem {
  public string name;
  public bool IsOwn; // 구입했는지 체크  
}

[System.Serializable]
class SaveShopData {
  public int TotalBlockCount; //총 가질 수 있는 블럭의 갯수 (고정값)
  public List<ShopBlockItem> BuyBlockList; //현재 구입중인 블럭 정보
}

[System.Serializable]
class BuyItemList {
  public List<ShopBlockItem> BuyList;
  public int BuyBlockCount;
}
