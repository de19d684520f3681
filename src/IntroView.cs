/*
 * Closes the intro through an end animation. The first click fires EndAni, and ClickOk blocks
 * further clicks until CloseIntroView hides the view and re-arms it.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroView : MonoBehaviour
{
    [SerializeField]
    private GameObject sGameMain;

    private bool ClickOk = true;

    private void Start() {
        
    }

    private void OnEnable() {

    }
    
    public void CloseIntroViewClick() {

        if (ClickOk) {

            ClickOk = false;

            gameObject.GetComponent<Animator>().SetTrigger("EndAni");
        }
    }


    public void CloseIntroView() {

        gameObject.SetActive(false);
        ClickOk = true;
    }

    public void ActiveFalse() {

    }

    // Update is called once per frame
    private void Update()
    {
        
    }
}
