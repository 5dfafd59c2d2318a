/*
 * Locks reward objects behind rewarded video ads. Unlocks are kept in PlayerPrefs under rewardName
 * as a string of '0' and '1' characters, one per button. Start names and places the buttons and
 * stores an all-'0' string when none exists. checkReward then shows the button and blocks dragging
 * for each locked object. A click opens adPop1 once an ad has loaded, and otherwise adPop2.
 * Closing adPop1 shows the ad through CG_MediationHandler. Its rewarded event unlocks curRewardId,
 * saves the string and subscribes to the ad events again.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class RewardManager : MonoBehaviour {
	public GameObject[] rewardBtns;
	public GameObject[] rewardObjs;
	public GameObject curRewardBtn;
	public GameObject adPop1;
	public GameObject adPop2;
	public ParticleSystem rewardPart;

	public string rewardName;
	public string rewardDefault;

	private int rewardLength;

	private int curRewardId;
	private int sInd;

	private bool isAvailable;

	private string[] levelsComplete;

	public bool isTesting;
	public bool resetAll;
	public bool rewardOnStart;
	public bool alignWithObj;

	public Rect BtnOffset;

	void Start () {
		rewardLength = rewardBtns.Length;
		// The Inspector value is replaced by one '0' per button, so three buttons give "000".
		rewardDefault = string.Empty;
		for(int i = 0; i < rewardLength; i++){
			rewardDefault += "0";
			// rewardAdClick reads the index back from this "-i" suffix.
			rewardBtns[i].name = "RewardBtn-" + i;
			if(alignWithObj){
				rewardBtns[i].SetPosition(rewardObjs[i]);
				Vector3 btnPos = rewardBtns[i].GetPosition();
				// Only BtnOffset's x and y are used, added to the reward object's position.
				rewardBtns[i].SetPosition(btnPos.x + BtnOffset.x, btnPos.y + BtnOffset.y, btnPos.z);
			}
		}
		// checkReward reads one character per slot, so the stored string must be at least
		// rewardLength long.
		levelsComplete = new string[rewardLength];

		if(resetAll){
			// DeleteAll clears every PlayerPrefs key, including PurchaseManager's stored prices.
			PlayerPrefs.DeleteAll();
		}
		if(isTesting){
			isAvailable = true;
		}
		// GetString returns an empty string for a missing key, so the all-'0' default is written
		// only on first run.
		if(PlayerPrefs.GetString(rewardName) == string.Empty){
			PlayerPrefs.SetString(rewardName, rewardDefault);
		}
		if(rewardOnStart){
			checkReward();
		}
	}

	void checkReward(){
		string fullStr = PlayerPrefs.GetString(rewardName);
		if(isTesting){
			print ("Start Check: " + fullStr);
		}
		for(int i = 0; i < levelsComplete.Length; i++){
			// A stored "010" gives {"0","1","0"}, so only object 1 is unlocked.
			levelsComplete[i] = fullStr[i].ToString();
		}

		for(int i = 0; i < levelsComplete.Length; i++){
			if(levelsComplete[i] == "1"){
				rewardBtns[i].SetActive(false);
				rewardObjs[i].EnableDrag(true);
			} else {
				rewardBtns[i].SetActive(true);
				rewardObjs[i].EnableDrag(false);
			}
		}
	}

	public void rewardAdClick(GameObject rew){
		if(isAvailable){
			adPop1.SetActive(true);
			string[] splitStr = rew.name.Split('-');

			curRewardId = int.Parse(splitStr[1]);
			curRewardBtn = rew;
		} else {
			adPop2.SetActive(true);
		}
	}

	public void closeAndPlayAd(){
		adPop1.SetActive(false);
        if (isTesting)
        {
            // Testing Mode
        }
        else
        {
			ShowRewardedAd();
        }
	}

	public void videoAvailable(object sender, EventArgs adTag){
		isAvailable = true;
	}

	public void onVideoComplete(object sender, EventArgs adTag){
		curRewardBtn.VisibleObj(false);
		rewardPart.gameObject.SetPosition(curRewardBtn);
		rewardPart.Play();

		rewardObjs[curRewardId].EnableDrag(true);

		levelsComplete[curRewardId] = "1";

		string fullStr = string.Empty;

		for(int i = 0; i < levelsComplete.Length; i++){
			// Slots left null, because checkReward has not run, take the stored character, so only
			// curRewardId changes in the saved string.
			fullStr += levelsComplete[i] ?? PlayerPrefs.GetString(rewardName)[i].ToString();
		}

		PlayerPrefs.SetString(rewardName, fullStr);

		if(isTesting){
			print ("End Check: " + fullStr);
		}

		// Removing and re-adding the handlers also requests a fresh video through OnEnable.
		OnDisable();
		OnEnable();
	}

    void OnEnable()
    {
		// Without a handler instance no ad events arrive, so isAvailable stays false unless
		// isTesting is set.
		if(CG_MediationHandler.Instance != null)
		{
			CG_MediationHandler.Instance.RequestRewardBasedVideo ();
			CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += RewardedVideoAdResultComplete;
			CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed += RewardedVideoAdResultIncomplete;
			CG_MediationHandler.Instance.rewardBasedVideo.OnAdLoaded += RewardedVideoAdAvailable;
			CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad += RewardedVideoAdFetchFailed;
			CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad += RewardedVideoAdShowFailed;
		}
    }

	void OnDisable()
	{
		if(CG_MediationHandler.Instance != null)
		{
			CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= RewardedVideoAdResultComplete;
			CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed -= RewardedVideoAdResultIncomplete;
			CG_MediationHandler.Instance.rewardBasedVideo.OnAdLoaded -= RewardedVideoAdAvailable;
			CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad -= RewardedVideoAdFetchFailed;
			CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad -= RewardedVideoAdShowFailed;
		}
	}

    public void ShowRewardedAd()
    {
		Debug.Log ("RewardAd - ShowRewardedAd - Begin");
		if(CG_MediationHandler.Instance == null)
		{
			Debug.Log ("RewardAd - ShowRewardedAd - CG_MediationHandler Instance = null");
			return;
		}
		Debug.Log ("RewardAd - ShowRewardedAd - End");
		CG_MediationHandler.Instance.ShowRewardBasedVideo ();
    }

	void RewardedVideoAdResultComplete (object sender, EventArgs adTag)
	{
		Debug.Log ("RewardAd - RewardedVideoAdResultComplete - adTag " + adTag);
		onVideoComplete (sender, adTag);
	}

	void RewardedVideoAdResultIncomplete (object sender, EventArgs adTag)
	{
		// Closing the ad only logs, and no reward is given from this path.
		Debug.Log ("RewardAd - RewardedVideoAdResultIncomplete - adTag " + adTag);
	}

	void RewardedVideoAdAvailable (object sender, EventArgs adTag)
	{
		Debug.Log ("RewardAd - RewardedVideoAdAvailable - adTag " + adTag);
		// A loaded ad sets isAvailable, and nothing in this class sets it back to false.
		videoAvailable(sender, adTag);
	}

	void RewardedVideoAdFetchFailed (object sender, EventArgs adTag)
	{
		Debug.Log ("RewardAd - RewardedVideoAdFetchFailed - adTag " + adTag);
	}

	void RewardedVideoAdShowFailed (object sender, EventArgs adTag)
	{
		Debug.Log ("RewardAd - RewardedVideoAdShowFailed - adTag " + adTag);
	}
}
