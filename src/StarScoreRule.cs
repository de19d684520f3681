/// <summary>
/// Stars for a clear from the target (best) move count and the moves played: 3 within the target,
/// 2 within twice the target, else 1; 0 when nothing was played.
/// </summary>
public static class StarScoreRule
{
    public static int Calculate(int best, int played)
    {
        if (played <= 0)
        {
            return 0;
        }
        if (played <= best)
        {
            return 3;
        }
        if (played <= best * 2)
        {
            return 2;
        }
        return 1;
    }
}
