/*
 * Runs a nail decoration screen in one of two modes picked by LevelMode. In "NailDecor" mode the
 * user drags background, finger color and nail shape buttons onto modelParts, and ring or bangle
 * buttons onto ModelParts3. In "Finger" mode nail color, sticker and stone buttons go onto
 * modelParts and its modelpartsD overlays. Choices are written to static CommonManager fields,
 * which Start in the other mode reads back to rebuild the model, and scenes are switched by name.
 * The panel methods fill a page of buttons from sprite arrays and name each button by its index;
 * BeginDrag parses that name, and EndDrag or EndDrag3 applies the sprite when the drop lands on
 * the part for the open category.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class naildecor : MonoBehaviour
{
    private SettingsManager settingsMngr;
    public RewardDressup reward;
    public RewardDressup reward1;

    public GameObject[] panelBtns, panel3Btns, modelParts, ModelParts2, ModelParts3, modelpartsD, panel2Groups, panel3Groups, btns;
    public Sprite[] modelSpr, model3Spr, panelPropsSpr, panel3PropsSpr, nailColor, NailDesign, PlainNail, BGSpr, fingerSpr, NailColorspr, NailStickerSpr, NailStoneSpr, runObjSpr;
    public GameObject panel2, panel3, curObj, BG, Nail, FingerColor, ApplyBtn, DoneBtn, NextBtn, runObj, closeBtn, closeBtn2;
    public ParticleSystem rewPart;

    /// <summary>
    /// Drag ids are panel button indexes: category times 5 plus the slot in NailDecor mode, and
    /// category times 10 plus the slot in Finger mode.
    /// </summary>
    public int curDragID, modelPartId, NailId, BGId, FingerColorID, NailcolorID, NailStickerID, NailStonesID;
    public string LevelMode;

    /// <summary>
    /// The dragged object's starting position, restored at the end of EndDrag and EndDrag3.
    /// </summary>
    Vector3 pos;
    float dist;
    bool Isfirst;
    // Start is called before the first frame update

    void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();

        if (LevelMode == "Finger")
        {
            if (CommonManager.IsFingerDeco == true)
            {
                // The stored ids are NailDecor drag ids, so subtracting each category's first
                // index gives a sprite index: finger colors 5 to 9 become 0 to 4, and nail shapes
                // 10 to 14 become 0 to 4.
                FingerColorID = CommonManager.fingerColorID - 5;
                CommonManager.handColorId = FingerColorID;
                BGId = CommonManager.BGID;
                NailId = CommonManager.NailID - 10;
                CommonManager.shapeId = NailId;

                BG.SetSprite(BGSpr[BGId]);
                Nail.SetSprite(PlainNail[NailId]);
                modelParts[0].SetSprite(PlainNail[NailId]);
                modelpartsD[0].SetSprite(PlainNail[NailId]);
                modelParts[1].SetSprite(NailDesign[NailId * 10]);
                modelpartsD[1].SetSprite(NailDesign[NailId * 10]);
                FingerColor.SetSprite(fingerSpr[FingerColorID]);
            }
            modelParts[1].SetActive(false);
            modelpartsD[1].SetActive(false);
            int j = 0;
            // Each nail shape owns ten consecutive entries in nailColor and in NailDesign.
            // Example: NailId 2 fills modelSpr 0 to 9 from nailColor 20 to 29, and modelSpr 10 to
            // 19 from NailDesign 20 to 29.
            for (int i = 0; i <= 9; i++)
            {
                modelSpr[i] = nailColor[NailId * 10 + i];
            }
            for (int i = 10; i <= 19; i++)
            {
                modelSpr[i] = NailDesign[NailId * 10 + j];
                 j++;
            }
        }

        if (LevelMode == "NailDecor" && CommonManager.IsNailDeco == true)
        {
            NailcolorID = CommonManager.NailColor;
            NailStickerID = CommonManager.NailSticker;
            // Stones come from Finger-mode category 2, drag ids 20 to 29, hence the minus 20.
            // Sticker ids stay at 10 to 19 and index NailStickerSpr directly.
            NailStonesID = CommonManager.NailStones - 20;

            if (CommonManager.isNailSticker == true)
                ModelParts2[1].SetSprite(NailStickerSpr[NailStickerID]);
            else
                ModelParts2[0].SetSprite(NailColorspr[CommonManager.shapeId * 10 + NailcolorID]);

            if (CommonManager.isStone == true)
                ModelParts2[2].SetSprite(NailStoneSpr[NailStonesID]);

            // Here fingerColorID and NailID are raw drag ids, matching how EndDrag indexes
            // modelSpr in this mode.
            modelParts[1].SetSprite(modelSpr[CommonManager.fingerColorID]);
            modelParts[2].SetSprite(modelSpr[CommonManager.NailID], 100, false);

            if (CommonManager.isRing == true)
                ModelParts3[0].SetSprite(CommonManager.RingNail[0]);
            if (CommonManager.isBangle == true)
                ModelParts3[1].SetSprite(CommonManager.RingNail[1]);

            DoneBtn.SetActive(true);
        }
        // Runs after the Finger-mode copy loops, so empty panel slots receive the sprites for the
        // chosen shape.
        setDefaultSprite();

    }
    /// <summary>
    /// Only null slots are filled, so sprites assigned in the Inspector are kept. panelPropsSpr
    /// must be at least as long as modelSpr, and panel3PropsSpr must have at least 20 entries in
    /// NailDecor mode.
    /// </summary>
    public void setDefaultSprite()
    {
        for (int i = 0; i < modelSpr.Length; i++)
        {
            if (panelPropsSpr[i] == null) 
                panelPropsSpr[i] = modelSpr[i];
            if (i < 20 && LevelMode == "NailDecor" && panel3PropsSpr[i] == null)
                panel3PropsSpr[i] = model3Spr[i];
        }
    }
    public void showPanel2props(int n)
    {
        settingsMngr.BtnClickSnd();
        panel2.SetActive(true);

        if (LevelMode == "NailDecor")
            panel3.SetActive(false);

        if (LevelMode == "NailDecor")
        {
            // This mode shows five buttons per page. Example: n = 1 shows panelPropsSpr 5 to 9 and
            // names the buttons "5" to "9", the names BeginDrag parses.
            for (int i = 0; i < 5; i++)
            {
             if (n == 2)
                {
                    panelBtns[i].SetSprite(panelPropsSpr[n * 5 + i], 100);
                    panelBtns[i].GetComponent<Outline>().enabled = false;
                }
            else if (n == 0)
                {
                    panelBtns[i].SetSprite(panelPropsSpr[n * 5 + i], 10);
                    panelBtns[i].GetComponent<Outline>().enabled = true;
                }
            else
                {
                    panelBtns[i].SetSprite(panelPropsSpr[n * 5 + i], 20);
                    panelBtns[i].GetComponent<Outline>().enabled = false;
                }
                panelBtns[i].name = (n * 5 + i).ToString();
            }
        }

        if (LevelMode == "Finger")
        {
            // Both close buttons are hidden first so that switching category clears the other one;
            // category 1 shows closeBtn and category 2 shows closeBtn2.
            closeBtn.SetActive(false);
            closeBtn2.SetActive(false);
        for (int i = 0; i < 10; i++)
            {
                if (n == 2 || n == 0)
                       panelBtns[i].SetSprite(panelPropsSpr[n * 10 + i], 85);
                else
                {
                    panelBtns[i].SetSprite(panelPropsSpr[n * 10 + i], 20);
                    closeBtn.SetActive(true);
                }

                if (n == 2)
                    closeBtn2.SetActive(true);

                panelBtns[i].name = (n * 10 + i).ToString();
            }
        }
        // Each open returns to the first page. modelPartId records the category, so EndDrag
        // accepts drops only on the matching part.
        panel2Groups[0].SetActive(true);
        panel2Groups[1].SetActive(false);
        modelPartId = n;
        // RewardCheck re-places the lock overlays over the buttons just refreshed.
        reward.RewardCheck();
    }
      
    public void ShowPanel3Props(int c)
    {
        settingsMngr.BtnClickSnd();
        panel3.SetActive(true);
        panel2.SetActive(false);


        for (int i = 0; i < 10; i++)
        {
            if (c == 0)
                panel3Btns[i].SetSprite(panel3PropsSpr[c * 10 + i]);
            else
                panel3Btns[i].SetSprite(panel3PropsSpr[c * 10 + i], 45);

            panel3Btns[i].name = (c * 10 + i).ToString();
        }
        panel3Groups[0].SetActive(true);
        panel3Groups[1].SetActive(false);
        // modelPartId is shared with panel 2, so opening this panel changes which part EndDrag
        // accepts. In EndDrag3, 0 is the ring slot and 1 the bangle slot.
        modelPartId = c;

        reward1.RewardCheck();
    }
    public void nextprvbtn(int a)
    {
        settingsMngr.BtnClickSnd();

        // A value of 1 shows the second page; any other value shows the first.
        if (a == 1)
        {
            panel2Groups[0].SetActive(false);
            panel2Groups[1].SetActive(true);
        }
        else
        {
            panel2Groups[1].SetActive(false);
            panel2Groups[0].SetActive(true);
        }
        reward.RewardCheck();
    }
    public void nextprvbtn3(int a)
    {
        settingsMngr.BtnClickSnd();

        if (a == 1)
        {
            panel3Groups[0].SetActive(false);
            panel3Groups[1].SetActive(true);
        }
        else
        {
            panel3Groups[1].SetActive(false);
            panel3Groups[0].SetActive(true);
        }
        reward1.RewardCheck();
    }
    public void BeginDrag(GameObject obj)
    {
        curObj = obj;
        curDragID = int.Parse(curObj.name);
        // Finger-mode category 0 drags the runObj proxy, set to the runObjSpr sprite at the drag
        // id, instead of the button itself.
        if(LevelMode=="Finger" && modelPartId==0)
        {
            curObj = runObj;
            runObj.SetSprite(runObjSpr[curDragID]);
        }
        pos = curObj.GetPosition();
    }
    public void OnDrag()
    {
        curObj.getMousePosition();
    }
    public void EndDrag()
    {
        if (LevelMode == "NailDecor")
        {
            for (int i = 0; i < modelParts.Length; i++)
            {
                dist = curObj.getDistance(modelParts[i]);
                // Sound and particle play for any part within 4 units, but the sprite and the
                // CommonManager ids change only when i equals modelPartId; break stops at the
                // first such part.
                if (dist < 4f)
                {
                    settingsMngr.RevealSnd();
                    rewPart.gameObject.SetPosition(modelParts[i].GetPosition());
                    rewPart.Play();

                    if (modelPartId == i)
                    {
                        CommonManager.IsFingerDeco = true;

                        if (modelPartId == 0)
                            CommonManager.BGID = curDragID;
                        else if (modelPartId == 1)
                            CommonManager.fingerColorID = curDragID;
                        else if (modelPartId == 2)
                            CommonManager.NailID = curDragID;
                        modelParts[i].SetSprite(modelSpr[curDragID]);
                        break;
                    }
                }
            }
        }
        if (LevelMode == "Finger")
        {
            for (int i = 0; i < modelParts.Length; i++)
            {
                dist = curObj.getDistance(modelParts[i]);
                if (dist < 4f && modelPartId == i)
                {
                    CommonManager.IsNailDeco = true;
                    settingsMngr.RevealSnd();

                    rewPart.gameObject.SetPosition(modelpartsD[1].GetPosition());
                    rewPart.Play();

                    // Isfirst becomes true only on the first sticker drop, so until then a color
                    // drop also paints modelpartsD[1].
                    if (modelPartId == 0 && Isfirst == false)
                        modelpartsD[1].SetSprite(modelSpr[curDragID], 100, false);

                    if (modelPartId == 0)
                        CommonManager.NailColor = curDragID;
                    else if (modelPartId == 1)
                    {
                        CommonManager.NailSticker = curDragID;
                        CommonManager.isNailSticker = true;
                    }
                    else if (modelPartId == 2)
                    {
                        CommonManager.NailStones = curDragID;
                        CommonManager.isStone = true;
                    }
                    if (modelPartId == 0 || modelPartId == 1)
                    {
                        if (modelPartId == 0)
                            Nail.SetActive(false);

                        // The old overlay sprite moves down to modelParts[i], and the new one
                        // plays the "fillin" animation over it, so each change animates on top of
                        // the previous layer.
                        modelParts[i].SetSprite(modelpartsD[i].GetSprite());
                        modelpartsD[i].SetSprite(modelSpr[curDragID]);
                        modelpartsD[i].Play("fillin", true);

                        if (modelPartId == 1 && Isfirst == false)
                        {
                            Isfirst = true;
                            modelParts[i].SetActive(false);
                        }
                    }
                    else { 
                        modelParts[i].SetSprite(modelSpr[curDragID]);
                    }
                    break;
                }
            }
            // ApplyBtn appears once modelParts[0] is active, and this check runs even when no part
            // matched.
            if (modelParts[0].activeSelf)
                ApplyBtn.SetActive(true);
        }
        // Returns the dragged object, or runObj, to where BeginDrag found it.
        curObj.SetPosition(pos);
    }
    public void EndDrag3()
    {
        if (LevelMode == "NailDecor")
        {
            for (int i = 0; i < ModelParts3.Length; i++)
            {
                dist = curObj.getDistance(ModelParts3[i]);
                // Uses a 5-unit radius. The chosen sprite is kept in CommonManager.RingNail so
                // that NailDecor-mode Start can restore it.
                if (dist < 5f && modelPartId==i)
                {
                    if (modelPartId == 0)
                    {
                        CommonManager.isRing = true;
                        CommonManager.RingNail[0] = model3Spr[curDragID];
                    }
                    if (modelPartId == 1)
                    {
                        CommonManager.isBangle = true;
                        CommonManager.RingNail[1] = model3Spr[curDragID];
                    }
                    settingsMngr.RevealSnd();

                    rewPart.gameObject.SetPosition(ModelParts3[i].GetPosition());
                    rewPart.Play();

                    ModelParts3[i].SetSprite(model3Spr[curDragID]);
                    break;
                }  
            }
        }
        curObj.SetPosition(pos);
    }
    public void nailDecBtn()
    {
        settingsMngr.BtnClickSnd();
        SceneManager.LoadScene("SingleNail");
    }
    public void ApplyAll()
    {
        settingsMngr.BtnClickSnd();
        SceneManager.LoadScene("naildeco");
    }
    public void closeStone()
    {
        settingsMngr.BtnClickSnd();
        // Clearing the flag makes the next NailDecor-mode Start skip the stone layer. closeSticker
        // does the same for the sticker, which makes Start fall back to the colored nail.
        CommonManager.isStone = false;
        modelParts[2].SetActive(false);
    }
    public void closeSticker()
    {
        settingsMngr.BtnClickSnd();
        CommonManager.isNailSticker = false;
        modelParts[1].SetActive(false);
        modelpartsD[1].SetActive(false);
    }
    /// <summary>
    /// Resets every flag that Start reads, so both modes start from defaults; the stored
    /// CommonManager ids are not read while their flags are false.
    /// </summary>
    public void FromDone()
    {
        CommonManager.IsFingerDeco = false;
        CommonManager.IsNailDeco = false;
        CommonManager.isRing = false;
        CommonManager.isBangle = false;
        CommonManager.isNailSticker = false;
        CommonManager.isStone = false;

    }
}
