/*
 * Walks a player through treating an injured face, one tool at a time, chosen by curTool. Tool 0
 * rubs ointment onto the cream spots, and WipeCream then wipes them away. Tool 1 drops a band on
 * the big cut, tool 2 plays an eye animation on the face, and tea bags then rest on each eye
 * behind a six-second timer. showTool, resetTool and the Invoke callbacks move the steps along,
 * sharing curObj, Pos and scaleVal, the progress that drives the bar. LevelEnd runs once both eyes
 * are cleaned.
 */
using UnityEngine;

public class InjuryManager : MonoBehaviour
{
    SettingsManager settingsMngr;
    public GameObject AD;
    public GameObject moreBtn;
    public GameObject nextBtn;
    public GameObject[] cuts;
    public GameObject[] cream;
    public GameObject[] tool;
    public GameObject[] eye;
    public GameObject[] teaBag;
    public GameObject band;
    public GameObject bigCut;
    public GameObject Plate;
    public GameObject hand;
    public GameObject loader;
    public GameObject bar;
    public GameObject ointHit;
    public GameObject arrow;
    public GameObject popup;
    public GameObject face;
    public GameObject eyeAnim;
    public GameObject extraTea;
    public GameObject timer1;
    public GameObject needle1;
    public Sprite[] ointSpr;
    float dist;
    /// <summary>
    /// Progress from 0 to 1 shown on the bar; reaching 1 lets resetTool finish a step.
    /// </summary>
    float scaleVal;
    GameObject curObj;
    Vector3 Pos;
    bool rub;
    bool creamWipe;
    int curDragID;
    int curTool;
    int curBag;
    /// <summary>
    /// One flag per eye for the tea-bag step; resetTeaBag checks only these two entries.
    /// </summary>
    bool[] isCleaned = new bool[2];
    int timerCount;
    void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        
        curTool = 0;     
        showTool();      
    }
    void showTool()
    {
        // Hides every tool and shows the current one, and sets rub again so the new tool follows
        // the pointer; the guide hand appears 0.8 seconds later.
        for (int i=0;i<tool.Length;i++)
        {
            tool[i].SetActive(false);
        }
        tool[curTool].SetActive(true);
        Plate.Play("In",true);
        rub = true;
        Invoke("showGuide", 0.8f);
        // The popup only appears for tool 2, and resetTeaBag hides it at the end.
        if (curTool == 2)
        {
            popup.popUp(0, 1, 0.75f);
        }
    }
    void showGuide()
    {
        if (curTool == 0)
        {
            hand.arrowhandAnim(tool[0], cream[5], 1.5f);
        }
        else if (curTool == 1)
        {
            hand.arrowhandAnim(tool[1], bigCut, 1.5f);
        }
        else if (curTool == 2)
        {
            hand.arrowhandAnim(tool[2], eye[0], 1.5f);
        }
        else if (curTool == 3)
        {
            hand.arrowhandAnim(tool[2], eye[0], 1.5f);
        }
    }
    public void beginToolDrag(GameObject obj)
    {
        hand.HideHand();
        // The ID is the integer before the first '-' in the object's name and decides how drag and
        // drop behave.
        curDragID = int.Parse(obj.name.Split('-')[0]);
        curObj = obj;
        if (curDragID == 0)
        {
            tool[0].SetSprite(ointSpr[1], 100, true);
            settingsMngr.PlayParticleSnd(4);
        }
        // For ID 3 the extra tea bag is moved instead of the grabbed object, and Pos is read after
        // the swap so the drop returns the bag.
        if (curDragID == 3)
            curObj = extraTea;
        Pos = curObj.GetPosition();
    }
    public void onDragTool()
    {
        // rub is cleared by resetTool, so once a step finishes further drags leave the tool in
        // place.
        if (rub)
            curObj.getMousePosition();
        if (curDragID == 0)
        {
            for (int i = 0; i < cream.Length; i++)
            {
                // Each cream spot still below full alpha and within 0.5 of ointHit gains 0.05 per
                // drag call, about 20 calls from 0 to full.
                if (cream[i].getAlpha() < 1f)
                {
                    dist = ointHit.getDistance(cream[i]);
                    if (dist < 0.5f)
                    {
                        loader.SetActive(true);
                        cream[i].setAlpha(cream[i].getAlpha() + 0.05f);
                        scaleVal = cream.getAlpha() / cream.Length;
                        bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                    }
                    resetTool();

                }
            }
        }
    }
    public void dropTool()
    {
        settingsMngr.StopSounds();
        if (curDragID == 0)
        {
            tool[0].SetSprite(ointSpr[0], 100, true);
        }
        else if (curDragID == 1)
        {
            // Dropping the band within 1.5 of the big cut shows it and forces scaleVal to 1, so
            // resetTool completes and advances curTool.
            dist = curObj.getDistance(bigCut);
            if (dist < 1.5f)
            {
                curObj.SetActive(false);
                settingsMngr.DropSnd();
                band.SetActive(true);
                scaleVal = 1;
                resetTool();
            }
        }
        else if (curDragID == 2)
        {
            // A drop within 3 of the face plays the eye animation, and resetEyeAnim ends it 2.5
            // seconds later.
            dist = curObj.getDistance(face);
            if (dist < 3f)
            {
                curObj.SetActive(false);
                eyeAnim.SetActive(true);
                settingsMngr.DropSnd();
                Invoke("resetEyeAnim", 2.5f);
            }
        }
        else if(curDragID==3)
        {
            for (int i=0;i<eye.Length;i++)
            {
                if (!isCleaned[i])
                {
                    // The first uncleaned eye within 1 unit gets a bag; curBag records it, and
                    // dragging stays disabled until resetTeaBag six seconds later.
                    dist = curObj.getDistance(eye[i]);
                    if (dist < 1f)
                    {
                        settingsMngr.DropSnd();
                        curObj.SetActive(false);
                        teaBag[i].SetActive(true);
                        curBag = i;
                        timer1.SetActive(true);
                        timer1.Play("TeaTimer", true);
                        tool[3].EnableDrag(false);
                        Invoke("resetTeaBag", 6f);
                    }
                }
                
            }
        }
       
        // Runs on every drop, hit or miss, so the dragged object always returns to where the drag
        // began.
        curObj.SetPosition(Pos);
    }
   
    void resetEyeAnim()
    {
        eyeAnim.SetActive(false);
        extraTea.SetActive(true);
        // Forcing progress to 1 makes resetTool finish this step and advance curTool to the
        // tea-bag step.
        scaleVal = 1;
        resetTool();
    }
    void resetTeaBag()
    {
        curObj.SetActive(true);
        tool[3].EnableDrag(true);
        timer1.SetActive(false);
        teaBag[curBag].SetActive(false);
        // The bag's eye is marked, and the level ends once both eyes are marked.
        isCleaned[curBag] = true;
        if(isCleaned[0] && isCleaned[1])
        {
            tool[3].EnableDrag(false);
            Plate.Play("Out", true);
            popup.popUp(1, 0, 0.75f);
            LevelEnd();
        }
    }
    void resetTool()
    {
        // Nothing happens until progress reaches 1, so calls during the ointment rub are harmless.
        if (scaleVal >= 1)
        {
            rub = false;
            scaleVal = 0;
         
            loader.SetActive(false);
            bar.transform.localScale = new Vector3(0.01f, 1, 1);
           
            curObj.transform.position = Pos;         
            curObj.SetActive(false);
           

            Plate.Play("Out", true);

            // Finishing the ointment does not advance curTool; the wipe phase begins instead, and
            // WipeCream moves on to tool 1.
            if (curDragID == 0 && curTool == 0)
            {
                cream.EnableDrag(true);
                arrow.SetActive(true);
                creamWipe = true;
            }
            else
            {
                curTool++;
                Invoke("showTool", 1f);
            }
        }
    }
    
    public void beginWipe()
    {
        settingsMngr.PlayParticleSnd(4);
    }
    public void endWipe()
    {
        settingsMngr.StopSounds();
    }
    /// <summary>
    /// n indexes both cream and cuts; each call fades both by 0.05, and n 7 also fades the big cut
    /// by 0.009.
    /// </summary>
    public void WipeCream(int n)
    {
        
        
        if (creamWipe)
        {
            arrow.SetActive(false);
            cream[n].setAlpha(cream[n].getAlpha() - 0.05f);
            cuts[n].setAlpha(cuts[n].getAlpha() - 0.05f);
            if(n==7)
                bigCut.setAlpha(bigCut.getAlpha() - 0.009f);
            loader.SetActive(true);
            scaleVal = cream.getAlpha() / cream.Length;
            // The fraction is inverted, so the bar fills as the cream fades.
            scaleVal = 1 - scaleVal;
            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
            if (scaleVal >= 1)
            {
                cream.EnableDrag(false);
                creamWipe = false;
                scaleVal = 0;
                loader.SetActive(false);

                curTool = 1;
                // This step change calls showTool directly, with no Invoke delay.
                showTool();
            }
        }
    }
    void LevelEnd()
    {
        // AD and moreBtn may be left unassigned, but nextBtn must be set.
        if (AD != null)      
            AD.SetActive(true);
        if (moreBtn != null)
            moreBtn.SetActive(true);
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
    }
}
