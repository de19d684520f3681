/*
 * Paged tutorial viewer: one image from sTutorialImage is active at a time, and the Prev and Next
 * buttons or a horizontal touch swipe move the index. Swipe points are converted to world space.
 * Once the drag passes moveDistance, calculateDirection picks one of four 90-degree sectors; a
 * left swipe shows the next page and a right swipe the previous one. Paging clamps to 0 and Length
 * - 1 instead of wrapping.
 */
using UnityEngine;

public class TutorialView : MonoBehaviour
{
    [SerializeField]
    private GameObject[] sTutorialImage;
    [SerializeField]
    private float moveDistance;

    private int CurrentImageNum;

    private bool mouseClick;
    private Vector3 startPos = Vector2.zero;
    private Vector3 endPos = Vector2.zero;

    private void Awake()
    {
        foreach(GameObject obj in sTutorialImage)
        {
            obj.SetActive(false);
        }

        // Indexes slot 0 directly, so the array needs at least one image.
        sTutorialImage[0].SetActive(true);
        CurrentImageNum = 0;
    }

    void Start()
    {

    }

    void ShowOffAll()
    {
        foreach (GameObject obj in sTutorialImage)
        {
            obj.SetActive(false);
        }
    }

    public void PrevButtonOnClick()
    {
        ShowOffAll();
        // Clamped: on page 0, a Prev press re-shows page 0.
        if (CurrentImageNum <= 0)
        {
            CurrentImageNum = 0;
        }
        else
        {
            CurrentImageNum--;
        }

        sTutorialImage[CurrentImageNum].SetActive(true);
    }

    public void NextButtonOnClick()
    {
        ShowOffAll();
        if (CurrentImageNum >= sTutorialImage.Length - 1)
        {
            CurrentImageNum = sTutorialImage.Length - 1;
        }
        else
        {
            CurrentImageNum++;
        }
        sTutorialImage[CurrentImageNum].SetActive(true);
    }

    MouseMoveDirection calculateDirection()
    {
        //엔드값은 마무리점
        //스타트값은 시작점
        float x = endPos.x - startPos.x;
        float y = endPos.y - startPos.y;

        // The arguments are (x, y), not (y, x), so the angle is measured clockwise from straight
        // up. A drag from (0,0) to (1,0) gives 90 and maps to right; one to (-1,0) gives -90,
        // which becomes 270 and maps to left.
        float degree = Mathf.Atan2(x, y) * Mathf.Rad2Deg;

        // Shifts the -180..180 result into 0..360 so each sector test is a simple range.
        if (degree < 0)
            degree += 360f;

        if (degree >= 315 || degree < 45)
        {
            return MouseMoveDirection.MOUSEMOVEUP;
        }
        else if (degree >= 45 && degree < 135)
        {
            return MouseMoveDirection.MOUSEMOVERIGHT;
        }
        else if (degree >= 135 && degree < 225)
        {
            return MouseMoveDirection.MOUSEMOVEDOWN;
        }
        else if (degree >= 225 && degree < 315)
        {
            return MouseMoveDirection.MOUSEMOVELEFT;
        }

        return MouseMoveDirection.MOUSEMOVEDOWN;
    }

    void MouseMove()
    {
        // Vector2.Distance ignores z, so the z left in endPos does not affect the threshold.
        float moveValue = Vector2.Distance(startPos, endPos);

        if (moveValue > moveDistance)
        {
            MouseMoveDirection mouseMoveDIR = calculateDirection();
            // The slide sound plays for any direction past the threshold, including up and down,
            // which change no page.
            SoundManager.Instance.Play_BlockSlide_Effect_Sound();

            if (mouseMoveDIR == MouseMoveDirection.MOUSEMOVELEFT)
            {
                ShowOffAll();
                if (CurrentImageNum >= sTutorialImage.Length - 1)
                {
                    CurrentImageNum = sTutorialImage.Length - 1;
                }
                else
                {
                    CurrentImageNum++;
                }

                sTutorialImage[CurrentImageNum].SetActive(true);
            }
            else if (mouseMoveDIR == MouseMoveDirection.MOUSEMOVERIGHT)
            {
                ShowOffAll();
                if (CurrentImageNum <= 0)
                {
                    CurrentImageNum = 0;
                }
                else
                {
                    CurrentImageNum--;
                }

                sTutorialImage[CurrentImageNum].SetActive(true);
            }
            else if (mouseMoveDIR == MouseMoveDirection.MOUSEMOVEUP)
            {
            }
            else if (mouseMoveDIR == MouseMoveDirection.MOUSEMOVEDOWN)
            {
            }

            // Clearing the points and mouseClick makes one swipe fire once; further Moved events
            // are ignored until a new touch begins.
            startPos = endPos = Vector3.zero;
            mouseClick = false;
        }
    }

    void MouseMode()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mouseClick = true;

            startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            startPos.z = 0;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            mouseClick = false;
            startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        if (mouseClick == true)
        {
            if (Input.GetAxis("Mouse X") < 0 || Input.GetAxis("Mouse X") > 0
                || Input.GetAxis("Mouse Y") < 0 || Input.GetAxis("Mouse Y") > 0)
            {
                endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                MouseMove();
            }
        }
    }

    void TouchMode()
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch is tracked.
            Touch touch = Input.GetTouch(0);

            switch (touch.phase)
            {
                case TouchPhase.Began:

                    mouseClick = true;

                    startPos = Camera.main.ScreenToWorldPoint(touch.position);
                    endPos = Camera.main.ScreenToWorldPoint(touch.position);
                    startPos.z = 0;

                    break;
                case TouchPhase.Ended:

                    mouseClick = false;

                    // On release both points are set to the same spot, so lifting the finger never
                    // counts as a swipe by itself.
                    startPos = Camera.main.ScreenToWorldPoint(touch.position);
                    endPos = Camera.main.ScreenToWorldPoint(touch.position);

                    break;
                case TouchPhase.Moved:
                    // Moved only swipes while mouseClick is set, that is, between Began and the
                    // first triggered swipe.
                    if (mouseClick == true)
                    {
                        endPos = Camera.main.ScreenToWorldPoint(touch.position);
                        MouseMove();
                    }
                    break;
                case TouchPhase.Canceled:
                    break;
            }
        }
    }

    void Update()
    {
        TouchMode();
    }
}
