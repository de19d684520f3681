using UnityEngine;

/// <summary>
/// Level list pager: one page per level cell under the content, one page width apart.
/// </summary>
public class PagingScrollViewController : MonoBehaviour
{
    [SerializeField]
    private RectTransform sContent;
    [SerializeField]
    private float sPageWidth = 720.0f;

    private int pageIndex;

    public int GetPageIndex()
    {
        return pageIndex;
    }

    public void NextButtonClick()
    {
        MoveLevelScrollView(pageIndex + 1);
    }

    public void MoveLevelScrollView(int level)
    {
        pageIndex = Mathf.Clamp(level, 0, sContent.childCount - 1);
        sContent.anchoredPosition = new Vector2(-pageIndex * sPageWidth, sContent.anchoredPosition.y);
    }
}
