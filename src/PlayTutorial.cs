using UnityEngine;

/// <summary>
/// Animation event targets: each clip of the tutorial Animator calls one of these at its set time,
/// so the method names must stay as the clips refer to them.
/// </summary>
public class PlayTutorial : MonoBehaviour
{
    [SerializeField]
    private TutorialManager sTutorialmanager;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    //-------튜토리얼 애니메이션에서 사용하는 함수 선언부------
    //Tutorial Animation Clip1 실행 시점
    public void Tutorial1Action1()
    {
        // Clears the finger and arrow from the previous step first, then dims the screen and
        // pauses PlayMain.
        sTutorialmanager.OffFinger1Anim();
        sTutorialmanager.OffBlockArrowUpDown();
        sTutorialmanager.FaintGameView();
    }

    //Tutorial Animation Clip2 실행 시점
    public void Tutorial1Action2()
    {
        sTutorialmanager.ShowMiniBlock();
    }

    //Tutorial Animation Clip3 실행 시점
    public void Tutorial1Action3()
    {
        sTutorialmanager.ShowPlayBlock();
    }

    //Tutorial Animation Clip4 실행 시점
    public void Tutorial1Action4()
    {
        sTutorialmanager.ShowDescription1();
    }

    //Tutorial Animation Clip5 실행 시점
    public void Tutorial1Action5()
    {
        sTutorialmanager.Show1Description2();
    }

    //Tutorial Animation Clip6 실행 시점
    public void Tutorial1Action6()
    {
        sTutorialmanager.ShowFingerAnim1();
    }

    //Tutorial Animation Clip7 실행 시점
    public void Tutorial1Action7()
    {
        // Turns PlayMain back on so the player can make the move being taught, while the dimmed
        // view stays in place.
        sTutorialmanager.PlayTutorialStage();
    }

    //Tutorial Animation Clip8 실행 시점
    public void Tutorial2Action1()
    {
        // The second tutorial mirrors the first, but uses the left-right arrow, the second finger
        // animation and the second mini-block view.
        sTutorialmanager.OffFinger2Anim();
        sTutorialmanager.OffBlockRightLeft();
        sTutorialmanager.FaintGameView();
    }

    //Tutorial Animation Clip9 실행 시점
    public void Tutorial2Action2()
    {
        sTutorialmanager.ShowMiniBlock2();
    }

    //Tutorial Animation Clip10 실행 시점
    public void Tutorial2Action3()
    {
        sTutorialmanager.ShowPlayBlock();
    }

    //Tutorial Animation Clip11 실행 시점
    public void Tutorial2Action4()
    {
        sTutorialmanager.ShowDescription1();
    }

    //Tutorial Animation Clip12 실행 시점
    public void Tutorial2Action5()
    {
        sTutorialmanager.Show2Description2();
    }

    //Tutorial Animation Clip13 실행 시점
    public void Tutorial2Action6()
    {
        sTutorialmanager.ShowFingerAnim2();
    }

    //Tutorial Animation Clip14 실행 시점
    public void Tutorial2Action7()
    {
        sTutorialmanager.PlayTutorialStage();
    }

    //튜토리얼2(퍼즐 바꾸기)에서 첫 퍼즐 맞추다가 그만한 경우 초기화 작업 수행
    //Tutorial Animation Clip15 실행 시점
    public void InitializeTutorialAction()
    {
        // Restores the normal play view, then fires the "Stop" trigger so the Animator leaves the
        // tutorial sequence.
        sTutorialmanager.InitGameView();
        gameObject.GetComponent<Animator>().SetTrigger("Stop");
    }

    //Tutorial Animation Clip16 실행 시점
    public void Tutorial3Action1()
    {
        sTutorialmanager.FaintGameView();
    }

    //Tutorial Animation Clip17 실행 시점
    public void Tutorial3Action2()
    {
        sTutorialmanager.ShowEnjoyPlayText();
    }

    //Tutorial Animation Clip18 실행 시점
    public void Tutorial3Action3()
    {
        sTutorialmanager.InitGameView();
    }

    //Tutorial Animation Clip19 실행 시점(최종 종료 시점)
    public void Tutorial3Action4()
    {
        sTutorialmanager.PlayTutorialStage();
    }
    //-----------------------------------------------------

    // Update is called once per frame
    void Update()
    {

    }
}
