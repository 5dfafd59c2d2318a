/*
 * Runs a dress-up level: the player picks a model part, a props panel then shows that part's prop
 * sprites in a set of slots, and dropping a prop near the model part puts its sprite on the model.
 * isScrollAvailable picks one of two layouts for the whole level, either the scrolling panels
 * (panel2S, panel3S, panel3Content) or the paged ones (panel2, panel3, Panel3PropsParent).
 * StartDressup must run before any panel is shown, because LevelInitiate builds the slot and
 * reward-button arrays that the other methods index. ShowPanel3Props clears the slots, then fills
 * them, then covers locked rewards with pooled reward buttons, then marks non-draggable props, in
 * that order. Locked rewards open through a popup and a rewarded video, and their unlocked state
 * is kept in PlayerPrefs; once every model part has been dressed, the done button appears.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DressupManagerQuatedex : MonoBehaviour 
{
    public GameObject model, panel2, panel2S, panel3, panel3S;
    public GameObject p2BtnUp, p2BtnDown, p3BtnUp, p3BtnUpS, p3BtnDown, p3BtnDownS;
    public GameObject panel2G1, panel2G2, Panel3PropsParent, doneBtn, nextBtn, rewardBtnsParent, videoAdObj, hAd, moreBtn;
    public RectTransform panel2Content, panel3Content;
    /// <summary>
    /// tempIndx is an offset added to the slot index when sprites are filled and rewards are
    /// checked, but not when slots are cleared, laid out or drag-checked.
    /// </summary>
    public int panel3PropsCount, tempIndx;
    public float propsGap, hitValue;
    public string levelMode;
    /// <summary>
    /// isSpriteSetMode stores each dressed sprite in CommonManager.dress, and isSpriteGetMode
    /// copies any stored sprites onto modelPartImgs during LevelInitiate.
    /// </summary>
    public bool isRewardAvailable, isScrollAvailable, defaultStart, isSpriteSetMode, isSpriteGetMode, isPartsHideMode;
    public GameObject[] modelParts, popups;
    public Image[] modelPartImgs;
    /// <summary>
    /// One string per model part, used in paged mode: each character is a digit giving how many
    /// props one page shows, so the string length is the page count.
    /// </summary>
    public string[] p3Groups;
    public ParticleSystem[] particles;
    public float[] propsGaps;
    /// <summary>
    /// rewardChecks lines up with rewardIds: 0 means that reward prop is still locked and 1 means
    /// it has been unlocked.
    /// </summary>
    public int[] rewardIds, rewardChecks, nonDragableIds, IndividualPropSize, dressPartIds;
    public Sprite[] modelPropsSpr, panel3PropsSpr;
    public UnityEvent OnComplete;
    /// <summary>
    /// curPartID is the model part being dressed and curP3GID is the current page within that
    /// part's p3Groups string.
    /// </summary>
    int noOfPartCompleted, P3PropsCount, p3ContentPropsCount, curP3GID, curPartID, curItemCount, rewardBtnCount;
    Vector3 startPos;
    bool isVideoAdAvailable, scrollable;
    public bool AutoButtonPosition = true;
    GameObject curObj, curRewardBtn;
    public GameObject[] rewardBtns;
    bool[] isPartsCompleted;
    Image[] panel3PropsImg;
    VideoAdsManager videoAdsMngr;
    ObjManager objMngr, curObjMngr;
    SettingsManager settingsMngr;

    void Start()
    {
        // The ad object is looked up by name, hidden at start and shown again by LevelFinished1.
        hAd = GameObject.Find("housead300x250");
        if (hAd != null)
        {
            ExtensionMethods.HAdHideAndSetDefaultPos(hAd);
        }
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        // One flag per model part, all false at the start, and set by LevelDoneCheck when a part
        // is dressed.
        isPartsCompleted = new bool[modelParts.Length];
        P3PropsCount = Panel3PropsParent.transform.childCount;
        p3ContentPropsCount = panel3Content.transform.childCount;
        panel2.SetActive(false);
        panel2S.SetActive(false);
        panel3.SetActive(false);
        panel3S.SetActive(false);
        // Without defaultStart, StartDressup must be called from outside before any panel is used.
        if (defaultStart)
        {
            StartDressup();
        }
        if (!AutoButtonPosition)
        {
            // When slots are laid out by hand rather than by CommonManager, the paged props parent
            // starts at its local origin.
            Panel3PropsParent.SetLocalPosition(0, 0, 0);
        }
    }
    public void StartDressup()
    {
        LevelInitiate();
        if (isRewardAvailable)
        {
            // Video ads and reward states are only set up when rewards are on, so UnlockReward and
            // RewardCheck rely on this having run.
            InitiateVideoAds();
            RewardSetup();
        }
    }
    public void InitiateVideoAds()
    {
        if (videoAdObj != null)
        {
            videoAdsMngr = videoAdObj.GetComponent<VideoAdsManager>();
            videoAdObj.SetActive(false);
            // Deactivating and then activating the object makes Unity run its OnDisable and
            // OnEnable again, even if it was already active.
            videoAdObj.SetActive(true);
        }
    }
    public void VideoAdAvailable()
    {
        isVideoAdAvailable = true;
        print("Video Available");
    }
    void RewardSetup()
    {
        if (isRewardAvailable)
        {
            rewardChecks = new int[rewardIds.Length];
            for (int i = 0; i < rewardChecks.Length; i++)
            {
                // Each reward's state is read with the key levelMode followed by its index in
                // rewardIds, and it defaults to 0, which means locked.
                rewardChecks[i] = PlayerPrefs.GetInt(levelMode + i, 0);
            }
        }
    }
    public void UnlockReward(GameObject obj)
    {
        curRewardBtn = obj;
        // popups[0] offers the video; popups[1] is shown when no video has been reported through
        // VideoAdAvailable.
        if (isVideoAdAvailable)
        {
            popups[0].SetActive(true);
        }
        else
        {
            popups[1].SetActive(true);

        }

    }

    public void PlayVideoAds()
    {
        popups[0].SetActive(false);
        if (videoAdsMngr != null)
        {
            videoAdsMngr.ShowRewardedAd();
        }
        else {
            // With no ad manager found, the reward is unlocked straight away, as if the video had
            // finished.
            VideoAdComplete();
        }

    }
    
    public void VideoAdComplete()
    {
        RewardUnlock(curRewardBtn);
    }

    void RewardUnlock(GameObject rewdBtn)
    {
        // The reward button's ObjManager holds the reward prop's id in myID, and its myParts[0]
        // points to the prop button it covers, as set in RewardCheck.
        objMngr = rewdBtn.GetComponent<ObjManager>();
        for (int i = 0; i < rewardIds.Length; i++)
        {
            if (objMngr.myID == rewardIds[i])
            {
                rewardChecks[i] = 1;
                // The unlock is saved under the same key RewardSetup reads, so it is kept for
                // later sessions.
                PlayerPrefs.SetInt(levelMode + i, 1);
                break;
            }
        }
        // The reveal particles play on the uncovered prop.
        particles[1].transform.position = objMngr.myParts[0].transform.position;
        particles[1].gameObject.SetActive(false);
        particles[1].gameObject.SetActive(true);
        particles[1].Play();
        objMngr.btn.name = "Reward-1";
        objMngr.btn.SetActive(false);
        // The reward button goes back into the hidden pool under rewardBtnsParent, and the name
        // "Reward-1" matches its cleared id of -1.
        objMngr.btn.transform.SetParent(rewardBtnsParent.transform);
        // Frees the prop for dragging, then clears both sides of the link between the prop and the
        // reward button.
        objMngr.myParts[0].EnableDrag(true);
        objMngr.myParts[0].GetComponent<ObjManager>().myParts[0] = null;
        objMngr.myParts[0] = null;
        objMngr.myID = -1;
        
        settingsMngr.RevealSnd();
    }


    //Show Props in Panel3
    //i>=0 top groups or more btn, i==-1 next btn , i==-2 previous button
    public void ShowPanel3Props(int partID)
    {
        // A part id starts that part on page 0; -1 and -2 only move the page and keep curPartID,
        // so they are only meaningful after a part has been chosen.
        if (partID>=0)
        {
            curP3GID = 0;
            curPartID = partID;
        }
        else if (partID == -1) {
            curP3GID++;
        }
        else if (partID == -2)
        {
            curP3GID--;
        }
        // Every slot is reset first (hidden, draggable, no id) and every pooled reward button goes
        // back to the pool, so nothing from the previous part or page is left over.
        for (int i = 0; i < panel3PropsImg.Length; i++)
        {
            objMngr = panel3PropsImg[i].gameObject.GetComponent<ObjManager>();
            if (i < rewardBtns.Length)
            {
                rewardBtns[i].SetActive(false);
                rewardBtns[i].transform.SetParent(rewardBtnsParent.transform);
                rewardBtns[i].GetComponent<ObjManager>().myParts[0] = null;
            }
            objMngr.isDragable = true;
            objMngr.myID = -1;
            objMngr.btn.EnableDrag(true);
            objMngr.btn.SetActive(false);
            
        }
        SetPanel3PropsSprites(partID);
        RewardCheck();
        DragCheck();
        if (isScrollAvailable)
        {
            panel3S.SetActive(true);
            panel3S.GetComponent<Animator>().Play("Pane3Anim");
        }
        else
        {
            // In paged mode the first group shows only the down arrow and the last group only the
            // up arrow; a single group shows neither. The group count is the length of
            // p3Groups[curPartID].
            if (curP3GID == 0)
            {
                p3BtnDown.SetActive(p3Groups[curPartID].Length > 1);
                p3BtnUp.SetActive(false);
            }
            else if (curP3GID == p3Groups[curPartID].Length - 1)
            {
                p3BtnDown.SetActive(false);
                p3BtnUp.SetActive(true);
            }
            else
            {
                p3BtnDown.SetActive(true);
                p3BtnUp.SetActive(true);
            }
            panel3.SetActive(true);
            panel3.GetComponent<Animator>().Play("Pane3Anim");
        }
        settingsMngr.BtnClickSnd();
    }
    void SetPanel3PropsSprites(int partID)
    {
        // c is the index of the first sprite in panel3PropsSpr for this part and page.
        int c = 0;
        if (isScrollAvailable)
        {
            curItemCount = panel3PropsImg.Length;
            c = curPartID * p3ContentPropsCount;
        }
        else
        {
            // Example in paged mode: with p3Groups[1] "453", panel3PropsCount 12 and page 2,
            // curItemCount is 3, b is 4 + 5 = 9 and c is 12 + 9 = 21, so slots 0 to 2 show sprites
            // 21 to 23.
            curItemCount = int.Parse(p3Groups[curPartID][curP3GID].ToString());
            int b = 0;
            for (int i = 0; i < curP3GID; i++)
            {
                b += int.Parse(p3Groups[curPartID][i].ToString());
            }
            c = (curPartID * panel3PropsCount) + b;
        }
        GameObject[] allBtns = new GameObject[curItemCount];
        for (int i = 0; i < allBtns.Length; i++)
        {
            allBtns[i] = panel3PropsImg[i].gameObject;
        }
        // Starting from minus one gap and adding each shown prop's height plus a gap gives the sum
        // of the heights plus one gap fewer than the props.
        float totalHeight = -propsGaps[curPartID];
        for (int i = 0; i < curItemCount; i++)
        {
            
            // A slot with no sprite stays hidden, with no myID, and keeps its previous name.
            if (panel3PropsSpr[c + i] != null)
            {
                // The sprite index c + i also becomes the prop's id and its name; EndDrag parses
                // that name back into an index for modelPropsSpr.
                objMngr = panel3PropsImg[tempIndx + i].gameObject.GetComponent<ObjManager>();
                if (AutoButtonPosition)
                {
                    objMngr.btn.SetSpriteG(panel3PropsSpr[c + i], panel3, Panel3PropsParent, allBtns);
                }
                else
                {
                    
                    objMngr.btn.SetSprite(panel3PropsSpr[c + i], IndividualPropSize[curPartID]);
                }
                
                objMngr.myID = c + i;
                objMngr.btn.name = (c + i).ToString();
                RectTransform rt = objMngr.GetComponent<RectTransform>();
                totalHeight += rt.sizeDelta.y + propsGaps[curPartID];
                objMngr.btn.SetActive(true);
            }         
        }
        if (AutoButtonPosition)
        {
            // In auto mode CommonManager does the layout, using the slots, panel and parent stored
            // in LevelInitiate.
            CommonManager.checkHeight();
        }
        else
        {
            if (!isScrollAvailable)
            {
                for (int i = 0; i < curItemCount; i++)
                {
                    RectTransform rt = panel3PropsImg[i].gameObject.GetComponent<RectTransform>();
                    // Manual paged layout stacks the props downward and centres the stack on the
                    // parent: with two props 100 high and a gap of 20, totalHeight is 220, the
                    // first y is (220 - 100) / 2 = 60 and the second is 60 - 100 - 20 = -60.
                    if (i == 0)
                    {
                        rt.anchoredPosition = Vector2.zero;
                        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + (totalHeight - rt.sizeDelta.y) / 2);
                    }
                    else
                    {
                        // Copying the previous slot's position first makes this slot's anchored y
                        // start from the previous slot's y before it is moved down.
                        panel3PropsImg[i].transform.position = panel3PropsImg[i - 1].transform.position;
                        RectTransform prevRt = panel3PropsImg[i - 1].gameObject.GetComponent<RectTransform>();
                        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y - ((rt.sizeDelta.y + prevRt.sizeDelta.y) / 2) - propsGaps[curPartID]);
                    }
                }
            }
        }
        
        
    }
    void RewardCheck()
    {
        if (isRewardAvailable)
        {
            rewardBtnCount = 0;
            for (int i = 0; i < curItemCount; i++)
            {
                // Each shown prop whose id is in rewardIds and is still locked gets the next free
                // reward button from the pool.
                objMngr = panel3PropsImg[tempIndx + i].gameObject.GetComponent<ObjManager>();
                for (int j = 0; j < rewardIds.Length; j++)
                {
                    if (objMngr.myID == rewardIds[j])
                    {
                        if(rewardChecks[j] == 0)
                        {
                            // The pool must hold at least as many buttons as there are locked
                            // rewards on one page.
                            GameObject curReward = rewardBtns[rewardBtnCount];
                            if (isScrollAvailable)
                            {
                                curReward.transform.SetParent(panel3Content.transform);
                            }
                            else
                            {
                                curReward.transform.SetParent(Panel3PropsParent.transform);
                            }
                            curReward.name = "Reward" + objMngr.myID;
                            curReward.GetComponent<ObjManager>().myID = objMngr.myID;
                            curReward.GetComponent<ObjManager>().myParts[0] = objMngr.btn;
                            curReward.SetActive(true);
                            // Putting the reward button last among its siblings draws it over the
                            // prop it covers, at the same position.
                            curReward.transform.SetAsLastSibling();
                            curReward.transform.position = objMngr.btn.transform.position;
                            // The prop cannot be dragged, and it and its reward button point to
                            // each other through myParts[0] until RewardUnlock clears the link.
                            objMngr.btn.EnableDrag(false);
                            objMngr.myParts[0] = rewardBtns[rewardBtnCount];
                            rewardBtnCount++;
                        }
                        
                        break;
                    }
                }

            }
        }
    }
    //to check which are the props to be non-draggable in the current panel3 selected
    void DragCheck()
    {
        // Only the isDragable flag is changed here, which BeginDrag, OnDrag and EndDrag check; the
        // button's own drag stays on.
        for (int i = 0; i < nonDragableIds.Length; i++)
        {
            for (int j = 0; j < curItemCount; j++)
            {
                objMngr = panel3PropsImg[j].gameObject.GetComponent<ObjManager>();
                if (objMngr.myID == nonDragableIds[i])
                {
                    objMngr.isDragable = false;
                    break;
                }
            }
        }
    }
    public void ShowPanel2Group(int n)
    {
        // Values other than 0 and 1 change no group but still play the click sound.
        if(n == 0)
        {
            panel2G1.SetActive(true);
            panel2G2.SetActive(false);
        }
        else if (n == 1)
        {
            panel2G1.SetActive(false);
            panel2G2.SetActive(true);
        }
        settingsMngr.BtnClickSnd();
    }
    public void ShowPanel2Content(int n)
    {
        // Scrolling is ignored for 0.2 seconds so the scrollbar callbacks from this jump do not
        // reset the arrows just set.
        scrollable = false;
        if (n == 0)
        {
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x, 0f);
            p2BtnUp.SetActive(false);
            p2BtnDown.SetActive(true);
        }
        else
        {
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x, 500f);
            p2BtnDown.SetActive(false);
            p2BtnUp.SetActive(true);
        }
        Invoke("EnableScroll", 0.2f);
        settingsMngr.BtnClickSnd();
    }
    void EnableScroll()
    {
        scrollable = true;
    }
    public void ShowPanel3Content(int n)
    {
        scrollable = false;
        if (n == 0)
        {
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 0f);
            p3BtnUpS.SetActive(false);
            p3BtnDownS.SetActive(true);
        }
        else
        {
            // 0 jumps the content back to its top; any other value jumps it to 470 and shows only
            // the up arrow.
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 470f);
            p3BtnDownS.SetActive(false);
            p3BtnUpS.SetActive(true);
        }
        Invoke("EnableScroll", 0.2f);
        settingsMngr.BtnClickSnd();
    }

    public void Scroll2(Scrollbar scrl)
    {
        if (scrollable)
        {
            // ValueCheck gives 0 above 0.7 (only the down arrow), 2 below 0.3 (only the up arrow)
            // and 1 in between (both arrows).
            if (ValueCheck(scrl.value) == 0)
            {
                p2BtnDown.SetActive(true);
                p2BtnUp.SetActive(false);
            }
            else if (ValueCheck(scrl.value) == 2)
            {
                p2BtnDown.SetActive(false);
                p2BtnUp.SetActive(true);
            }
            else
            {
                p2BtnDown.SetActive(true);
                p2BtnUp.SetActive(true);
            }
        }
    }

    public void Scroll3(Scrollbar scrl)
    {
        if (scrollable)
        {
            if (ValueCheck(scrl.value) == 0)
            {
                p3BtnDownS.SetActive(true);
                p3BtnUpS.SetActive(false);
            }
            else if (ValueCheck(scrl.value) == 2)
            {
                p3BtnDownS.SetActive(false);
                p3BtnUpS.SetActive(true);
            }
            else
            {
                p3BtnDownS.SetActive(true);
                p3BtnUpS.SetActive(true);
            }
        }
    }
    int ValueCheck(float ft)
    {
        int curInd = 0;
        // The bounds are exclusive, so exactly 0.3 and exactly 0.7 both fall in the middle band.
        if (ft < 0.3f)
        {
            curInd = 2;
        }
        else if (ft > 0.7f)
        {
            curInd = 0;
        }
        else
        {
            curInd = 1;
        }
        return curInd;
    }

    public void BeginDrag(GameObject obj)
    {
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();
        if (curObjMngr.isDragable)
        {
            startPos = obj.transform.position;
            // While dragged the prop is parented to the model, and it only moves if its ObjManager
            // allows dragging.
            curObj.transform.SetParent(model.transform);
        }
    }

    public void OnDrag()
    {
        if (curObjMngr.isDragable)
        {
            curObj.getMousePosition();
        }
    }

    public void EndDrag()
    {
        if (curObjMngr.isDragable)
        {
            if (isScrollAvailable)
            {
                curObj.transform.SetParent(panel3Content.transform);
            }
            else
            {
                curObj.transform.SetParent(Panel3PropsParent.transform);
            }
            settingsMngr.StopSounds();
            // The prop's name holds its sprite index, as set in SetPanel3PropsSprites.
            int id = int.Parse(curObj.name);
            // The drop counts only when it is closer than hitValue to the current part's model
            // object, whatever prop id was dragged.
            float dist = Vector3.Distance(modelParts[curPartID].transform.position, curObj.transform.position);
            if (dist < hitValue)
            {
                if (isPartsHideMode)
                {

                }
                // Parts listed in dressPartIds are dressed without the pop-up animation; all other
                // parts pop up when dressed.
                bool isExsits = false;
                for (int i = 0; i < dressPartIds.Length; i++)
                {
                    if (curPartID == dressPartIds[i])
                    {
                        isExsits = true;
                    }
                }
                if (!isExsits)
                {                    
                    modelParts[curPartID].popUp(0, 1, 0.7f);
                }
                modelParts[curPartID].GetComponent<Image>().sprite = modelPropsSpr[id];
                modelParts[curPartID].SetActive(true);
                particles[0].transform.position = modelParts[curPartID].transform.position;
                particles[0].gameObject.SetActive(false);
                particles[0].gameObject.SetActive(true);
                particles[0].Play();
                if (isSpriteSetMode)
                {
                    // The dressed sprite is stored per part index so GetModelSprites can restore
                    // it when isSpriteGetMode is set.
                    CommonManager.dress[curPartID] = modelParts[curPartID].GetComponent<Image>().sprite;
                }
                settingsMngr.RevealSnd();

                // Dressing the same part again does not raise the count, since LevelDoneCheck
                // counts parts, not drops.
                LevelDoneCheck();


            }
            // Hit or miss, the prop goes back to its slot; only the model part's sprite changes.
            curObj.transform.position = startPos;

        }
    }
    public void OnClick(GameObject obj)
    {
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();
        if (!curObjMngr.isDragable)
        {
            print("On click " + curObjMngr.myID);
        }
    }
    void LevelDoneCheck()
    {
        noOfPartCompleted = 0;
        // The count is rebuilt from the flags on each call, and the done button appears once every
        // model part is dressed.
        isPartsCompleted[curPartID] = true;
        for (int i = 0; i < isPartsCompleted.Length; i++)
        {
            if (isPartsCompleted[i])
            {
                noOfPartCompleted++;
            }
        }
        if (noOfPartCompleted >= isPartsCompleted.Length)
        {
            LevelDone();
        }
    }
    void LevelInitiate()
    {
        if (isScrollAvailable)
        {
            panel3PropsImg = new Image[p3ContentPropsCount];
            for (int i = 0; i < panel3PropsImg.Length; i++)
            {
                // The slots are the container's children in order, so the child order decides
                // which sprite each slot shows.
                panel3PropsImg[i] = panel3Content.transform.GetChild(i).GetComponent<Image>();
            }
            scrollable = true;
            panel2S.SetActive(true);
            panel2.SetActive(false);
            rewardBtnsParent.transform.SetParent(panel3S.transform);
        }
        else
        {
            panel3PropsImg = new Image[P3PropsCount];
            for (int i = 0; i < panel3PropsImg.Length; i++)
            {
                panel3PropsImg[i] = Panel3PropsParent.transform.GetChild(i).GetComponent<Image>();
            }
            panel2S.SetActive(false);
            panel2.SetActive(true); 
            // The reward pool moves under whichever props panel this layout uses, so hidden reward
            // buttons go with that panel.
            rewardBtnsParent.transform.SetParent(panel3.transform);
        }
        // Every child of rewardBtnsParent becomes a pooled reward button.
        rewardBtns = new GameObject[rewardBtnsParent.transform.childCount];
        for (int i = 0; i < rewardBtns.Length; i++)
        {
            rewardBtns[i] = rewardBtnsParent.transform.GetChild(i).gameObject;
        }

        // A missing props sprite falls back to the model sprite with the same index, for indices
        // that exist in modelPropsSpr.
        for (int i = 0; i < modelPropsSpr.Length; i++)
        {
            if (panel3PropsSpr[i] == null)
            {
                panel3PropsSpr[i] = modelPropsSpr[i];
            }
        }
        CommonManager.parentStartY = Panel3PropsParent.transform.localPosition.y;
        // CommonManager gets the first four slots, so the layout needs at least four slots.
        CommonManager.Btns = new GameObject[4];
        for (int i = 0; i < CommonManager.Btns.Length; i++)
        {
            CommonManager.Btns[i] = panel3PropsImg[i].gameObject;
        }
        CommonManager.panel3 = panel3;
        CommonManager.resize = Panel3PropsParent;
        if (isSpriteGetMode)
        {
            GetModelSprites();
        }
    }
    void GetModelSprites()
    {
        for (int i = 0; i < modelPartImgs.Length; i++)
        {
            if (CommonManager.dress[i] != null)
            {
                modelPartImgs[i].sprite = CommonManager.dress[i];
            }
        }
    }
    void LevelDone()
    {
        print("Level Done");
        doneBtn.SetActive(true);
    }
    /// <summary>
    /// Plays both shown panels' exit animations, then raises OnComplete.
    /// </summary>
    public void LevelFinished()
    {
        settingsMngr.BtnClickSnd();
        doneBtn.SetActive(false);
        (isScrollAvailable ? panel2S : panel2).GetComponent<Animator>().Play("Pane2AnimR");
        (isScrollAvailable ? panel3S : panel3).GetComponent<Animator>().Play("Pane3AnimR");
        OnComplete.Invoke();
    }
    public void LevelFinished1()
    {
        // Shows the end-of-level buttons, the finish sound and the ad if it was found.
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
        if (hAd != null)
        {
            hAd.SetActive(true);
        }
        
        moreBtn.SetActive(true);
    }
}
