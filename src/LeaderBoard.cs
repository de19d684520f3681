/*
 * Handles Google Play Games sign-in, the leaderboard screen and score posting, and reports each
 * sign-in result to the KochavaManager on the same GameObject.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class LeaderBoard : MonoBehaviour {

    private static System.Action<bool> re = null, rf = null;

	// Use this for initialization
	private void Start () {

        // Sign-in is attempted automatically once, when the object starts.
        SignIn();

    }

    public void SignIn() {

        Social.localUser.Authenticate((bool success) => {

            if (success) {
                gameObject.GetComponent<KochavaManager>().RegistrationCompleteEvent(true);
            } else {
                gameObject.GetComponent<KochavaManager>().RegistrationCompleteEvent(false);
            }
            });
    }

    public void SignOut() {

        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }

    /// <summary>
    /// Builds a default client configuration and makes Play Games the active Social platform.
    /// </summary>
    public void PlayGameServiceInit() {

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();// 새로 만들어서 활성화합니다. 
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

	public void ShowLeaderboardUI () {

        // The platform is initialized on every call. The leaderboard then opens directly if the
        // user is already signed in, or after a successful sign-in; a failed sign-in only logs.
        PlayGameServiceInit();

        if (Social.localUser.authenticated) {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
        } else {
            Social.localUser.Authenticate((bool success) => {
                if (success) {

                    Debug.Log("ShowLeaderboardUI authenticated success");

                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
                } else {

                    Debug.Log("ShowLeaderboardUI authenticated failure");
                }
            });
        }
    }
	
	public void ReportScore(int score) {
        

        // Posts the score to one fixed leaderboard id; the callback only logs the result.
        GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {

            if (success) {

                Debug.Log("leaderboard_score_write_success");
            } else {
                Debug.Log("leaderboard_score_write_failure");
            }
            
        });
    }

	// Update is called once per frame
	private void Update () {
		
	}
}
