/*
 * Keeps the player's progress and settings in PlayerPrefs behind a singleton. Each property getter
 * rereads its key on every access and caches the result in a backing field. Each setter writes its
 * key and saves at once, so values survive restarts without a separate save step. Awake seeds
 * defaults on the first launch, which it detects by whether the ISPLAYING key exists; on later
 * launches it reloads the bought-item list instead. Stage completion is kept per level under keys
 * built from the level number, and owned shop blocks are kept together as one JSON string.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GameDataPlayControl : Singleton<GameDataPlayControl> {
	/// <summary>
	/// Seed values that Awake writes on the first launch: block type 0 and 50 stars.
	/// </summary>
	int sCurrentBlockType = 0;
	int sEarnStar = 50;

	/// <summary>
	/// In-memory list of owned shop blocks. Awake and AddBuyItem write it to the BUYITEMLIST key as
	/// JSON, and Awake and LoadBuyItem refill it from that key.
	/// </summary>
	BuyItemList vItemList;

	/// <summary>
	/// These backing fields only act as caches. Most getters overwrite them from PlayerPrefs before
	/// returning, so assigning a field directly is lost on the next read; tutorialViewCheck is the
	/// exception.
	/// </summary>
	int totalStage;
	int earnStar = 0;
	int currentBlockType = 0;
	string rewardDate;
	int rewardCount;
	bool soundOnOff;
	bool musicOnOff;
	bool stageAdsOff;
	bool gameFingerAnimation1Ok;
	bool gameFingerAnimation2Ok;
	bool gameFingerAnimation3Ok;
	bool levelFingerAnimationOk;
	int tutorialViewCheck;
	int	stageTutorialView;
	int turnCount;
	bool testMode;
	int clearStageCount;
	bool allClearLevel;
	int openreview;
	string reviewdate;
	int openviral;
	int totalStarScoreCount;
	int swapBlockItemCount;

	bool subscriptionItemOK;
	string buySubscriptionDate;
	string buySubscriptionLocalDate;
	int buySubscriptionValue;

	string giveSubscriptionDate;
	string subscriptionPopUpOpenDate;

	int countryCode;

	bool openintroViewOk;

	int openSwapInfoPopUpOpenCount;

	bool isExpired;
	string subscriptionExpiredDate;
	string subscriptionLocalExpiredDate;

	int giveSubscriptionItemCount;

	int totalUseMoveItemCount;

	int selectInitialImageNum;

	bool oKInitialImageCheck;

	bool oKOpenChrismasEventImage;

	int currentPlayLevel;

	public int TotalStage {
		get {
			// The cached field is passed as the fallback. Before any write, this returns the
			// field's current value (0 at start) instead of a stored one.
			totalStage = PlayerPrefs.GetInt ("TOTALSTAGE", totalStage);
			return totalStage;
		}
		set {
			totalStage = value;
			PlayerPrefs.SetInt ("TOTALSTAGE", value);
			PlayerPrefs.Save ();
		}
	}

	public int EarnStar {
		get {
			// Uses the same fallback rule as TotalStage; Awake seeds 50 here on the first launch.
			earnStar = PlayerPrefs.GetInt ("EARNSTAR", earnStar);
			return earnStar;
		}
		set {
			earnStar = value;
			PlayerPrefs.SetInt ("EARNSTAR", value);
			PlayerPrefs.Save ();
		}
	}

    public int CurrentBlockType {
		get {
			currentBlockType = PlayerPrefs.GetInt ("CURRENTBLOCKTYPE", currentBlockType);
			return currentBlockType;
		}
		set {
		Debug.Log(string.Format ("GameDataPlayControls CurrentBlockType = {0}", value));
			currentBlockType = value;
			PlayerPrefs.SetInt ("CURRENTBLOCKTYPE", value);
			PlayerPrefs.Save ();


		Debug.Log ("CurrentBlockType = " + PlayerPrefs.GetInt ("CURRENTBLOCKTYPE"));
		}
	}
	public string RewardDate {
		get {
			// A missing key reads as an empty string.
			rewardDate = PlayerPrefs.GetString ("REWARDDATE");
			return rewardDate;
		}
		set  {
			PlayerPrefs.SetString ("REWARDDATE", value);
			PlayerPrefs.Save ();
			rewardDate = value;
		}
	}
	public int RewardCount {
		get {
			rewardCount = PlayerPrefs.GetInt ("REWARDCOUNT");
			return rewardCount;
		}
		set {
			PlayerPrefs.SetInt ("REWARDCOUNT", value);
			PlayerPrefs.Save ();
			rewardCount = value;
		}
	}

	public bool SoundOnOff {
		get {
			// Only stored values 1 and 0 change the cache; any other number leaves soundOnOff at
			// its last value. A missing key reads as 0, so sound reads off until it is set.
			int intSoundOnoff = PlayerPrefs.GetInt ("SOUNDONOFF");
			if (intSoundOnoff == 1) {
				soundOnOff = true;
			} else if (intSoundOnoff == 0) {
				soundOnOff = false;
			}
			return soundOnOff;
		}
		set {
			if (value == true) {
				PlayerPrefs.SetInt ("SOUNDONOFF", 1);
				PlayerPrefs.Save ();
			} else {
				PlayerPrefs.SetInt ("SOUNDONOFF", 0);
				PlayerPrefs.Save ();
			}
			soundOnOff = value;
		}
	}
	public bool MusicOnOff {
		get {
			// Same rule as SoundOnOff: a stored value other than 0 or 1 keeps the previous cached
			// value.
			int intMusicOnoff = PlayerPrefs.GetInt ("MUSICONOFF");
			if (intMusicOnoff == 1) {
				musicOnOff = true;
			} else if (intMusicOnoff == 0) {
				musicOnOff = false;
			}
			return musicOnOff;
		}
		set {
			if (value == true) {
				PlayerPrefs.SetInt ("MUSICONOFF", 1);
				PlayerPrefs.Save ();
			} else {
				PlayerPrefs.SetInt ("MUSICONOFF", 0);
				PlayerPrefs.Save ();
			}
			musicOnOff = value;
		}
	}

	public bool StageAdsOff {
		get {
			int intStageAdsOff = PlayerPrefs.GetInt ("STAGEADSOFF");
			// Anything other than 1, including a missing key, reads as false.
			if (intStageAdsOff == 1) {
				stageAdsOff = true;
			} else {
				stageAdsOff = false;
			}
			return stageAdsOff;
		}
		set {
			if (value == true) {
				PlayerPrefs.SetInt ("STAGEADSOFF", 1);
				PlayerPrefs.Save ();
			} else {
				PlayerPrefs.SetInt ("STAGEADSOFF", 0);
				PlayerPrefs.Save ();
			}
			stageAdsOff = value;
		}
	}

	/// <summary>
	/// Held only in memory and never written to PlayerPrefs. It starts at 0 on every new instance,
	/// and only Awake's first-play branch sets it to 1.
	/// </summary>
	public int TutorialViewCheck {
		get {
			return tutorialViewCheck;
		}
		set {
			tutorialViewCheck = value;
		}
	}
	public int StageTutorialView {
		get {
			stageTutorialView = PlayerPrefs.GetInt ("STAGETUTORIALVIEW");
			return stageTutorialView;
		}
		set {
			stageTutorialView = value;
			PlayerPrefs.SetInt ("STAGETUTORIALVIEW", value);
			PlayerPrefs.Save ();
		}
	}
	public int TurnCount {
		get {
			int intTurnCount = PlayerPrefs.GetInt ("TURNCOUNT");
			turnCount = intTurnCount;
			return turnCount;
		}
		set {
			PlayerPrefs.SetInt ("TURNCOUNT", value);
			PlayerPrefs.Save ();
			turnCount = value;
		}
	}
	public bool TestMode {
		get {
			int intTestMode = PlayerPrefs.GetInt ("TESTMODE");
			if (intTestMode == 1) {
				testMode = true; 
			} else {
				testMode = false; 
			}

			return testMode;
		}
		set {
			if (value == true) {
				PlayerPrefs.SetInt ("TESTMODE", 1);
				PlayerPrefs.Save ();
			} else {
				PlayerPrefs.SetInt ("TESTMODE", 0);
				PlayerPrefs.Save ();
			}
			testMode = value;
		}
	}

	public bool GameFingerAnimation1Ok {
		get {
			// A missing key reads as 0, so each finger-animation flag stays false until it is set.
			int intGameFingerAnimationOk = PlayerPrefs.GetInt ("GAMEFINGERANIMAION1OK");
			if (intGameFingerAnimationOk == 1) {
				gameFingerAnimation1Ok = true; 
			} else {
				gameFingerAnimation1Ok = false; 
			}

			return gameFingerAnimation1Ok;
		}
		set {
			if (value == true) {
				PlayerPrefs.SetInt ("GAMEFINGERANIMAION1OK", 1);
				PlayerPrefs.Save ();
			} else {
				PlayerPrefs.SetInt ("GAMEFINGERANIMAION1OK", 0);
				PlayerPrefs.Save ();
			}
			gameFingerAnimation1Ok = value;
		}
	}

	public bool GameFingerAnimation2Ok {
		get {
			int intGameFingerAnimationOk = PlayerPrefs.GetInt ("GAMEFINGERANIMAION2OK");
			if (intGameFingerAnimationOk == 1) {
				gameFingerAnimation2Ok = true; 
			} else {
				gameFingerAnimation2Ok = false; 
			}

			return gameFingerAnimation2Ok;
		}
		set {
			if (value == true) {
				PlayerPrefs.SetInt ("GAMEFINGERANIMAION2OK", 1);
				PlayerPrefs.Save ();
			} else {
				PlayerPrefs.SetInt ("GAMEFINGERANIMAION2OK", 0);
				PlayerPrefs.Save ();
			}
			gameFingerAnimation2Ok = value;
		}
	}

		public bool GameFingerAnimation3Ok {
			get {
				int intGameFingerAnimationOk = PlayerPrefs.GetInt ("GAMEFINGERANIMAION3OK");
				if (intGameFingerAnimationOk == 1) {
					gameFingerAnimation3Ok = true; 
				} else {
					gameFingerAnimation3Ok = false; 
				}

				return gameFingerAnimation3Ok;
			}
			set {
				if (value == true) {
					PlayerPrefs.SetInt ("GAMEFINGERANIMAION3OK", 1);
					PlayerPrefs.Save ();
				} else {
					PlayerPrefs.SetInt ("GAMEFINGERANIMAION3OK", 0);
					PlayerPrefs.Save ();
				}
				gameFingerAnimation3Ok = value;
			}
		}
	

	public bool LevelFingerAnimationOk {
		get {
			int intLevelFingerAnimationOk = PlayerPrefs.GetInt ("LEVELFINGERANIMAIONOK");
			if (intLevelFingerAnimationOk == 1) {
				levelFingerAnimationOk = true; 
			} else {
				levelFingerAnimationOk = false; 
			}

			return levelFingerAnimationOk;
		}
		set {
			if (value == true) {
				PlayerPrefs.SetInt ("LEVELFINGERANIMAIONOK", 1);
				PlayerPrefs.Save ();
			} else {
				PlayerPrefs.SetInt ("LEVELFINGERANIMAIONOK", 0);
				PlayerPrefs.Save ();
			}
			levelFingerAnimationOk = value;
		}
	}

	public int ClearStageCount
	{
		get {
			clearStageCount = PlayerPrefs.GetInt("CLEARSTAGECOUNT");
			return clearStageCount;

		}
		set {
			PlayerPrefs.SetInt ("CLEARSTAGECOUNT", value);
			PlayerPrefs.Save ();
			clearStageCount = value;
		}
	}

	/// <summary>
	/// Any nonzero stored value counts as true. The getter returns straight from PlayerPrefs and
	/// does not update allClearLevel.
	/// </summary>
	public bool AllClearLevel {
		get {
			int intAllClearLevel = PlayerPrefs.GetInt ("ALLCLEARLEVEL");
			if (intAllClearLevel == 0) {
				return false;
			} else {
				return true;
			}
		}
		set {
			if (value == true) {
				PlayerPrefs.SetInt ("ALLCLEARLEVEL", 1);
				PlayerPrefs.Save ();
			} else {
				PlayerPrefs.SetInt ("ALLCLEARLEVEL", 0);
				PlayerPrefs.Save ();
			}
			allClearLevel = value;
		}
	}

	public int OpenReview
	{
		get {
			openreview = PlayerPrefs.GetInt("OPENREVIEW");
			return openreview;
		}
		set {
			PlayerPrefs.SetInt ("OPENREVIEW", value);
			PlayerPrefs.Save ();
			openreview = value;
		}
	}

	public string ReviewDate {
		get {
			reviewdate = PlayerPrefs.GetString ("REVIEWDATE");
			return reviewdate;
		}
		set {
			PlayerPrefs.SetString ("REVIEWDATE", value);
			PlayerPrefs.Save ();
			reviewdate = value;
		}
	}

	public int OpenViral
	{
		get {
			openviral = PlayerPrefs.GetInt("OPENVIRAL");
			return openviral;
		}
		set {
			PlayerPrefs.SetInt ("OPENVIRAL", value);
			PlayerPrefs.Save ();
			openviral = value;
		}
	}
	public int TotalStarScoreCount
	{
		get {
			totalStarScoreCount = PlayerPrefs.GetInt("TOTALSTARSCORECOUNT");
			return totalStarScoreCount;
		}
		set {
			PlayerPrefs.SetInt ("TOTALSTARSCORECOUNT", value);
			PlayerPrefs.Save ();
			totalStarScoreCount = value;
		}
	}
	public int SwapBlockItemCount
	{
		get {
			swapBlockItemCount = PlayerPrefs.GetInt("SWAPBLOCKITEMCOUNT");
			return swapBlockItemCount;
		}
		set {
			PlayerPrefs.SetInt ("SWAPBLOCKITEMCOUNT", value);
			PlayerPrefs.Save ();
			swapBlockItemCount = value;
		}
	}

	public bool SubscriptionItemOk
	{
		get {
			// Any positive stored value reads true; zero, negative values and a missing key read
			// false.
			if(PlayerPrefs.GetInt("SUBSCRIPTIONITEMOK") > 0)
			{
				subscriptionItemOK = true;
			}
			else
			{
				subscriptionItemOK = false;
			}

			return subscriptionItemOK;
		}
		set {
			if(value == true)
			{
				PlayerPrefs.SetInt ("SUBSCRIPTIONITEMOK", 1);
				PlayerPrefs.Save ();

				subscriptionItemOK = true;
			}
			else
			{
				PlayerPrefs.SetInt ("SUBSCRIPTIONITEMOK", 0);
				PlayerPrefs.Save ();

				subscriptionItemOK = false;
			}
		}
	}

	public string BuySubscriptionDate {
		get {
			buySubscriptionDate = PlayerPrefs.GetString ("BUYSUBSCRIPTIONDATE");
			return buySubscriptionDate;
		}
		set {
			PlayerPrefs.SetString ("BUYSUBSCRIPTIONDATE", value);
			PlayerPrefs.Save ();
			buySubscriptionDate = value;
		}
	}

	public string BuySubscriptionLocalDate {
		get {
			buySubscriptionLocalDate = PlayerPrefs.GetString ("BUYSUBSCRIPTIONLOCALDATE");
			return buySubscriptionLocalDate;
		}
		set {
			PlayerPrefs.SetString ("BUYSUBSCRIPTIONLOCALDATE", value);
			PlayerPrefs.Save ();
			buySubscriptionLocalDate = value;
		}
	}

	public int BuySubscriptionValue {
		get {
			buySubscriptionValue = PlayerPrefs.GetInt ("BUYSUBSCRIPTIONVALUE");
			return buySubscriptionValue;
		}
		set {
			PlayerPrefs.SetInt ("BUYSUBSCRIPTIONVALUE", value);
			PlayerPrefs.Save ();
			buySubscriptionValue = value;
		}
	}

	public string GiveSubscriptionDate {

		get {
			giveSubscriptionDate = PlayerPrefs.GetString ("GIVESUBSCRIPTIONDATE");
			return giveSubscriptionDate;
		}
		set {
			PlayerPrefs.SetString ("GIVESUBSCRIPTIONDATE", value);
			PlayerPrefs.Save ();
			Debug.Log (string.Format ("GiveSubscriptionDate = {0}", value));
			giveSubscriptionDate = value;
		}
	}

	public string SubscriptionPopUpOpenDate {

		get {
			subscriptionPopUpOpenDate = PlayerPrefs.GetString ("SUBSCRIPTIONPOPUPOPENDATE");
			return subscriptionPopUpOpenDate;
		}
		set {
			PlayerPrefs.SetString ("SUBSCRIPTIONPOPUPOPENDATE", value);
			PlayerPrefs.Save ();
			Debug.Log(string.Format ("SubscripttionPopUpOpenDate = {0}", value));
			subscriptionPopUpOpenDate = value;
		}
	}

	public int CountryCode {
		get {
			// Returns -1 when no country code has been stored.
			int intCountryCode = PlayerPrefs.GetInt ("COUNTRYCODE", -1);
			PlayerPrefs.Save ();
			countryCode = intCountryCode;
			return countryCode;
		}
		set {
			PlayerPrefs.SetInt ("COUNTRYCODE", value);
			PlayerPrefs.Save ();
			countryCode = value;
		}
	}

	public bool OpenintroViewOk {
		get {
			// Defaults to 1, so the intro flag reads true when the key has never been written.
			int intOpenintroViewOk = PlayerPrefs.GetInt ("OPENINTROVIEWOK", 1);
			PlayerPrefs.Save ();

			if (intOpenintroViewOk == 1) {
				openintroViewOk = true;
			} else {
				openintroViewOk = false;
			}

			return openintroViewOk;
		}
		set {
			if (value == true) {
				PlayerPrefs.SetInt ("OPENINTROVIEWOK", 1);
				PlayerPrefs.Save ();

			} else {
				PlayerPrefs.SetInt ("OPENINTROVIEWOK", 0);
				PlayerPrefs.Save ();
			}

			openintroViewOk = value;
		}
	}

	public int OpenSwapInfoPopUpOpenCount {
		get {
			// Returns -1 when the key is missing; Awake's first-play branch stores 8.
			int intOpenSwapInfoPopUpOpenCount = PlayerPrefs.GetInt ("OPENSWAPINFOPOPUPOPENCOUNT", -1);

			openSwapInfoPopUpOpenCount = intOpenSwapInfoPopUpOpenCount;
			return openSwapInfoPopUpOpenCount;
		}
		set {
			PlayerPrefs.SetInt ("OPENSWAPINFOPOPUPOPENCOUNT", value);
			PlayerPrefs.Save ();

			openSwapInfoPopUpOpenCount = value;
		}
	}

	public bool IsExpired {
		get {
			// Both 0 and the missing-key default -1 read as false. Any other value, such as the 1
			// the setter writes, reads true.
			int intieExpired = PlayerPrefs.GetInt ("ISEXPIRED", -1);
			if (intieExpired == 0 || intieExpired == -1) {
				return false;
			}
			return true;
		}
		set {
			if (value == true) {
				PlayerPrefs.SetInt ("ISEXPIRED", 1);
				PlayerPrefs.Save ();
			} else {
				PlayerPrefs.SetInt ("ISEXPIRED", 0);
				PlayerPrefs.Save ();
			}

			isExpired = value;
		}
	}

	public string SubscriptionExpiredDate {
		get {
			// Returns the text "empty" when no expiry date has been stored, not an empty string.
			string subscriptionExpiredDateStr = PlayerPrefs.GetString ("SUBSCRIPTIONEXPIREDDATE", "empty");

			subscriptionExpiredDate = subscriptionExpiredDateStr;
			return subscriptionExpiredDate;
		}
		set {
			PlayerPrefs.SetString ("SUBSCRIPTIONEXPIREDDATE", value);
			PlayerPrefs.Save ();

			subscriptionExpiredDate = value;
		}
	}

	public string SubscriptionLocalExpiredDate {
		get {
			string subscriptionLocalExpiredDateStr = PlayerPrefs.GetString ("SUBSCRIPTIONLOCALEXPIREDDATE", "empty");

			subscriptionLocalExpiredDate = subscriptionLocalExpiredDateStr;
			return subscriptionLocalExpiredDate;
		}
		set {
			PlayerPrefs.SetString ("SUBSCRIPTIONLOCALEXPIREDDATE", value);
			PlayerPrefs.Save ();

			subscriptionLocalExpiredDate = value;
		}
	}

	public int GiveSubscriptionItemCount {
		get {
			// Returns -1 when never stored; InitSubscriptionItem writes 0.
			int itemCount = PlayerPrefs.GetInt ("GIVESUBSCRIPTIONITEMCOUNT", -1);

			giveSubscriptionItemCount = itemCount;
			return giveSubscriptionItemCount;
		}
		set {
			PlayerPrefs.SetInt ("GIVESUBSCRIPTIONITEMCOUNT", value);
			PlayerPrefs.Save ();

			giveSubscriptionItemCount = value;
		}
	}

	public int TotalUseMoveItemCount {
		get {
			int itemCount = PlayerPrefs.GetInt ("TOTALUSEMOVEITEMCOUNT", -1);

			totalUseMoveItemCount = itemCount;
			return totalUseMoveItemCount;
		}
		set {
			PlayerPrefs.SetInt ("TOTALUSEMOVEITEMCOUNT", value);
			PlayerPrefs.Save ();

			totalUseMoveItemCount = value;
		}
	}

	public int SelectInitialImageNum {
		get {
			int selectInitialImageNo = PlayerPrefs.GetInt ("SELECTINITIALIMAGENUM", -1);

			// A missing key is written back as 0. After the first read the key exists, so later
			// reads skip this branch.
			if (selectInitialImageNo == -1) {
				PlayerPrefs.SetInt ("SELECTINITIALIMAGENUM", 0);
				PlayerPrefs.Save ();

				selectInitialImageNo = 0;
			}

			selectInitialImageNum = selectInitialImageNo;
			return selectInitialImageNum;
		}
		set {
			PlayerPrefs.SetInt ("SELECTINITIALIMAGENUM", value);
			PlayerPrefs.Save ();

			selectInitialImageNum = value;
		}
	}

	public bool OKInitialImageCheck {
		get {
			int intOKInitialImageCheck = PlayerPrefs.GetInt ("OKINITIALIMAGECHECK", -1);

			// A missing key is stored as 0, so the flag reads false and the key exists from then
			// on.
			if (intOKInitialImageCheck == -1) {
				PlayerPrefs.SetInt ("OKINITIALIMAGECHECK", 0);
				PlayerPrefs.Save ();

				intOKInitialImageCheck = 0;
			}

			if (intOKInitialImageCheck == 0) {
				oKInitialImageCheck = false;
			} else {
				oKInitialImageCheck = true;
			}

			return oKInitialImageCheck;
		}
		set {
			if (value == true) {
				PlayerPrefs.SetInt ("OKINITIALIMAGECHECK", 1);
				PlayerPrefs.Save ();
			} else {
				PlayerPrefs.SetInt ("OKINITIALIMAGECHECK", 0);
				PlayerPrefs.Save ();
			}

			oKInitialImageCheck = value;
		}
	}

	public bool OKOpenChrismasEventImage {
		get {
			int intOKOpenChrismasEventImageCheck = PlayerPrefs.GetInt ("OKOPENCHRISMASEVENTIMAGE", -1);

			// Same first-read rule as OKInitialImageCheck: a missing key is saved as 0 and reads
			// false.
			if (intOKOpenChrismasEventImageCheck == -1) {
				PlayerPrefs.SetInt ("OKOPENCHRISMASEVENTIMAGE", 0);
				PlayerPrefs.Save ();

				intOKOpenChrismasEventImageCheck = 0;
			}

			if (intOKOpenChrismasEventImageCheck == 0) {
				oKOpenChrismasEventImage = false;
			} else {
				oKOpenChrismasEventImage = true;
			}

			return oKOpenChrismasEventImage;
		}
		set {
			if (value == true) {
				PlayerPrefs.SetInt ("OKOPENCHRISMASEVENTIMAGE", 1);
				PlayerPrefs.Save ();
			} else {
				PlayerPrefs.SetInt ("OKOPENCHRISMASEVENTIMAGE", 0);
				PlayerPrefs.Save ();
			}

			oKOpenChrismasEventImage = value;
		}
	}

	public int CurrentPlayLevel {
		get {
			currentPlayLevel = PlayerPrefs.GetInt ("CURRENTPLAYLEVEL", -1);

			// A missing key maps to level 0 but, unlike SelectInitialImageNum, is not written
			// back.
			if (currentPlayLevel == -1) {
				currentPlayLevel = 0;
			}

			return currentPlayLevel;
		}
		set {
			PlayerPrefs.SetInt ("CURRENTPLAYLEVEL", value);
			PlayerPrefs.Save ();
			currentPlayLevel = value;
		}
	}

	/// <summary>
	/// Stores a per-level value under COMPLETESTAGE plus the level number; for example, level 3
	/// uses key COMPLETESTAGE3. Callers decide what the value means. This class itself writes -1
	/// for level 0 on the first launch and -2 through UnLockLevel.
	/// </summary>
	public void SetCompleteStage(int level, int value) {
		string completeStageStr = "COMPLETESTAGE" + level;
		PlayerPrefs.SetInt (completeStageStr, value);
		PlayerPrefs.Save ();
		Debug.Log (string.Format ("completeStageStr={0}, value = {1}", completeStageStr, value));
	}

	public void UnLockLevel(int level) {
		SetCompleteStage (level, -2);
	}

	public int GetCompleteStage(int level ) {
		string completeStageStr = "COMPLETESTAGE" + level;
		// Returns -3 for a level that has never been written, which keeps it distinct from the -1
		// and -2 this class writes.
		int stage = PlayerPrefs.GetInt (completeStageStr, -3);
		PlayerPrefs.Save ();
		return stage;
	}

	/// <summary>
	/// Resets subscription state to an inactive baseline. Purchase and give dates are set to
	/// yesterday and both expiry dates to the day before, so each expiry falls before its purchase
	/// date. ToShortDateString follows the current culture, so code that parses these strings must
	/// use the same culture.
	/// </summary>
	public void InitSubscriptionItem() {
		SubscriptionItemOk = false;
		BuySubscriptionDate = DateTime.Today.AddDays (-1).ToShortDateString ();	
		SubscriptionExpiredDate = DateTime.Today.AddDays (-2).ToShortDateString ();		
		BuySubscriptionLocalDate = DateTime.Today.AddDays (-1).ToShortDateString ();	
		SubscriptionLocalExpiredDate = DateTime.Today.AddDays (-2).ToShortDateString ();	
		BuySubscriptionValue = 0;
		GiveSubscriptionDate = DateTime.Today.AddDays (-1).ToShortDateString ();	
		GiveSubscriptionItemCount = 0;
		IsExpired = false;
	}

	/// <summary>
	/// Moves only the give date back to yesterday and leaves every other subscription key
	/// unchanged.
	/// </summary>
	public void TestSubScriptionItem() {
		GiveSubscriptionDate = DateTime.Today.AddDays (-1).ToShortDateString ();	
	}

	// Use this for initialization
	void Awake () {
		// BuyList starts empty. The first-play branch adds to it, and the later-launch branch
		// needs a ready object for FromJsonOverwrite to fill.
		vItemList = new BuyItemList ();
		vItemList.BuyList = new List<ShopBlockItem> ();

		// ISPLAYING is written before any defaults, so this seeding runs only on a launch where
		// the key is absent: the first one, or the first after DeleteAll.
		if (IsFirstPlay ()) {
			PlayerPrefs.SetInt ("ISPLAYING", 1);
			PlayerPrefs.Save ();

			// Level 0 gets -1, which sets it apart from levels never written (-3) and levels
			// passed to UnLockLevel (-2).
			SetCompleteStage (0, -1);

			EarnStar = sEarnStar;
			CurrentBlockType = sCurrentBlockType;

			// The list starts with ShopBlock0 owned, alongside block type 0 set just above.
			vItemList.BuyList.Add(CreateItemObject ("ShopBlock0", true));
			// BuyBlockCount is set equal to the list count each time the list is saved.
			vItemList.BuyBlockCount = vItemList.BuyList.Count;
			PlayerPrefs.SetString("BUYITEMLIST", JsonUtility.ToJson(vItemList));
			PlayerPrefs.Save ();

			// Reward date and count are written straight to PlayerPrefs rather than through
			// RewardDate and RewardCount, so their backing fields stay unset until first read.
			string date = "3/6/2018";
			PlayerPrefs.SetString("REWARDDATE", date);
			PlayerPrefs.Save();

			int reward = 0;
			PlayerPrefs.SetInt ("REWARDCOUNT", reward);
			PlayerPrefs.Save ();


			SoundOnOff = true;
			MusicOnOff = true;
			TurnCount = 100;
			TestMode = false;

			// Not persisted, so the value 1 lasts only for this session.
			TutorialViewCheck = 1;
			GameFingerAnimation1Ok = true;
			GameFingerAnimation2Ok = true;
			GameFingerAnimation3Ok = true;
			LevelFingerAnimationOk = true;

			ClearStageCount = 0;
			AllClearLevel = false;
			this.StageTutorialView = 1;

			OpenReview = 1;
			OpenViral = 1;
			TotalStarScoreCount = 0;
			SwapBlockItemCount = 8;

			OpenintroViewOk = true;

			OpenSwapInfoPopUpOpenCount = 8;

			// Seeds the subscription keys as inactive, then sets the popup date to yesterday as
			// well.
			InitSubscriptionItem ();
			SubscriptionPopUpOpenDate = DateTime.Today.AddDays (-1).ToShortDateString ();

			TotalUseMoveItemCount = 0;

			SelectInitialImageNum = 0;

			OKOpenChrismasEventImage = true;

			CurrentPlayLevel = 0;

		} else {
			#region buylist loading
			// Reloads owned blocks from the JSON saved on the first launch or by AddBuyItem.
			JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString ("BUYITEMLIST"), vItemList);
			// Going through the setter writes the same value back and caches it in rewardDate.
			RewardDate = PlayerPrefs.GetString ("REWARDDATE");
			#endregion

			// Only this later-launch branch passes the stored sound setting to SoundManager.
			SoundManager.Instance.SoundOnOff = SoundOnOff;
		}
	}
	
	void Start () {
		
	}

    /// <summary>
    /// Checks only whether the ISPLAYING key exists, not what it holds.
    /// </summary>
    public bool IsFirstPlay() {
        if (PlayerPrefs.HasKey("ISPLAYING"))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Names are not checked for duplicates, so the same name can be added twice. The whole list is
    /// reserialized and saved on every call.
    /// </summary>
    public void AddBuyItem(string name)
    {
        vItemList.BuyList.Add(CreateItemObject(name,true));
		vItemList.BuyBlockCount = vItemList.BuyList.Count;
        PlayerPrefs.SetString("BUYITEMLIST", JsonUtility.ToJson(vItemList));
        PlayerPrefs.Save();

        Debug.Log("SaveBuyItem (BUYITEMLIST)= " + PlayerPrefs.GetString("BUYITEMLIST"));
    }

    public ShopBlockItem CreateItemObject(string name,bool isOwn)
    {
        return new ShopBlockItem { name = name, IsOwn = isOwn };
    }
    
    /// <summary>
    /// Scans the list by name; IsOwn is not consulted, so any listed item counts as bought.
    /// </summary>
    public bool CheckBuyItem(string name)
    {
        foreach (ShopBlockItem item in vItemList.BuyList)
        {
            if (item.name == name)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Replaces the in-memory list with the stored JSON and logs each item name.
    /// </summary>
    public void LoadBuyItem()
    {
        JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString("BUYITEMLIST"), vItemList);

        foreach (ShopBlockItem item in vItemList.BuyList)
        {
            Debug.Log(item.name);
        }
    }

    /// <summary>
    /// Erases every PlayerPrefs key, including ISPLAYING, so the next Awake treats the device as a
    /// first launch. vItemList keeps its items in memory until then.
    /// </summary>
    public void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
}
