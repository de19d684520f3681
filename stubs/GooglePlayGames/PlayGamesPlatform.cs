// Stand-in for the Google Play Games SDK: no sign-in service (the game signs in through Social.localUser,
// which signs in a local player); ReportScore keeps the best score per leaderboard and answers true; the
// leaderboard UI prints those best scores; sign-out only prints.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration));

        // Best reported score per leaderboard id.
        public static readonly Dictionary<string, long> BestScores = new Dictionary<string, long>();

        public PlayGamesClientConfiguration Configuration { get; }
        PlayGamesPlatform(PlayGamesClientConfiguration config) { Configuration = config; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration);
            Console.WriteLine("GooglePlayGames: initialize");
        }

        public static PlayGamesPlatform Activate()
        {
            Console.WriteLine("GooglePlayGames: activate");
            return Instance;
        }

        public void SignOut() => Console.WriteLine("GooglePlayGames: sign out");

        public void ShowLeaderboardUI() => Console.WriteLine("GooglePlayGames: leaderboard " +
            (BestScores.Count == 0 ? "(no scores)" : string.Join(", ", BestScores.Select(s => s.Key + " best " + s.Value))));

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!BestScores.TryGetValue(board, out long best) || score > best) BestScores[board] = score;
            Console.WriteLine("GooglePlayGames: report score " + score + " to " + board + " (best " + BestScores[board] + ")");
            callback?.Invoke(true);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();
        PlayGamesClientConfiguration() { }

        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}
