/*
 * Runs one juice-bar level: a customer walks in with a random three-part order, the player builds
 * a drink in a jar, blends it, decorates the glass and serves it, and six customers are served
 * before the level ends. Customers arrive through characterEntry and showPopup and leave through
 * characterExit, so these calls form a loop. Drag handlers for jar items feed DoRequiredAnim, and
 * ResetTool unlocks each next tool after an Invoke delay. Fruit and milk choices are recorded in
 * curDesignID and compared against curOrderID when the glass is dropped on the customer. Locked
 * decoration items are covered by reward buttons, which a rewarded video unlocks and PlayerPrefs
 * remembers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Most drag callbacks read an item ID from the first dash-separated part of the dragged object's
/// name. In the jar steps, IDs below 6 are fruits, 6 takes the fruit path without a fruit particle,
/// 7 is ice, 8 water, 9 milk, 10 soya milk and 11 the lid.
/// </summary>
public class JuiceManager : MonoBehaviour
{
    private SettingsManager settingsMngr;
    #region  Variables
    public GameObject AD;
    public GameObject moreBtn;
    public GameObject nextBtn;
    public GameObject BowlAnim;
    public GameObject wrongPop;
    public GameObject hand;
    public GameObject Jar;
    public GameObject iceBowl;
    public GameObject iceOnJar;
    public GameObject milk;
    public GameObject soyaMilk;
    public GameObject water;
    public GameObject milkOnJar;
    public GameObject sMilkOnJar;
    public GameObject waterOnJar;
    public GameObject Lid;
    public GameObject LidOnJar;
    public GameObject arrow;
    public GameObject MixerBtn;
    public GameObject Mixer;
    public GameObject Juice;
    public GameObject Popup;
    public GameObject straw;
    public GameObject cream;
    public GameObject fruit;
    public GameObject JuiceColor;
    public GameObject JuicePanel;
    public GameObject prevBtn;
    public GameObject NxtBtn;
    public GameObject dneBtn;
    public GameObject Plate;
    public GameObject GlassPrefab;
    public GameObject GlassPos;
    public GameObject Character;
    public GameObject dustbin;
    public GameObject startPos;
    public GameObject MidPos;
    public GameObject EndPos;
    public GameObject orderPopup;
    public GameObject runObj;
    public GameObject characterHit;



    public GameObject[] FruitBtns;
    public GameObject[] FruitOnJar;
    public GameObject[] FillAnimation;
    public GameObject[] JuiceBtns;
    public GameObject[] chars;
    public GameObject[] orderImg;

    public Sprite[] fruitsOnJarSpr, juiceSpr, juiceColorSpr;
    public Sprite[] panelProsSpr;
    public Sprite[] popFruitSpr;
    public Sprite[] BowlSpr;

    public ParticleSystem revPart;
    public GameObject[] fruitPart;
    int curCount = 0;
    float dist, posX;
    GameObject curObj;
    Vector3 Pos;
    Vector3[] btnspos;
    /// <summary>
    /// curDragID holds the ID of the item being dragged; curFruitCount is the number of fruits
    /// already in the jar and the next free FruitOnJar slot.
    /// </summary>
    int curDragID, curFruitCount;
    /// <summary>
    /// milkId is 0 until a milk is poured, then 9 or 10, so that StartMixing fades only the chosen
    /// milk layer; juiceID is the last fruit dropped and selects the blended colour sprite.
    /// </summary>
    int milkId, juiceID;
    /// <summary>
    /// startIndx is the first panel item on the current page, groupID the decoration group (0
    /// fruit, 1 cream, 2 straw), and lstChar the last customer shown, so the next one differs.
    /// </summary>
    int startIndx, groupID, lstChar;
    bool isShake;
    int totalCount = 6;

    int rewardBtnCount;
    public int[] rewardIds, rewardChecks;
    public GameObject[] rewardBtns, popups;
    public GameObject curRewardBtn, rewardBtnsParent;
    

    /// <summary>
    /// Order slots: index 0 is a fruit ID 0 to 2, index 1 a fruit ID 3 to 5, and index 2 milk 9 or
    /// soya milk 10.
    /// </summary>
    public int[] curOrderID = new int[3];
    /// <summary>
    /// Filled by ResetTool in the same layout: the first and second fruits dropped go to slots 0
    /// and 1, and the milk goes to slot 2.
    /// </summary>
    public int[] curDesignID = new int[3];
    /// <summary>
    /// One flag per decoration group; the Done button appears only when all three are true.
    /// </summary>
    bool[] isCompleted = new bool[3];
    bool isVideoAdAvailable;
    public VideoAdsManager videoAdsMngr;
    public ParticleSystem[] particles;
    #endregion
    void Start()
    {
        // The settings component is found by the object name SettingPanel, so a scene with no
        // object of that name fails here at startup.
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        // The mixer's resting x is stored before any shaking, and Update oscillates around it.
        posX = Mixer.GetPosition().x;
        characterEntry();
        // Reward state must be loaded before the first showPanel call, because RewardCheck reads
        // rewardChecks and rewardBtns.
        RewardSetup();
        btnspos = new Vector3[JuiceBtns.Length];
        for (int i = 0; i < JuiceBtns.Length; i++)
        {
            print(JuiceBtns[i].transform.position.x);
        }
    }

    /// <summary>
    /// Starts a drag from the ingredient shelf and remembers the start position, so dropFruit can
    /// snap the object back.
    /// </summary>
    public void beginFruit(GameObject obj)
    {
        hand.HideHand();
        curDragID = int.Parse(obj.name.Split('-')[0]);
        curObj = obj;
        // A fruit button does not move itself: the shared runObj is dragged instead, with that
        // fruit's sprite.
        if (curDragID<6)
        {
            curObj = runObj;
            runObj.SetSprite(popFruitSpr[curDragID]);
        }
        Pos = curObj.GetPosition();
    }

    public void dragFruit()
    {
        curObj.getMousePosition();
    }

    /// <summary>
    /// A drop counts when the item lands within 2 units of the jar. Accepted items are hidden until
    /// ResetTool shows them again, and every item returns to its start position whether or not it
    /// was accepted.
    /// </summary>
    public void dropFruit()
    {
        dist = curObj.getDistance(Jar);
        if (dist < 2)
        {
            curObj.SetActive(false);
            if (curDragID != 11)
            {
                DoRequiredAnim(curDragID);
                settingsMngr.DropSnd();
            }
            else if (curDragID == 11)
            {
                settingsMngr.DropSnd();
                LidOnJar.SetActive(true);
                Lid.EnableDrag(false);
                arrow.SetActive(true);
                MixerBtn.EnableDrag(true);
            }

        }
        curObj.SetPosition(Pos);
    }

    /// <summary>
    /// Locks the shelf while an item goes into the jar and schedules ResetTool. Solids use a
    /// 1-second bowl animation with BowlSpr[curDragID], and liquids use a 3-second fill on the
    /// matching jar layer.
    /// </summary>
    void DoRequiredAnim(int n)
    {
        FruitBtns.EnableDrag(false);
        iceBowl.EnableDrag(false);
        if (curDragID == 7)
        {
            fruitPart[curDragID].SetActive(true);
        }
        
        if (n < 8)
        {
            if(n<6)
            {
                fruitPart[curDragID].SetActive(true);
            }
            Invoke("ResetTool", 1);
            BowlAnim.SetActive(true);
            BowlAnim.SetSprite(BowlSpr[curDragID]);
        }
        else
        {
            // Both milks stay off while a liquid pours, so only one milk layer fills.
            milk.EnableDrag(false);
            soyaMilk.EnableDrag(false);
            Invoke("ResetTool", 3);
            if (n == 8)
            {
                settingsMngr.PlayParticleSnd(3);
                FillAnimation[0].SetActive(true);
                waterOnJar.Play("fill");
            }
            else if (n == 9)
            {
                settingsMngr.PlayParticleSnd(3);
                milkId = 9;
                FillAnimation[1].SetActive(true);
                milkOnJar.Play("fill");
            }
            else if (n == 10)
            {
                settingsMngr.PlayParticleSnd(3);
                milkId = 10;
                FillAnimation[2].SetActive(true);
                sMilkOnJar.Play("fill");
            }
        }
    }

    /// <summary>
    /// Ends the animation that DoRequiredAnim started and moves the recipe on one step: two fruits
    /// unlock the ice, the ice unlocks the water, the water unlocks both milks, and a milk unlocks
    /// the lid. It then shows the dragged object again and unlocks the fruit buttons.
    /// </summary>
    void ResetTool()
    {
        settingsMngr.StopSounds();
        BowlAnim.SetActive(false);
        FillAnimation[0].SetActive(false);
        FillAnimation[1].SetActive(false);
        FillAnimation[2].SetActive(false);
        if (curDragID == 7)
        {
            fruitPart[curDragID].SetActive(false);
        }
        if (curDragID < 7)
        {
            if(curDragID<6)
            {
                fruitPart[curDragID].SetActive(false);
            }
            // Guards the slot index, so fruits beyond the jar's FruitOnJar slots add nothing to
            // the design. For example, after fruits 1 and 4, curDesignID starts with {1, 4} and
            // juiceID is 4.
            if (curFruitCount < FruitOnJar.Length)
            {
                FruitOnJar[curFruitCount].SetActive(true);
                FruitOnJar[curFruitCount].SetSprite(fruitsOnJarSpr[curDragID]);
                curDesignID[curFruitCount] = curDragID;
                curFruitCount++;                
                Juice.SetSprite(juiceSpr[curDragID], 100f, false);
                juiceID = curDragID;
            }
            // This runs only on the drop that makes the count exactly 2, so the ice hint appears
            // once.
            if (curFruitCount == 2)
            {
                iceBowl.EnableDrag(true);
                hand.arrowhandAnim(iceBowl, Jar);
            }
        }
        else if (curDragID == 7)
        {
            iceOnJar.SetActive(true);
            hand.arrowhandAnim(water, Jar);
            iceBowl.EnableDrag(false);
            water.EnableDrag(true);
        }
        else if (curDragID == 8)
        {
            water.EnableDrag(false);
            hand.arrowhandAnim(milk, Jar);
            soyaMilk.EnableDrag(true);
            milk.EnableDrag(true);
        }
        else if (curDragID == 9 || curDragID == 10)
        {
            // The milk choice fills order slot 2, which DropJuice compares with curOrderID[2].
            curDesignID[2] = curDragID;
            soyaMilk.EnableDrag(false);
            milk.EnableDrag(false);
            Lid.EnableDrag(true);
            hand.arrowhandAnim(Lid, Jar);
        }
        curObj.SetActive(true);
        FruitBtns.EnableDrag(true);
    }

    /// <summary>
    /// AD and moreBtn are optional scene objects and are skipped when unassigned; nextBtn has to be
    /// set.
    /// </summary>
    public void LevelEnd()
    {
        if(AD!=null)
        {
            AD.SetActive(true);
        }
        if(moreBtn!=null)
        {
            moreBtn.SetActive(true);
        }
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
    }

    /// <summary>
    /// The mixer button toggles. The first press starts the shake and the 3-second blend, and
    /// StopMixing enables the button again once the blend has run. The second press stops the
    /// shake, shows the blended colour for juiceID and opens the decoration popup.
    /// </summary>
    public void OnOffMixer()
    {
        arrow.SetActive(false);
        MixerBtn.EnableDrag(false);
        if (!isShake)
        {
            isShake = true;
            Invoke("StopMixing", 3);
            StartMixing();
        }
        else
        {
            settingsMngr.StopSounds();
            isShake = false;
            JuiceColor.SetSprite(juiceColorSpr[juiceID]);
            Popup.popUp(0,1, 1);
            LidOnJar.SetActive(false);
            Lid.SetActive(true);
            Juice.SetActive(false);
        }
    }

    void StopMixing()
    {
        arrow.SetActive(true);
        MixerBtn.EnableDrag(true); 
    }
    /// <summary>
    /// Fades every ingredient layer out while the blended Juice layer fades in over the same 3
    /// seconds, so the jar shows one mixed colour at the end.
    /// </summary>
    void StartMixing()
    {
        settingsMngr.PlayParticleSnd(6);
        FruitOnJar.FadeTo(1, 0, 3);
        iceOnJar.FadeTo(1, 0, 3);
        waterOnJar.FadeTo(1, 0, 3);
        if (milkId == 9)
        {
            milkOnJar.FadeTo(1, 0, 3);
        }
        else if (milkId == 10)
        {
            sMilkOnJar.FadeTo(1, 0, 3);
        }
        Juice.SetActive(true);
        Juice.FadeTo(0, 1, 3);
    }

    void Update()
    {
        if (isShake)
        {
            // Moves the mixer around posX by up to 0.03 units at 60 radians per second (about 9.5
            // shakes a second), leaving y and z as they are.
            Mixer.SetPosition(posX + (0.03f * Mathf.Sin(60f * Time.time)), Mixer.GetPosition().y, Mixer.GetPosition().z);
        }
    }

    /// <summary>
    /// Opens the decoration panel for group n on its first page. Sprite index is groupID*6 +
    /// startIndx; with three buttons, group 1's first page shows 6, 7, 8. Each button is renamed to
    /// that index, which the drag handlers parse back as the item ID.
    /// </summary>
    public void showPanel(int n)
    {
        startIndx = 0;
        NxtBtn.SetActive(true);
        prevBtn.SetActive(false);
        JuicePanel.SetActive(true);
        groupID = n;
        for (int i = 0; i < JuiceBtns.Length; i++)
        {
            if (groupID != 2)
            {
                JuiceBtns[i].GetComponent<Image>().sprite = panelProsSpr[(groupID * 6) + startIndx];
            }
            else
            {
                JuiceBtns[i].GetComponent<Image>().sprite = panelProsSpr[(groupID * 6) + startIndx];
            }
            JuiceBtns[i].name = ((groupID * 6) + startIndx).ToString();
            startIndx++;
        }
        RewardCheck();
    }

    /// <summary>
    /// n == 0 shows the first page (start index 0) and any other value the second (start index 3),
    /// so with three buttons group 1's second page shows items 9, 10, 11. The reward covers are
    /// rebuilt for each new page.
    /// </summary>
    public void PrevNextBtn(int n )
    {
        settingsMngr.BtnClickSnd();
        if (n == 0)
        {
            startIndx = 0;
            for (int i = 0; i < JuiceBtns.Length; i++)
            {
                if (groupID != 2)
                {
                    JuiceBtns[i].GetComponent<Image>().sprite = panelProsSpr[(groupID * 6) + startIndx];
                }
                else
                {
                    JuiceBtns[i].GetComponent<Image>().sprite = panelProsSpr[(groupID * 6) + startIndx];
                }
                JuiceBtns[i].name = ((groupID * 6) + startIndx).ToString();
                startIndx++;
            }
            RewardCheck();
            NxtBtn.SetActive(true);
            prevBtn.SetActive(false);
        }else 
        {
            startIndx = 3;
            for (int i = 0; i < JuiceBtns.Length; i++)
            {
                if (groupID != 2)
                {
                    JuiceBtns[i].GetComponent<Image>().sprite = panelProsSpr[(groupID * 6) + startIndx];
                }
                else
                {
                    JuiceBtns[i].GetComponent<Image>().sprite = panelProsSpr[(groupID * 6) + startIndx];
                }
                JuiceBtns[i].name = ((groupID * 6) + startIndx).ToString();
                startIndx++;
            }
            RewardCheck();
            NxtBtn.SetActive(false);
            prevBtn.SetActive(true);
        }
        
    }

    public void BeginDragItems(GameObject Obj)
    {
        hand.HideHand();
        curDragID = int.Parse(Obj.name.Split('-')[0]);
        curObj = Obj;
        Pos = curObj.transform.position;
    }

    public void dragItems()
    {
        curObj.getMousePosition();
    }

    /// <summary>
    /// Decorations are accepted within 5 units of the juice. The item's panel index becomes the
    /// sprite of the fruit, cream or straw slot chosen by the open group, and a second drop in the
    /// same group replaces it. The reveal particle plays at the drop point even when the drop
    /// misses.
    /// </summary>
    public void dropItems()
    {
        dist = curObj.getDistance(JuiceColor);
        revPart.Play();
        revPart.gameObject.SetPosition(curObj);
        if (dist < 5)
        {
            settingsMngr.RevealSnd();
            if (groupID == 0)
            {
                isCompleted[0] = true;
                fruit.SetActive(true);
                fruit.SetSprite(panelProsSpr[curDragID]);
            }else if(groupID==1)
            {
                isCompleted[1] = true;
                cream.SetActive(true);
                cream.SetSprite(panelProsSpr[curDragID]);
            }
            else if (groupID == 2)
            {
                isCompleted[2] = true;
                straw.SetActive(true);
                straw.SetSprite(panelProsSpr[curDragID]);
            }            
        }
        curObj.transform.position = Pos;
        // Done appears only after a fruit, a cream and a straw have each been placed on this glass.
        if(isCompleted[0] && isCompleted[1] && isCompleted[2])
        {
            dneBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Closes the decoration popup and puts a new draggable glass from GlassPrefab on the plate. It
    /// clears the three decoration slots and flags for the next drink, and shows the serve hint
    /// after 0.667 seconds.
    /// </summary>
    public void closePopup()
    {
        dneBtn.SetActive(false);
        Popup.popUp(1, 0, 1);
        Plate.Play("PlateIn");
        GameObject glass = Instantiate(GlassPrefab);
        glass.transform.SetParent(Plate.transform);
        glass.SetPosition(GlassPos);       
        glass.EnableDrag(true);
        glass.SetScale(1);
        fruit.SetActive(false);
        straw.SetActive(false);
        cream.SetActive(false);
        isCompleted = new bool[3];
        Invoke("showHand", 0.667f);
    }

    void showHand()
    {
        hand.arrowhandAnim(Plate, characterHit, 1);
    }


    public void BeginDragJuice(GameObject Obj)
    {
        hand.HideHand();
        curObj = Obj;
        Pos = curObj.GetPosition();
    }

    /// <summary>
    /// Serving checks the order slot by slot. With order {1, 4, 9}, a design of {1, 4, 9} gives 3
    /// matches and is served, while {4, 1, 9} gives 1 match and shows the wrong popup with a hint
    /// toward the dustbin. A drop near the dustbin throws the drink away, and the same customer
    /// keeps the same order.
    /// </summary>
    public void DropJuice()
    {
        dist = curObj.getDistance(characterHit);
        int matches = 0;
        if (dist < 2)
        {
            for(int i=0;i< curOrderID.Length;i++)
            {
                if(curOrderID[i]==curDesignID[i])
                {
                    matches++;
                }
            }
            print(matches);
            if (matches>=3)
            {
                revPart.Play();
                revPart.gameObject.SetPosition(characterHit);
                settingsMngr.RevealSnd();
                curObj.SetActive(false);
                Plate.Play("PlateOut");
                Destroy(curObj.gameObject);
                resetLevel(0);
            }
            else
            {
                wrongPop.SetActive(true);
                hand.arrowhandAnim(Plate, dustbin);
            }
        }
        else
        {
            dist = curObj.getDistance(dustbin);
            if (dist<2)
            {
                revPart.Play();
                revPart.gameObject.SetPosition(dustbin);
                settingsMngr.RevealSnd();
                curObj.SetActive(false);
                Plate.Play("PlateOut");
                Destroy(curObj.gameObject);
                resetLevel(1);
                wrongPop.SetActive(false);
            }
        }
        curObj.SetPosition(Pos);
    }

    /// <summary>
    /// Both modes clear the jar: animators go back to New State, fills go to 0, and alpha goes back
    /// to 1 to undo StartMixing's fade. Mode 0, a served order, also sends the customer away, which
    /// leads to the next customer.
    /// </summary>
    void resetLevel(int n)
    {
        if (n == 0)
        {
            curFruitCount = 0;
            milkId = 0;
            FruitBtns.EnableDrag(true);
            FruitOnJar[0].SetActive(false);
            FruitOnJar[1].SetActive(false);
            iceOnJar.SetActive(false);           
            milkOnJar.Play("New State");
            sMilkOnJar.Play("New State");
            waterOnJar.Play("New State");
            milkOnJar.GetComponent<Image>().fillAmount = 0;
            sMilkOnJar.GetComponent<Image>().fillAmount = 0;
            waterOnJar.GetComponent<Image>().fillAmount = 0;
            FruitOnJar[0].GetComponent<CanvasRenderer>().SetAlpha(1);
            FruitOnJar[1].GetComponent<CanvasRenderer>().SetAlpha(1);
            iceOnJar.GetComponent<CanvasRenderer>().SetAlpha(1);
            waterOnJar.GetComponent<CanvasRenderer>().SetAlpha(1);
            milkOnJar.GetComponent<CanvasRenderer>().SetAlpha(1);
            sMilkOnJar.GetComponent<CanvasRenderer>().SetAlpha(1);
            characterExit();
        }
        else if (n == 1)
        {
            milkOnJar.Play("New State");
            sMilkOnJar.Play("New State");
            waterOnJar.Play("New State");
            milkOnJar.GetComponent<Image>().fillAmount = 0;
            sMilkOnJar.GetComponent<Image>().fillAmount = 0;
            waterOnJar.GetComponent<Image>().fillAmount = 0;
            FruitOnJar[0].GetComponent<CanvasRenderer>().SetAlpha(1);
            FruitOnJar[1].GetComponent<CanvasRenderer>().SetAlpha(1);
            iceOnJar.GetComponent<CanvasRenderer>().SetAlpha(1);
            waterOnJar.GetComponent<CanvasRenderer>().SetAlpha(1);
            milkOnJar.GetComponent<CanvasRenderer>().SetAlpha(1);
            sMilkOnJar.GetComponent<CanvasRenderer>().SetAlpha(1);
            FruitOnJar[0].SetActive(false);
            FruitOnJar[1].SetActive(false);
            iceOnJar.SetActive(false);
            curFruitCount = 0;
            milkId = 0;
            FruitBtns.EnableDrag(true);
        }
    }

    void characterEntry()
    {        
        print(curCount);
        // curCount starts at 0 and counts the customers that came, so totalCount 6 admits six
        // customers before LevelEnd runs.
        if (curCount < totalCount)
        {
            for(int i =0;i<chars.Length;i++)
            {
                chars[i].SetActive(false);
            }
            // Draws again until the index differs from the last customer, so the same character
            // never comes twice in a row.
            int index = lstChar;
            while(index==lstChar)
            {
                index = Random.Range(0, chars.Length);
            }
            chars[index].SetActive(true);
            lstChar = index;
            // When the walk-in finishes, moveTo's callback name leads to showPopup, which
            // generates the order.
            Character.moveTo(startPos, MidPos, 2, this.gameObject, "showPopup");
            curCount++;
        }
        else
        {
            LevelEnd();
        }
    }

    void showPopup()
    {
        hand.arrowhandAnim(FruitBtns[2], Jar);
        orderPopup.SetActive(true);
        // The int overload of Random.Range excludes its upper bound, so slot 0 gets 0 to 2, slot 1
        // gets 3 to 5, and slot 2 gets 9 or 10.
        curOrderID[0] = Random.Range(0, 3);
        if(curOrderID[0]==3)
        {
            curOrderID[0] = 2;
        }
        curOrderID[1] = Random.Range(3, 6);
        if (curOrderID[0] == 6)
        {
            curOrderID[0] = 5;
        }
        curOrderID[2] = Random.Range(9, 11);
        if (curOrderID[0] == 11)
        {
            curOrderID[0] = 10;
        }
        orderImg[0].SetSprite(popFruitSpr[curOrderID[0]]);
        orderImg[1].SetSprite(popFruitSpr[curOrderID[1]]);
        orderImg[2].SetSprite(popFruitSpr[curOrderID[2]]);
    }
    

    void characterExit()
    {
        orderPopup.SetActive(false);
        // The walk-out's callback is characterEntry, which closes the customer loop.
        Character.moveTo(MidPos, EndPos, 2, this.gameObject, "characterEntry");
    }

    /// <summary>
    /// Rebuilds the reward covers for the current page. It first takes back every reward button and
    /// makes every item draggable. Then, for each of the first three items whose ID is in rewardIds
    /// and still locked, it places the next free reward button over the item, disables the item and
    /// links the two through myParts[0].
    /// </summary>
    void RewardCheck()
    {
        for (int i = 0; i < JuiceBtns.Length; i++)
        {
            ObjManager obj = JuiceBtns[i].gameObject.GetComponent<ObjManager>();
            if (i < rewardBtns.Length)
            {
                rewardBtns[i].SetActive(false);
                rewardBtns[i].transform.SetParent(rewardBtnsParent.transform);
                rewardBtns[i].GetComponent<ObjManager>().myParts[0] = null;
            }
            obj.isDragable = true;
            obj.btn.EnableDrag(true);
        }
        rewardBtnCount = 0;
        for (int i = 0; i < 3; i++)
        {
            ObjManager btn = JuiceBtns[i].gameObject.GetComponent<ObjManager>();
            for (int j = 0; j < rewardIds.Length; j++)
            {
                if (int.Parse(JuiceBtns[i].name) == rewardIds[j])
                {
                    if (rewardChecks[j] == 0)
                    {
                        GameObject rewBtn = rewardBtns[rewardBtnCount];
                        rewBtn.transform.SetParent(JuicePanel.transform);
                        rewBtn.name = "Reward" + JuiceBtns[i].name;
                        rewBtn.GetComponent<ObjManager>().myID = int.Parse(JuiceBtns[i].name);
                        rewBtn.GetComponent<ObjManager>().myParts[0] = btn.btn;
                        rewBtn.SetActive(true);
                        rewBtn.transform.SetAsLastSibling();
                        rewBtn.transform.position = btn.btn.transform.position;
                        btn.btn.EnableDrag(false);
                        
                        btn.myParts[0] = rewardBtns[rewardBtnCount];
                        rewardBtnCount++;
                    }
                    // Stops at the first matching reward ID, so an ID listed twice uses only its
                    // first lock flag.
                    break;
                }
            }
        }             
    }

    public void InitiateVideoAds()
    {
    }

    public void VideoAdAvailable()
    {
        isVideoAdAvailable = true;
        print("Video Available");
    }

    /// <summary>
    /// Lock flags are stored under keys "Juice" plus the rewardIds index, with 0 as locked. The
    /// reward button pool is rebuilt from the children of rewardBtnsParent, replacing any array set
    /// in the inspector.
    /// </summary>
    void RewardSetup()
    {
        rewardChecks = new int[rewardIds.Length];
        for (int i = 0; i < rewardChecks.Length; i++)
        {
            rewardChecks[i] = PlayerPrefs.GetInt("Juice" + i, 0);
        }
        rewardBtns = new GameObject[rewardBtnsParent.transform.childCount];
        for (int i = 0; i < rewardBtns.Length; i++)
        {
            rewardBtns[i] = rewardBtnsParent.transform.GetChild(i).gameObject;
        }
    }

    /// <summary>
    /// Remembers which cover was tapped, so VideoAdComplete knows what to unlock. It offers the
    /// video popup only after VideoAdAvailable has set the flag, and shows popups[1] otherwise.
    /// </summary>
    public void UnlockReward(GameObject obj)
    {
        curRewardBtn = obj;
        if (isVideoAdAvailable)
        {
            popups[0].SetActive(true);
        }
        else
        {
            popups[1].SetActive(true);
        }
    }

    /// <summary>
    /// With no videoAdsMngr assigned, the reward is granted at once without an ad.
    /// </summary>
    public void PlayVideoAds()
    {
        popups[0].SetActive(false);
        if (videoAdsMngr!=null)
        {
            videoAdsMngr.ShowRewardedAd();
        }
        else
        {
            VideoAdComplete();
        }
    }

    public void VideoAdComplete()
    {
        RewardUnlock(curRewardBtn);
    }

    /// <summary>
    /// Marks the matching reward as unlocked and saves it to PlayerPrefs, then replays particles[1]
    /// at the covered item. Turning the particle object off and on restarts it. It also returns the
    /// cover to the pool, makes the item draggable again and clears both myParts links and myID, so
    /// the next RewardCheck treats this slot as free.
    /// </summary>
    void RewardUnlock(GameObject rewdBtn)
    {
        print("Start");
        ObjManager rewBtn = rewdBtn.GetComponent<ObjManager>();
        for (int i = 0; i < rewardIds.Length; i++)
        {
            if (rewBtn.myID == rewardIds[i])
            {
                print("Inside");
                rewardChecks[i] = 1;
                PlayerPrefs.SetInt("Juice" + i, 1);
                print(PlayerPrefs.GetInt("Juice" + i));
                break;
            }
        }
        print("After");
        particles[1].transform.position = rewBtn.myParts[0].transform.position;
        particles[1].gameObject.SetActive(false);
        particles[1].gameObject.SetActive(true);
        particles[1].Play();
        rewBtn.btn.name = "Reward-1";
        rewBtn.btn.SetActive(false);
        rewBtn.btn.transform.SetParent(rewardBtnsParent.transform);
        rewBtn.myParts[0].EnableDrag(true);
        rewBtn.myParts[0].GetComponent<ObjManager>().myParts[0] = null;
        rewBtn.myParts[0] = null;
        rewBtn.myID = -1;
        settingsMngr.RevealSnd();
    }
}
