/*
 * Stopwatch for play time. StartTime zeroes the time and starts it running. FixedUpdate adds each
 * step's time while it runs, and StopTime halts and disables it.
 */
using UnityEngine;
//just time record class
public class PlayTime : MonoBehaviour
{
    private bool _isLoopTime = false;
    private float RecordTime;

    // Use this for initialization
    void Start()
    {
    }
        
    public void StartTime(){
        RecordTime = 0;
        _isLoopTime = true;
        this.enabled = true;
        Debug.Log("PlayTime StartTime");

    }

    public void StopTime(){
        _isLoopTime = false;
        this.enabled = false;
        Debug.Log("PlayTime StopTime");

    }

    public float GetTime(){
        // Only gives a reading once stopped and returns 0 while running. The time is cut to whole
        // seconds, so 12.7 becomes 12.
        if(_isLoopTime){
            return 0f;
        }
        Debug.Log(string.Format("PlayTime RecordTime = {0}",(int)RecordTime));
        return ((int)RecordTime);
    }

    void FixedUpdate(){
        if(_isLoopTime){
            RecordTime += Time.deltaTime;    
        }
    }
}
