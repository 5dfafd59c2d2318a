/*
 * Covers locked item buttons with reward overlays and unlocks them after a rewarded video.
 * RewardSetup reads one PlayerPrefs flag for each rewardIds entry, stored under rewardName plus
 * the index, and collects the overlays from rewardBtnsParent's children. RewardCheck then pools
 * every overlay and places one on each item in RewardObjBtns whose id is still locked.
 * UnlockReward remembers the pressed overlay and opens a popup, and PlayVideoAds shows the video.
 * The OnAdRewarded event from CG_MediationHandler leads to RewardUnlock, which saves the flag and
 * frees the item. Ad events are subscribed in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System;
using LFBWrappers;

public class RewardDressup : MonoBehaviour
{
    private SettingsManager settingsMngr;
    private int rewardBtnCount;
    public int[] rewardIds, rewardChecks;
    public string rewardName;
    public GameObject[] rewardBtns, adPopups, RewardObjBtns;
    public GameObject curRewardBtn, rewardBtnsParent;
    bool isVideoAdAvailable;
    public ParticleSystem[] particles;
    public bool isTesting;
    public bool resetAll;
    public bool rewardOnStart = true;
    // Start is called before the first frame update
    void Start()
    {
        // The SettingPanel object must exist when Start runs; settingsMngr supplies the reveal
        // sound in RewardUnlock.
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();

        // Deleting the keys before RewardSetup runs makes every flag read back as the default 0,
        // so all rewards are locked again.
        if (resetAll == true)
            for (int i = 0; i < rewardIds.Length; i++)
                PlayerPrefs.DeleteKey(rewardName + i);

       if(rewardOnStart==true)
            RewardSetup();
    }

    public void RewardCheck()
    {
        // The first pass hides every overlay, returns it to rewardBtnsParent, clears its link to
        // an item, and makes every item draggable again. The j bound allows there to be fewer
        // overlays than items.
        for (int j = 0; j < RewardObjBtns.Length; j++)
        {
           ObjManager objMngrInner = RewardObjBtns[j].gameObject.GetComponent<ObjManager>();
            if (j < rewardBtns.Length)
            {
                rewardBtns[j].SetActive(false);
                rewardBtns[j].transform.SetParent(rewardBtnsParent.transform);
                rewardBtns[j].GetComponent<ObjManager>().myParts[0] = null;
            }
            objMngrInner.isDragable = true;
            objMngrInner.btn.EnableDrag(true);
        }

        // The second pass hands out overlays in order. Example: an item named "12" with rewardIds
        // {5, 12} and rewardChecks {1, 0} matches at k = 1, is still locked, and takes
        // rewardBtns[0], which is renamed "Reward12" with myID 12. Locked items must not outnumber
        // rewardBtns.
        rewardBtnCount = 0;
        for (int j = 0; j < RewardObjBtns.Length; j++)
        {
            ObjManager objMngrInner = RewardObjBtns[j].gameObject.GetComponent<ObjManager>();

            for (int k = 0; k < rewardIds.Length; k++)
            {
                // Every item object's name must parse as an integer, or int.Parse throws a
                // FormatException.
                if (int.Parse(RewardObjBtns[j].name) == rewardIds[k])
                {
                    if (rewardChecks[k] == 0)
                    {
                        GameObject rewBtn = rewardBtns[rewardBtnCount];
                        rewBtn.transform.SetParent(RewardObjBtns[j].transform.parent.transform);
                        rewBtn.name = "Reward" + RewardObjBtns[j].name;
                        rewBtn.GetComponent<ObjManager>().myID = int.Parse(RewardObjBtns[j].name);
                        // The overlay and the item button point at each other through myParts[0];
                        // RewardUnlock follows these links and clears both.
                        rewBtn.GetComponent<ObjManager>().myParts[0] = objMngrInner.btn;
                        rewBtn.SetActive(true);
                        // Making the overlay the last sibling and moving it to the button's
                        // position draws it over the button, whose own drag stays off until
                        // unlock.
                        rewBtn.transform.SetAsLastSibling();
                        rewBtn.transform.position = objMngrInner.btn.transform.position;
                        objMngrInner.btn.EnableDrag(false);
                        objMngrInner.myParts[0] = rewardBtns[rewardBtnCount];
                        rewardBtnCount++;
                    }
                    break;
                }
            }
        }
    }

    public void VideoAdAvailable(object sender, EventArgs adTag)
    {
        isVideoAdAvailable = true;
        print("Video Available");
    }
    public void RewardSetup()
    {
        // The array is rebuilt on each call so its indexes line up with rewardIds; a stored 1
        // means unlocked.
        rewardChecks = new int[rewardIds.Length];
        for (int i = 0; i < rewardChecks.Length; i++)
        {     
            rewardChecks[i] = PlayerPrefs.GetInt(rewardName + i, 0);
        }
        rewardBtns = new GameObject[rewardBtnsParent.transform.childCount];
        for (int i = 0; i < rewardBtns.Length; i++)
        {
            rewardBtns[i] = rewardBtnsParent.transform.GetChild(i).gameObject;
        }
    }
    /// <summary>
    /// curRewardBtn is the overlay that VideoAdComplete later unlocks. adPopups[0] opens when a
    /// video has loaded and adPopups[1] otherwise; with isTesting set, nothing opens.
    /// </summary>
    public void UnlockReward(GameObject obj)
    {
        curRewardBtn = obj;
        if (isTesting == false)
        {
            if (isVideoAdAvailable == true)
                adPopups[0].SetActive(true);
            else
                adPopups[1].SetActive(true);
        }
         else
        {
            
        }
    }

    public void PlayVideoAds()

    {

        adPopups[0].SetActive(false);

        if (isTesting == false)
            ShowRewardedAd();

        else
        {

        }
    }
    public void VideoAdComplete(object sender, EventArgs adTag)
    {
        RewardUnlock(curRewardBtn);
    }
    /// <summary>
    /// rewdBtn is an overlay, and its myID is the item's id. That id finds the index whose flag is
    /// saved, so the next RewardSetup keeps the item unlocked.
    /// </summary>
    void RewardUnlock(GameObject rewdBtn)
    {
        ObjManager objMngrInner = rewdBtn.GetComponent<ObjManager>();
        for (int i = 0; i < rewardIds.Length; i++)
        {
            if (objMngrInner.myID == rewardIds[i])
            {
                rewardChecks[i] = 1;
                PlayerPrefs.SetInt(rewardName + i, 1);
                print(PlayerPrefs.GetInt(rewardName + i));
                break;
            }
        }

        particles[1].transform.position = objMngrInner.myParts[0].transform.position;
        // Deactivating and then reactivating the particle object restarts it at the item's
        // position before Play.
        particles[1].gameObject.SetActive(false);
        particles[1].gameObject.SetActive(true);
        particles[1].Play();

        // Resetting the name, the parent and myID to -1 returns the overlay to the pool in the
        // state RewardCheck expects.
        objMngrInner.btn.name = "Reward-1";
        objMngrInner.btn.SetActive(false);
        objMngrInner.btn.transform.SetParent(rewardBtnsParent.transform);
        objMngrInner.myParts[0].EnableDrag(true);
        objMngrInner.myParts[0].GetComponent<ObjManager>().myParts[0] = null;
        objMngrInner.myParts[0] = null;
        objMngrInner.myID = -1;
        settingsMngr.RevealSnd();
    }
    private void OnEnable()
    {
        // A video is requested each time the component is enabled, and OnAdLoaded then sets
        // isVideoAdAvailable. Both failure handlers listen on OnAdFailedToLoad and only log.
        if (CG_MediationHandler.Instance != null)
        {
            #region Admob
            CG_MediationHandler.Instance.RequestRewardBasedVideo();

            CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += RewardedVideoAdResultComplete;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed += RewardedVideoAdResultIncomplete;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdLoaded += RewardedVideoAdAvailable;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad += RewardedVideoAdFetchFailed;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad += RewardedVideoAdShowFailed;
            #endregion
        }
    }
    private void OnDisable()
    {
        if (CG_MediationHandler.Instance != null)
        {
            #region Admob
            // Removes the same handlers that OnEnable added, so ad events stop reaching this
            // component while it is disabled.
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= RewardedVideoAdResultComplete;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed -= RewardedVideoAdResultIncomplete;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdLoaded -= RewardedVideoAdAvailable;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad -= RewardedVideoAdFetchFailed;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad -= RewardedVideoAdShowFailed;
            #endregion
        }
    }
    //Reward Admob
    #region Reward
    //Reward
    public void ShowRewardedAd()
    {
        Debug.Log("RewardAd - ShowRewardedAd - Begin");
        // Without a mediation instance the method returns early, and isVideoAdAvailable keeps its
        // value.
        if (CG_MediationHandler.Instance == null)
        {
            Debug.Log("RewardAd - ShowRewardedAd - CG_MediationHandler Instance = null");
            return;
        }
        Debug.Log("RewardAd - ShowRewardedAd - End");
        // The video is used up; the next OnAdLoaded makes one available again.
        isVideoAdAvailable = false;
        CG_MediationHandler.Instance.ShowRewardBasedVideo();
    }
    void RewardedVideoAdResultComplete(object sender, EventArgs adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdResultComplete - adTag " + adTag);

        VideoAdComplete(sender, adTag);
    }
    /// <summary>
    /// OnAdClosed only logs, so closing the ad without an OnAdRewarded event leaves the item
    /// locked.
    /// </summary>
    void RewardedVideoAdResultIncomplete(object sender, EventArgs adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdResultIncomplete - adTag " + adTag);
    }
    void RewardedVideoAdAvailable(object sender, EventArgs adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdAvailable - adTag " + adTag);

        VideoAdAvailable(sender, adTag);
    }
    void RewardedVideoAdFetchFailed(object sender, EventArgs adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdFetchFailed - adTag " + adTag);
    }

    void RewardedVideoAdShowFailed(object sender, EventArgs adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdShowFailed - adTag " + adTag);
    }
    #endregion

}
