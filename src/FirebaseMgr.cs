/*
 * Turns game milestones into Firebase Analytics events. Each public method logs one event under a
 * fixed name, with its arguments as named parameters; purchases are the exception, taking their
 * event name from the caller. The methods share no state and need no call order.
 */
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Sends the game's Firebase analytics events: level start and end, stage start and clear, and
/// in-app purchases.
/// </summary>
public class FirebaseMgr : MonoBehaviour
{
    public void FireBaseAnalyticsLevelStart(int level)
    {
        FirebaseAnalytics.LogEvent("level_start", new Parameter("level", level));
    }

    public void FireBaseAnalyticsLevelEnd(int level)
    {
        FirebaseAnalytics.LogEvent("level_end", new Parameter("level", level));
    }

    public void FireBaseAnalysticsStartStage(int level, int stage, int totalStage)
    {
        FirebaseAnalytics.LogEvent("stage_start", new Parameter("level", level), new Parameter("stage", stage),
            new Parameter("total_stage", totalStage));
    }

    public void FireBaseAnalysticsClearedStage(int level, int stage, int totalStage, int starCount, int moveCount,
        int swapItemCount, int totalMoveCount, int replyCount, bool again, float playTime)
    {
        // The again flag chooses between stage_clear_again and stage_clear_first, so first clears
        // and repeat clears are counted as separate events. replyCount is sent under the parameter
        // name replay.
        FirebaseAnalytics.LogEvent(again ? "stage_clear_again" : "stage_clear_first", new Parameter("level", level),
            new Parameter("stage", stage), new Parameter("total_stage", totalStage), new Parameter("star", starCount),
            new Parameter("move", moveCount), new Parameter("swap_item", swapItemCount),
            new Parameter("total_move", totalMoveCount), new Parameter("replay", replyCount),
            new Parameter("play_time", (double)playTime));
    }

    public void FireBaseAnalyticsPurchaseInAppItem(string eventName, string title, double price)
    {
        FirebaseAnalytics.LogEvent(eventName, new Parameter("item", title), new Parameter("price", price));
    }
}
