/*
 * Runs a dress-up level: one of several characters is shown, props for the selected body part are
 * laid into the third panel's slots, and a prop dropped near the matching model part puts its
 * sprite there. When every part has been dressed, a done button appears. Start records character
 * positions, shows character 0 and hides the panels; StartDressup must then run (directly when
 * defaultStart is set) to build the slot and cover lists that every panel handler uses.
 * ShowPanel3Props drives each page and shares curPartID, curItemCount and objMngr with its
 * helpers. Locked rewards persist in PlayerPrefs and open through a rewarded-video popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class DressupManager : MonoBehaviour
{
    /// <summary>
    /// panel2 and panel3 are used when isScrollAvailable is false, panel2S and panel3S when it is
    /// true; the arrow buttons ending in S belong to the scrolling panel 3.
    /// </summary>
    public GameObject model, panel1, panel2, panel2S, panel3, panel3S, p2BtnUp, p2BtnDown, p3BtnUp, p3BtnUpS, p3BtnDown, p3BtnDownS;
    public GameObject panel2G1, panel2G2;

    public GameObject Panel3PropsParent, doneBtn, nextBtn, Frame;
    public GameObject rewardBtnsParent, videoAdObj, hAd, moreBtn;  
    public RectTransform panel2Content, panel3Content;
    /// <summary>
    /// panel3PropsCount is how many sprites each part owns in panel3PropsSpr when paging; tempIndx
    /// offsets the slot index used when filling and covering slots.
    /// </summary>
    public int panel3PropsCount, tempIndx;
    /// <summary>
    /// hitValue is the largest world distance between a dropped prop and its model part that still
    /// counts as a hit.
    /// </summary>
    public float propsGap, hitValue;
    /// <summary>
    /// levelMode prefixes the PlayerPrefs reward keys; when empty, fixed sizes are used per part,
    /// and "Dress" skips the pop animation on part 0.
    /// </summary>
    public string levelMode;
    public bool isRewardAvailable, isScrollAvailable, defaultStart;
    public bool isSpriteSetMode, isSpriteGetMode, isPartsHideMode;

    public GameObject[] modelParts;
    public GameObject[] popups;
    public Image[] modelPartImgs;
    /// <summary>
    /// Each entry is a string of digits, one per page, giving that page's prop count; "432" means
    /// pages of 4, 3 and 2 props.
    /// </summary>
    public string[] p3Groups;
    public ParticleSystem[] particles;
    public float[] propsGaps;
    /// <summary>
    /// rewardChecks runs parallel to rewardIds, holding 1 once that reward is unlocked and 0 while
    /// it is locked.
    /// </summary>
    public int[] rewardIds, rewardChecks, nonDragableIds;
    /// <summary>
    /// Indices into modelPropsSpr are the prop ids; panel3PropsSpr holds the slot icons at the same
    /// indices.
    /// </summary>
    public Sprite[] modelPropsSpr, panel3PropsSpr;

    /// <summary>
    /// characterParts stores six parts per character in order, so character n uses entries n*6 to
    /// n*6+5.
    /// </summary>
    public GameObject[] Character, characterParts, HideButtons, CamBtn;
    public  GameObject OuterParent, InnerParent;
    public CaptureAndSave capture;

    /// <summary>
    /// curP3GID is the page within the current part's group string; curItemCount is how many slots
    /// the last fill covered.
    /// </summary>
    int noOfPartCompleted , P3PropsCount , p3ContentPropsCount , curP3GID , curPartID , curItemCount ,rewardBtnCount;
    Vector3 startPos;
    /// <summary>
    /// Fixed at four entries, so Start can store positions for at most four characters.
    /// </summary>
    Vector3[] charPosition = new Vector3[4];
    bool isVideoAdAvailable, scrollable;
    GameObject curObj;
    GameObject curRewardBtn;
    public GameObject[] rewardBtns;
    /// <summary>
    /// One flag per model part, set the first time a prop lands on it.
    /// </summary>
    bool[] isPartsCompleted;
    Image[] panel3PropsImg;
    VideoAdsManager videoAdsMngr;
    ObjManager objMngr, curObjMngr;
    SettingsManager settingsMngr;

    public UnityEvent OnComplete;
    int charID;
    void Start()
    {
        hAd = GameObject.Find("housead300x250");

        // Each character's original position is kept for LevelFinished1, then the character is
        // moved to x = 0 and hidden.
        for (int i = 0; i < Character.Length; i++) {
            charPosition[i] = Character[i].GetPosition();
            Character[i].SetPosition(0, Character[i].GetPosition().y, Character[i].GetPosition().z);
            Character[i].SetActive(false);
        }
        // Shows character 0 and points modelParts at its parts.
        changeCharacter(0);

        if(hAd != null) {
            hAd.HAdHideAndSetDefaultPos();
        }

        // Requires a scene object named SettingPanel carrying a SettingsManager; the click, drop
        // and finish sounds all come from it.
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        isPartsCompleted = new bool[modelParts.Length];
        // Slot counts for the paged layout and the scrolling layout; LevelInitiate picks one of
        // them.
        P3PropsCount = Panel3PropsParent.transform.childCount;
        p3ContentPropsCount = panel3Content.transform.childCount;
        panel2.SetActive(false);
        panel2S.SetActive(false);
        panel3.SetActive(false);
        panel3S.SetActive(false);

        if (defaultStart)
        {
            StartDressup();
        }
    }

    public void StartDressup()
    {
        // LevelInitiate must come first, since it builds panel3PropsImg and rewardBtns, which
        // reward setup and every later page rely on.
        LevelInitiate();
        if (isRewardAvailable)
        {
            InitiateVideoAds();
            RewardSetup();
        }
    }

    /// <summary>
    /// Each modelParts slot i maps to characterParts[n*6+i], e.g. n = 1 and i = 2 gives index 8.
    /// </summary>
    public void changeCharacter(int n) {
        charID = n;
        for (int i = 0; i < Character.Length; i++) {
            Character[i].SetActive(false);
        }
        Character[n].SetActive(true);
        for(int i = 0; i < modelParts.Length; i++) {
            modelParts[i] = characterParts[(charID * 6) + i];
        }
    }

    public void InitiateVideoAds()
    {

        if (videoAdObj!= null)
        {
            videoAdsMngr = videoAdObj.GetComponent<VideoAdsManager>();
            videoAdObj.SetActive(false);
            // Turning the object off and on again re-runs its components' OnDisable and OnEnable.
            videoAdObj.SetActive(true);
        }
    }

    public void VideoAdAvailable()
    {        
        // UnlockReward checks this flag to choose between the video offer and the popup for when
        // no video is ready.
        isVideoAdAvailable = true;
        print("Video Available");
    }

    private void RewardSetup()
    {
        if (isRewardAvailable)
        {
            // The key is levelMode followed by the reward's index in rewardIds, e.g. "Dress2", so
            // state is stored per index, not per prop id; a missing key reads as 0, locked.
            rewardChecks = new int[rewardIds.Length];
            for (int i = 0; i < rewardChecks.Length; i++)
            {
               rewardChecks[i] = PlayerPrefs.GetInt(levelMode + i, 0);
            }
        }
    }

    public void UnlockReward(GameObject obj)
    {
        // Stores the pressed cover so that VideoAdComplete later knows which reward to open.
        curRewardBtn = obj;
        if (isVideoAdAvailable) { popups[0].SetActive(true); }
        else { popups[1].SetActive(true); }
    }

    public void PlayVideoAds()
    {
        popups[0].SetActive(false);
        // Without a VideoAdsManager, the reward is granted at once.
        if (videoAdsMngr != null) { videoAdsMngr.ShowRewardedAd(); }
        else { VideoAdComplete(); }

    }

    public void VideoAdComplete() {
        RewardUnlock(curRewardBtn);
    }

    private void RewardUnlock(GameObject rewdBtn)
    {
        // The cover's myParts[0] is the prop button it lies over, linked by RewardCheck.
        objMngr = rewdBtn.GetComponent<ObjManager>();

        for (int i = 0; i < rewardIds.Length; i++)
        {
            if (objMngr.myID == rewardIds[i])
            {
                rewardChecks[i] = 1;
                PlayerPrefs.SetInt(levelMode + i, 1);
                break;
            }
        }
        particles[1].transform.position = objMngr.myParts[0].transform.position;
        // Switching the particle object off and on restarts the burst even if it is still playing.
        particles[1].gameObject.SetActive(false);
        particles[1].gameObject.SetActive(true);
        particles[1].Play();
        // The cover is renamed, hidden and returned to the pool, and both links between cover and
        // prop are cleared, so the prop can be dragged and the next page finds no stale links.
        objMngr.btn.name = "Reward-1";
        objMngr.btn.SetActive(false);
        objMngr.btn.transform.SetParent(rewardBtnsParent.transform);
        objMngr.myParts[0].EnableDrag(true);
        objMngr.myParts[0].GetComponent<ObjManager>().myParts[0] = null;
        objMngr.myParts[0] = null;
        objMngr.myID = -1;

        settingsMngr.RevealSnd();
    }

    public void ShowPanel3Props(int partID)
    {
        // A partID of 0 or more opens that part's first page; -1 moves to the next page and -2 to
        // the previous page of the current part.
        if (partID >= 0) { curP3GID = 0; curPartID = partID; }
        else if (partID == -1){  curP3GID += 1; }
        else if (partID == -2){ curP3GID -= 1; }
        // Every slot is reset first: covers return to the pool and props become draggable and
        // hidden, with no id. Slots with no sprite then stay hidden.
        for (int i = 0; i < panel3PropsImg.Length; i++)
        {
            objMngr = panel3PropsImg[i].gameObject.GetComponent<ObjManager>();
            if(i < rewardBtns.Length)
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

        // Filling must come first, because it assigns the slot ids that RewardCheck and DragCheck
        // match against.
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
            // Paging arrows follow the page: with group "432", page 0 shows only down, page 1
            // shows both, and page 2 shows only up.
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

    /// <summary>
    /// Finds the first sprite index c for the page and fills the slots from there. When scrolling,
    /// c = part × p3ContentPropsCount. When paging, c = part × panel3PropsCount plus the sizes of
    /// the earlier pages; with panel3PropsCount 9, part 1, group "432" and page 2, b = 4+3 = 7, c =
    /// 16 and two slots are filled.
    /// </summary>
    private void SetPanel3PropsSprites(int partID) {       

        int c = 0;
        if (isScrollAvailable)
        {
            curItemCount = panel3PropsImg.Length;
            c = curPartID * p3ContentPropsCount;
        }
        else
        {
            // Reads the page's digit character as its prop count.
            curItemCount = int.Parse(p3Groups[curPartID][curP3GID].ToString());
            int b = 0;
            for (int i = 0; i < curP3GID; i++) { b += int.Parse(p3Groups[curPartID][i].ToString()); }

            c = curPartID * panel3PropsCount + b;
        }        

        // The first curItemCount slots are passed to SetSpriteG as the current page's buttons.
        GameObject[] Btns = new GameObject[curItemCount];
        for (int i = 0; i < Btns.Length; i++)
        {
            Btns[i] = panel3PropsImg[i].gameObject;
        }

        for (int i = 0; i < curItemCount; i++)
        {
            // A slot whose sprite is null stays hidden and keeps id -1 from the reset.
            if (panel3PropsSpr[c + i] != null)
            {
                objMngr = panel3PropsImg[tempIndx + i].gameObject.GetComponent<ObjManager>();

                if (levelMode == string.Empty)
                {
                    // With an empty levelMode, the size argument is 55 for part 0, 60 for part 1
                    // and 120 for all other parts.
                    if (curPartID == 0) { CommonManager.SetSprite(objMngr.btn, panel3PropsSpr[c + i], 55); }
                    else if (curPartID == 1) { CommonManager.SetSprite(objMngr.btn, panel3PropsSpr[c + i], 60); }
                    else { CommonManager.SetSprite(objMngr.btn, panel3PropsSpr[c + i], 120); }
                }
                else
                {
                    CommonManager.SetSpriteG(objMngr.btn, panel3PropsSpr[c + i], panel3, Panel3PropsParent, Btns);
                }
                // The sprite index is stored both as myID and as the button name; EndDrag parses
                // the name back to pick the model sprite.
                objMngr.myID = c + i;
                objMngr.btn.name = "" + (c + i);
                objMngr.btn.SetActive(true);
            }
        }

        if (levelMode != string.Empty) { CommonManager.checkHeight(); }
    }

    /// <summary>
    /// Each filled slot whose id is a still-locked reward gets the next free cover from rewardBtns.
    /// The cover is placed over the slot, linked to it in both directions, and the prop underneath
    /// stops dragging. rewardBtnCount counts the covers used on this page, so the pool must hold at
    /// least as many covers as there are locked rewards on one page.
    /// </summary>
    private void RewardCheck()
    {
        if (isRewardAvailable)
        {
            rewardBtnCount = 0;
            for (int i = 0; i < curItemCount; i++)
            {
                objMngr = panel3PropsImg[tempIndx + i].gameObject.GetComponent<ObjManager>();

                for (int j = 0; j < rewardIds.Length; j++)
                {
                    if (objMngr.myID == rewardIds[j])
                    {
                        if(rewardChecks[j] == 0)
                        {
                            GameObject rewd = rewardBtns[rewardBtnCount];
                            if (isScrollAvailable){ rewd.transform.SetParent(panel3Content.transform); }
                            else { rewd.transform.SetParent(Panel3PropsParent.transform); }
                            rewd.name = "Reward" + objMngr.myID;
                            rewd.GetComponent<ObjManager>().myID = objMngr.myID;
                            rewd.GetComponent<ObjManager>().myParts[0] = objMngr.btn;
                            rewd.SetActive(true);
                            // Making the cover the last sibling draws it above the props.
                            rewd.transform.SetAsLastSibling();
                            rewd.transform.position = objMngr.btn.transform.position;
                            objMngr.btn.EnableDrag(false);
                            objMngr.myParts[0] = rewardBtns[rewardBtnCount];
                            rewardBtnCount += 1;
                        }
                        // Each id is matched once; an unlocked reward leaves its prop as a normal
                        // draggable one.
                        break;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Marks slots whose id is listed in nonDragableIds; the drag handlers then ignore them and
    /// OnClick treats them as clicks. Only the first matching slot is marked for each id.
    /// </summary>
    private void DragCheck() {
        for(int i = 0; i < nonDragableIds.Length; i++) {
            for (int j = 0; j < curItemCount; j++)
            {
                objMngr = panel3PropsImg[j].gameObject.GetComponent<ObjManager>();
                if(objMngr.myID == nonDragableIds[i]) {
                    objMngr.isDragable = false;
                    break;
                }
            }
        }
    }

    public void ShowPanel2Group(int n)
    {
        // Any n other than 0 or 1 leaves both groups unchanged but still plays the click sound.
        if (n == 0) { panel2G1.SetActive(true); panel2G2.SetActive(false); }
        else if (n == 1) { panel2G1.SetActive(false); panel2G2.SetActive(true); }
        settingsMngr.BtnClickSnd();
    }

    public void ShowPanel2Content(int n)
    {
        // Jumps the content to 0 or 500 units. Scrolling is blocked for 0.2 s so that Scroll2 and
        // Scroll3 do not override the arrows that were just set while the jump settles.
        scrollable = false;
        if (n == 0)
        {
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x,0);
            p2BtnUp.SetActive(false);
            p2BtnDown.SetActive(true);
        }
        else{
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x, 500);
            p2BtnDown.SetActive(false);
            p2BtnUp.SetActive(true);
        }
        Invoke("EnableScroll",0.2f);
        settingsMngr.BtnClickSnd();
    }

    void EnableScroll() { scrollable = true; }

    public void ShowPanel3Content(int n)
    {
        scrollable = false;
        if (n == 0)
        {
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 0);
            p3BtnUpS.SetActive(false);
            p3BtnDownS.SetActive(true);
        }
        else
        {
            // Same as ShowPanel2Content, but the lower position for panel 3 is 470.
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 470);
            p3BtnDownS.SetActive(false);
            p3BtnUpS.SetActive(true);
        }
        Invoke("EnableScroll", 0.2f);
        settingsMngr.BtnClickSnd();
    }

    public void Scroll2(Scrollbar scrl)
    {
        if (scrollable) {
            // A scrollbar value below 0.3 shows only the up arrow, a value above 0.7 shows only
            // the down arrow, and anything in between shows both.
            if (ValueCheck(scrl.value) == 0) { p2BtnDown.SetActive(true); p2BtnUp.SetActive(false); }
            else if (ValueCheck(scrl.value) == 2) { p2BtnDown.SetActive(false); p2BtnUp.SetActive(true); }
            else { p2BtnDown.SetActive(true); p2BtnUp.SetActive(true); }
        }
    }

    public void Scroll3(Scrollbar scrl)
    {
        if (scrollable) {
            if (ValueCheck(scrl.value) == 0) { p3BtnDownS.SetActive(true); p3BtnUpS.SetActive(false); }
            else if (ValueCheck(scrl.value) == 2) { p3BtnDownS.SetActive(false); p3BtnUpS.SetActive(true); }
            else { p3BtnDownS.SetActive(true); p3BtnUpS.SetActive(true); }
        }
    }

    /// <summary>
    /// Maps a scrollbar value to an end zone: 0.2 gives 2, 0.85 gives 0 and 0.5 gives 1.
    /// </summary>
    int ValueCheck(float ft)
    {
        if(ft < 0.3f) { return 2;}
        else if(ft > 0.7f) { return 0; }
        return 1;
    }


    public void BeginDrag(GameObject obj)
    {
        // The clicked object is stored even when it cannot be dragged, so OnDrag and EndDrag
        // always test the last pressed object.
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();
        if (curObjMngr.isDragable)
        {
            // The start position and parent are saved so EndDrag can put the prop back.
            startPos = obj.transform.position;
            curObj.transform.SetParent(OuterParent.transform);     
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
            // The prop returns to its slot parent and start position whether or not it hit.
            if (isScrollAvailable) { curObj.transform.SetParent(panel3Content.transform); }
            else { curObj.transform.SetParent(Panel3PropsParent.transform); }
            

            settingsMngr.StopSounds();

            // The name holds the sprite index set by SetPanel3PropsSprites.
            int index = int.Parse(curObj.name);

            // Only the model part of the current part counts as a target.
            if (Vector3.Distance(modelParts[curPartID].transform.position, curObj.transform.position) < hitValue)
            {
                if (levelMode == "Dress")
                {
                    // In "Dress" mode, part 0 changes its sprite without the pop animation.
                    if (curPartID != 0) { modelParts[curPartID].popUp(0f, 1f, 0.7f); }
                }
                else{  modelParts[curPartID].popUp(0f, 1f, 0.7f); }           

                modelParts[curPartID].GetComponent<Image>().sprite = modelPropsSpr[index];
                modelParts[curPartID].SetActive(true);

                particles[0].transform.position = modelParts[curPartID].transform.position;
                particles[0].gameObject.SetActive(false);
                particles[0].gameObject.SetActive(true);
                particles[0].Play();

                // Saves the sprite per part index; GetModelSprites reads it back in a level with
                // isSpriteGetMode set.
                if (isSpriteSetMode) { CommonManager.dress[curPartID] = modelParts[curPartID].GetComponent<Image>().sprite; }
                settingsMngr.RevealSnd();
                LevelDoneCheck();
            }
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

    /// <summary>
    /// Counts the completed flags, so the level is done only when every part has received a drop. A
    /// later drop on a finished part calls LevelDone again.
    /// </summary>
    private void LevelDoneCheck() {
        noOfPartCompleted = 0;
        isPartsCompleted[curPartID] = true;

        for (int i = 0; i < isPartsCompleted.Length; i++)
        {
            if (isPartsCompleted[i]) { noOfPartCompleted += 1; }
        }

        if( noOfPartCompleted >= isPartsCompleted.Length ) { LevelDone(); }
    }

    private void LevelInitiate() {

        // Chooses the slot list from the scrolling content or the paged parent, and moves the
        // reward cover pool under the active panel 3.
        if (isScrollAvailable)
        {
            panel3PropsImg = new Image[p3ContentPropsCount];
            for (int i = 0; i < panel3PropsImg.Length; i++)
            {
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
            rewardBtnsParent.transform.SetParent(panel3.transform);
        }

        rewardBtns = new GameObject[rewardBtnsParent.transform.childCount];
        for (int i = 0; i < rewardBtns.Length; i++)
        {
            rewardBtns[i] = rewardBtnsParent.transform.GetChild(i).gameObject;
        }

        // A missing slot icon falls back to the model sprite at the same index; panel3PropsSpr
        // must be at least as long as modelPropsSpr.
        for (int i = 0; i < modelPropsSpr.Length; i++)
        {
            if (panel3PropsSpr[i] == null) { panel3PropsSpr[i] = modelPropsSpr[i]; }
        }

        // Shares layout data with CommonManager for SetSpriteG and checkHeight, passing the first
        // four slots, so at least four slots must exist.
        CommonManager.parentStartY = Panel3PropsParent.transform.localPosition.y;
        CommonManager.Btns = new GameObject[4];
        for (int i = 0; i < CommonManager.Btns.Length; i++)
        {
            CommonManager.Btns[i] = panel3PropsImg[i].gameObject;
        }
        CommonManager.panel3 = panel3;
        CommonManager.resize = Panel3PropsParent;

        if (isSpriteGetMode) { GetModelSprites(); }
        
    }

    private void GetModelSprites()
    {
        for (int i = 0; i < modelPartImgs.Length; i++)
        {
            // dress entries line up with modelPartImgs by index; null entries keep the current
            // sprite.
            if(CommonManager.dress[i] != null) { modelPartImgs[i].sprite = CommonManager.dress[i]; }
        }
    }

    void LevelDone()
    {
        print("Level Done");
        doneBtn.SetActive(true);
    }

    /// <summary>
    /// Hides the controls, plays the reverse animations of whichever panel pair is in use, then
    /// raises OnComplete.
    /// </summary>
    public void LevelFinished()
    {
        settingsMngr.BtnClickSnd();
        doneBtn.SetActive(false);
        panel1.SetActive(false);
        (isScrollAvailable ? panel2S : panel2).GetComponent<Animator>().Play("Pane2AnimR");
        (isScrollAvailable ? panel3S : panel3).GetComponent<Animator>().Play("Pane3AnimR");

        OnComplete.Invoke();
    }

    /// <summary>
    /// Puts every character back at the position saved in Start, shows them all at scale 0.9, then
    /// reveals the finish controls.
    /// </summary>
    public void LevelFinished1() {
        Frame.SetActive(true);

        for (int i = 0; i < Character.Length; i++) {
            Character[i].SetPosition(charPosition[i]);
            Character[i].SetActive(true);
            Character[i].SetScale(0.9f);
        }
        nextBtn.SetActive(true);        
        settingsMngr.LevelFinishSnd();
        if (hAd != null) { hAd.SetActive(true); }
        CamBtn[0].SetActive(true);
        moreBtn.SetActive(true);
    }

    public void CaptureScreen() {
        // Buttons are hidden for the screenshot and shown again 0.3 s later.
        for (int i = 0; i < HideButtons.Length; i++) {
            HideButtons[i].SetActive(false);
        }
        capture.CaptureAndSaveToAlbum();
        Invoke("resetBtns",0.3f);
    }

    private void resetBtns() {
        for (int i = 0; i < HideButtons.Length; i++) {
            HideButtons[i].SetActive(true);
        }
    }

}
