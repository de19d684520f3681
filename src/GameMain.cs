/*
 * Drives the menu and play screens by switching view GameObjects on and off, and pauses play by
 * disabling the PlayMain component on the same GameObject. It keeps the play-screen texts for
 * turn, target and stage counts, and formats them from MultiLang strings and PlayMain's
 * ShuffleCount. In time-attack state, Update counts the timer down each frame. The back key
 * (Escape or Q on mobile) closes the topmost open window in a fixed priority order, and on other
 * platforms it quits the application.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class GameMain : MonoBehaviour {

	[SerializeField]
	GameObject sExitPopUp;

	[SerializeField]
	GameObject sInitialView;

	[SerializeField]
	GameObject sPauseView;

	[SerializeField]
	GameObject sGameView;

	[SerializeField]
	GameObject sLevelView;

	[SerializeField]
	GameObject sStageView;

	[SerializeField]
	GameObject sSuccessWindow;

	[SerializeField]
	GameObject sBlockShopWindow;

	[SerializeField]
	GameObject sInAppShopWindow;

	[SerializeField]
	GameObject sOptionPopUp;

	[SerializeField]
	admobScript sAdmobScript;

	[SerializeField]
	GameObject sTurnCountText;
	
	[SerializeField]
	GameObject sTargetMoveCountText;

	[SerializeField]
	GameObject sStageCountText;

	[SerializeField]
	GameObject sTimeAttack;

	[SerializeField]
	GameObject sTimeAttackCountText;

	[SerializeField]
	Text sLevelViewTurnCountText;

	[SerializeField]
	Text sStageViewTurnCountText;

	[SerializeField]
	Text sGameViewTurnCountText;

	[SerializeField]
	Text sInAppShopMoveCountText;

	[SerializeField]
	MegaCoolMgr sMegaCoolMgr;

	[SerializeField]
	GameState currentState;

	[SerializeField]
	float timeAttackCount;


	public List<GameObject> BeginningCells = new List<GameObject> ();

	int currentLevel;

	int turnCount;

	int stageCount;

	public GameState CurrentState {
		get{ return currentState; }
		set{ currentState = value; }
	}

	public float TimeAttackCount {
		get{ return timeAttackCount; }
		set {
			// The setter subtracts rather than assigns, so passing deltaTime counts down. The
			// display truncates toward zero: 9.7 shows "9", and -0.3 shows "0".
			timeAttackCount -= value;
			int sec = (int)timeAttackCount;
			sTimeAttackCountText.GetComponent<Text> ().text = sec.ToString ();
		}
	}

	public int CurrentLevel {
		get{ return currentLevel; }
		set{ currentLevel = value; }
	}

	public int TurnCount {
		get{ return turnCount; }
		set {
			turnCount = value;

			// Turns past the ShuffleCount target are drawn in grey rich text. With ShuffleCount
			// 20, a value of 21 shows a grey "21". The target label is the same in both branches.
			if (turnCount > GetComponent<PlayMain> ().ShuffleCount) {
				sTurnCountText.GetComponent<Text> ().text = "<color=#B7B7B7>" + value.ToString () + "</color>";
				string move = Singleton<MultiLang>.Instance.GetText(13);
				sTargetMoveCountText.GetComponent<Text> ().text = move + " " + GetComponent<PlayMain> ().ShuffleCount.ToString ();
			} else {
				sTurnCountText.GetComponent<Text> ().text = value.ToString ();
				string move = Singleton<MultiLang>.Instance.GetText(13);
				sTargetMoveCountText.GetComponent<Text> ().text = move + " " + GetComponent<PlayMain> ().ShuffleCount.ToString ();
			}



		}
	}

	public int StageCount {
		get{ return stageCount; }
		set { 
			stageCount = value;
			string stageString = Singleton<MultiLang>.Instance.GetText(11);
			// The localized stage label is shrunk with a size tag, and the number follows at
			// normal size.
			sStageCountText.GetComponent<Text> ().text = "<size=28>" + stageString + "</size> " + value.ToString ();
		}
	}

	// Use this for initialization
	void Start () {
	}

	public void PlayButtonSound() {
		SoundManager.Instance.Play_ButtonClick_Effect_Sound();
	}

	public void AddTestTurnCount() {
		int takeTurn = Singleton<GameDataPlayControl>.Instance.TurnCount;
		// Writes the shared GameDataPlayControl count first, then refreshes every counter text so
		// the views agree.
		Singleton<GameDataPlayControl>.Instance.TurnCount = takeTurn + 100;

		ChangeTurnCountTextValue (takeTurn + 100);
	}

	public void SubTestTurnCount() {
		int takeTurn = Singleton<GameDataPlayControl>.Instance.TurnCount;

		// Clamps at zero instead of going negative: 150 becomes 50, while 80 and 100 both become
		// 0.
		if (takeTurn > 100) {
			takeTurn -= 100;
		} else {
			takeTurn = 0;
		}
		Singleton<GameDataPlayControl>.Instance.TurnCount = takeTurn;

		ChangeTurnCountTextValue (takeTurn);
	}

	// 모든 Text객체에 Turn 수를 변경합니다
	public void ChangeTurnCountTextValue(int value) {
		// The same value goes to all four views so none shows a stale count.
		sLevelViewTurnCountText.text = value.ToString ();
		sStageViewTurnCountText.text = value.ToString ();
		sGameViewTurnCountText.text = value.ToString ();
		sInAppShopMoveCountText.text = value.ToString ();
	}

	// 모든 Turn 수 Text객체를 끕니다
	public void TurnCountTextAllOff() {
		// Hides each text's parent, so any container around the text disappears too.
		sLevelViewTurnCountText.transform.parent.gameObject.SetActive (false);
		sStageViewTurnCountText.transform.parent.gameObject.SetActive (false);
		sGameViewTurnCountText.transform.parent.gameObject.SetActive (false);
		sInAppShopMoveCountText.transform.parent.gameObject.SetActive (false);
	}

	public void NoAdsButtonOff() {

	}

	public void RestoreIphoneButtonOn() {

	}

	// PauseView Off
	public void PauseViewOff() {
		SoundManager.Instance.Play_ButtonClick_Effect_Sound ();
		sPauseView.SetActive (false);
	}

	// ScrollView Open
	public void ScrollViewOpen() {
		sStageView.SetActive (true);
	}

	/// <summary>
	/// StageView On / Off
	/// </summary>
	public void StageViewOn() {
		sStageView.SetActive (true);
	}

	public void StageViewOff() {
		sStageView.SetActive (false);
	}

	/// <summary>
	/// LevelView On / Off
	/// </summary>
	public void LevelViewOn() {
		sLevelView.SetActive (true);
	}

	public void LevelViewOff() {
		sLevelView.SetActive (false);
	}

	/// <summary>
	/// PlayMain Scene On / Off
	/// </summary>
	public void PlayMainActiveOff() {
		sGameView.SetActive (false);
		// Disabling the component stops PlayMain's Update until PlayMainActiveOn enables it again.
		GetComponent<PlayMain> ().enabled = false;
		GetComponent<PlayMain> ().DestroyMaskingBlock ();
	}

	public void PlayMainActiveOn() {
		sStageView.SetActive (false);
		sGameView.SetActive (true);
		GetComponent<PlayMain> ().enabled = true;
	}



	/// <summary>
	/// 뒤로가기 버튼의 기능은 초기 화면으로 이동합니다
	/// </summary>
	public void GoHome () {
		SoundManager.Instance.Play_ButtonClick_Effect_Sound ();
		SoundManager.Instance.Play_IntroBackgorund_Music ();
		// Recording is stopped before the play objects are disabled and the home screen is shown.
		sMegaCoolMgr.MegaCoolStopRecording ();

		// Play 관련 객체를 몽땅 off
		sGameView.SetActive(false);
		GetComponent<PlayMain>().enabled = false;
		GetComponent<PlayMain>().DisableMakingBlock();

		// 초기 화면 On
		sInitialView.SetActive(true);

		// The interstitial ad is requested only after the initial view is active.
		sInitialView.GetComponent<InitialView> ().ShowInterstitialAD ();
	}

	/// <summary>
	/// 일시정지 버튼의 기능입니다
    /// </summary>
	public void PauseBtnOnClick() {
		SoundManager.Instance.Play_ButtonClick_Effect_Sound ();
		// Pausing is done by disabling PlayMain, not by changing the time scale, so Block
		// animations still advance.
		gameObject.GetComponent<PlayMain> ().enabled = false;
		sPauseView.SetActive (true);
	}

	public void PauseViewHomeBtnOnClick() {
		SoundManager.Instance.Play_ButtonClick_Effect_Sound ();
		// Reloading scene 0 rebuilds every object, resetting all in-memory state. PlayerPrefs data
		// is kept.
		SceneManager.LoadScene (0);
	}

	public void PauseViewPlayBtnOnClick() {
		SoundManager.Instance.Play_ButtonClick_Effect_Sound ();
		gameObject.GetComponent<PlayMain> ().enabled = true;
		sPauseView.SetActive (false);
	}

	/// <summary>
	/// 저장된 데이터를 모두 삭제합니다
	/// </summary>
	public void SaveDataInitialize() {
		// Removes every PlayerPrefs key, not only this game's progress keys.
		PlayerPrefs.DeleteAll ();
	}

	/// <summary>
	/// 플레이 도중 뒤로가기 버튼을 누를 시 게임 화면을 끄고 스테이지 화면으로 돌아갑니다
	/// </summary>
	public void PrevGameViewButton() {
		SoundManager.Instance.Play_ButtonClick_Effect_Sound ();
		SoundManager.Instance.Play_IntroBackgorund_Music ();
		sMegaCoolMgr.MegaCoolStopRecording ();

		PlayMainActiveOff ();
		// PlayMain is disabled before the board is reset, so no play update runs against a
		// half-cleared board.
		GetComponent<PlayMain> ().initBoard ();
		StageViewOn ();
	}


	void OnApplicationQuit() {
		// Ends the process immediately once the quit callback runs.
		System.Diagnostics.Process.GetCurrentProcess ().Kill ();
	}

	// Update is called once per frame
	void Update () {
		switch (CurrentState) {
		case GameState.NORMAL:
			break;
		case GameState.TIMEATTACK:
			// Passes only deltaTime, because the TimeAttackCount setter subtracts it from the
			// remaining time.
			TimeAttackCount = Time.deltaTime;
			break;
		}


		// Android Back Key 처리 - IOS에서 사용하는 뒤로가기 아이콘 작업도 같이 처리함
		if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Q)) {
			// Only the first open window in this chain is handled on each key release, so one
			// press closes one layer.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				if (sOptionPopUp.activeSelf) {
					sOptionPopUp.SetActive (false);
				} else if (sExitPopUp.activeSelf) {
					sExitPopUp.SetActive (false);
				} else if (sPauseView.activeSelf) {
					sPauseView.SetActive (false);
					// Play resumes only if the game view is behind the closed window, so closing
					// the window over a menu does not enable play.
					if (sGameView.activeSelf) {
						gameObject.GetComponent<PlayMain> ().enabled = true;
					}
				} else if (sSuccessWindow.activeSelf) {
					// NOP
				} else if (sBlockShopWindow.activeSelf) {
					sBlockShopWindow.SetActive (false);
					if (sGameView.activeSelf) {
						gameObject.GetComponent<PlayMain> ().enabled = true;
					}
				} else if (sInAppShopWindow.activeSelf) {
					sInAppShopWindow.SetActive (false);
					if (sGameView.activeSelf) {
						gameObject.GetComponent<PlayMain> ().enabled = true;
					}
				} else if (sGameView.activeSelf) {
					// Back is ignored on the first stages of level 0.
					if (gameObject.GetComponent<PlayMain> ().CurrentLevel == 0 && gameObject.GetComponent<PlayMain> ().CurrentStage <= 1) {
						return;
					}
					
					// While a swap item is in use, back cancels the swap instead of pausing.
					if (gameObject.GetComponent<PlayMain> ().UseSwapItem) {
						gameObject.GetComponent<TutorialManager> ().CancelSwapBlock ();
					} else {
						PauseBtnOnClick ();
					}
				} else if (sStageView.activeSelf) {
					sStageView.GetComponent<StageViewController> ().PrevBtnOnClick ();
				} else if (sLevelView.activeSelf) {
					sLevelView.SetActive (false);
					sInitialView.SetActive (true);
				} else if (sInitialView.activeSelf) {
					sExitPopUp.SetActive (true);
				}
			}
			else {
				// On every other platform, Escape or Q quits the application.
				Application.Quit ();
			}
		}
	}
}
