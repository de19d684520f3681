/*
 * Toggles the check mark that makes the ending level on screen the chosen initial image, storing
 * the choice in GameDataPlayControl.SelectInitialImageNum as level + 1, with 0 meaning none.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCheckButton : MonoBehaviour
{
    [SerializeField]
    private GameObject sCheckImage;

    [SerializeField]
    private LevelClearEndingView sLevelClearEndingView;

    private void OnEnable ()
    {
    }

    // Use this for initialization
    void Start ()
    {
	}

    public void SetCheckImageOnOff()
    {
        // e.g. SelectInitialImageNum 4 stands for level 3, so the mark shows only when
        // CurrentLevel is 3; with 0 the comparison is against -1.
        if(sLevelClearEndingView.CurrentLevel == Singleton<GameDataPlayControl>.Instance.SelectInitialImageNum-1)
        {
            sCheckImage.SetActive(true);
        }
        else
        {
            sCheckImage.SetActive(false);
        }
    }

    public void CheckButtonClick()
    {
        // Unchecking sets the choice to 0, whatever level was chosen.
        if(sCheckImage.activeSelf)
        {
            sCheckImage.SetActive(false);
            Singleton<GameDataPlayControl>.Instance.SelectInitialImageNum = 0 ;
        }
        else
        {
            sCheckImage.SetActive(true);
            Singleton<GameDataPlayControl>.Instance.SelectInitialImageNum = sLevelClearEndingView.CurrentLevel+1;
        }
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
