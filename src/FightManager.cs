/*
 * Runs a two-stage level. In the first stage the player drops a balloon shape on a knob, then
 * presses the wheel to fill it over three steps and presses it again to start the second stage. In
 * that stage characters are set moving at random, and each one the player hits while it is moving
 * gets a pillow thrown at it. The shape chosen in the first stage picks the pillow sprites used in
 * the second. Ten hits fill the loader bar, stop every character and show the end buttons.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightManager : MonoBehaviour {

    SettingsManager settingMngr;
    public GameObject moreBtn, arrow, hand, hAd;
    public GameObject endPos, loader, bar;
    public GameObject[] nextBtn, charBtns, charPillowes, playerPillowes,  Pillowes, charPillowPos, parentObj;
    public Animator[] charACs;
    public ParticleSystem[] charPillowParticls, playerPillowParticles;
    public Sprite[] charPillowesSprs ;
    /// <summary>
    /// isMoving marks characters whose animation runs and who can be hit; isCharHit marks
    /// characters already hit, which stop throwing pillows.
    /// </summary>
    public bool[] isCharHit = new bool[4];
    public bool[] isMoving;
    public int[] randCharIds;
    public GameObject wheel , knob, arrow1, basket;
    public GameObject panel2, pillowEndPos;
    public GameObject balloonMain, fillSet;
    public Sprite[] balloonFillSpr;
    public GameObject RunObj;
    bool isOn;
    float dist;
    GameObject curObj;
    Vector3 Pos;
    int curDragID, curStep;
    public int shapeID;
    public GameObject[] basketBalloon;
    int curHitId, count;
    int maxCount = 10;

	// Use this for initialization
	void Start () {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        isMoving = new bool[charACs.Length];
        randCharIds = new int[charACs.Length];
        randCharIds.GenerateRandArray(randCharIds.Length);
    }


    public void beginDragBalloon(GameObject obj)
    {
        hand.HideHand();
        // The text of the balloon's name before the first '-' is read as its shape id.
        curDragID = int.Parse(obj.name.Split('-')[0]);
        curObj = obj;
        Pos = curObj.GetPosition();
    }
    public void onDragBalloon()
    {
        curObj.getMousePosition();
    }
    public void DropBalloon()
    {
        dist = curObj.getDistance(knob);
        // Only a drop within 2 units of the knob picks the shape; either way the balloon returns
        // to where the drag began.
        if (dist < 2f)
        {
            wheel.EnableDrag(true);
            arrow1.SetActive(true);
            shapeID = curDragID;
            setPlayerBalloon();
            balloonMain.SetActive(true);
            settingMngr.RevealSnd();
            // Each shape has three fill sprites, at shapeID * 3 plus the fill step; shape 2 uses
            // sprites 6, 7 and 8.
            balloonMain.SetSprite(balloonFillSpr[shapeID * 3 + curStep],100,true);
        }
        curObj.SetPosition(Pos);
    }
    void setPlayerBalloon()
    {
        for (int i = 0; i < basketBalloon.Length; i++)
        {
            // Each shape has five pillow sprites, at shapeID * 5 up to shapeID * 5 + 4; with shape
            // 2 the basket shows sprites 10 to 14.
            basketBalloon[i].SetSprite(charPillowesSprs[shapeID * 5 + i], 100, true);
        }
    }
    public void StartFill()
    {
        arrow1.SetActive(false);
        wheel.EnableDrag(false);
        settingMngr.DropSnd();
        // The first press starts filling; the wheel is locked during filling and re-enabled by
        // FillBalloon, so a later press goes to the second stage.
        if (!isOn)
        {
            isOn = true;
            wheel.Play("On", true);
            InvokeRepeating("FillBalloon",1,1);
            settingMngr.PlayParticleSnd(10);
        }
        else
        {
            wheel.Play("Off", true);
            basket.SetActive(true);
            fillSet.SetActive(false);
            // Every 2 seconds, after 0.5 seconds, a random character is tried; if it is already
            // moving, that tick does nothing.
            InvokeRepeating("ChooseGaterToAnim", 0.5f, 2);
        }

    }
    void FillBalloon()
    {
        // Steps 1 and 2 change the sprite one second apart, and the third call stops the
        // repetition.
        if (curStep < 2)
        {
            curStep++;
            balloonMain.SetSprite(balloonFillSpr[shapeID * 3 + curStep], 100, true);
        }
        else
        {
            settingMngr.StopSounds();
            CancelInvoke("FillBalloon");
            arrow1.SetActive(true);
            wheel.EnableDrag(true);

        }
    }


    void ChooseGaterToAnim()
    {
        int ind = Random.Range(0, charACs.Length);
        if (!isMoving[ind])
        {
            isMoving[ind] = true;
            charACs[ind].enabled = true;
            charACs[ind].Play("CharAnimY", 0, 0);
        }
    }
    
    /// <summary>
    /// Only a moving character counts. Each hit grows the bar to 0.1 per hit so far, so maxCount 10
    /// fills it to 1.0, even when a hit comes while the last one's growth still runs.
    /// </summary>
    public void HeadHitControl(int n)
    {
        if (isMoving[n])
        {
            count++;
            isMoving[n] = false;
            charACs[n].enabled = false;
            curHitId = n;
            loader.SetActive(true);
            bar.scaleTo(count * 0.1f, 1f, 1f, 0.5f);
            charBtns[n].EnableDrag(false);
            isCharHit[n] = true;

            // The player's pillow uses one of the five sprites of the chosen shape and starts 130
            // right and 160 above the hit character.
            playerPillowes[n].SetSprite(charPillowesSprs[shapeID *5 + Random.Range(0,5)], 100, true);
            playerPillowes[n].SetPosition(charBtns[n]);
            RectTransform rt = playerPillowes[n].GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x + 130f, rt.anchoredPosition.y + 160);
            playerPillowes[n].SetActive(true);
            playerPillowes[n].SetScale(1, 1, 1);
            // Reset is the callback named for the end of this move, and it gets the character
            // index.
            playerPillowes[n].moveTo(endPos, charBtns[n], 0.5f, gameObject, "Reset", n);
            playerPillowes[n].scaleTo(0.3f, 0.3f, 0.3f, 0.5f);
        }
        
    }
    void Reset(int n)
    {
        settingMngr.PlayAtOnce(2);
        charPillowParticls[n].gameObject.SetPosition(charBtns[n]);
        charPillowParticls[n].Emit(100);
        playerPillowes[n].SetScale(1, 1, 1);
        iTween.Stop(playerPillowes[n]);
        playerPillowes[n].SetActive(false);
        // The character starts moving again one second later, unless the level ends then.
        StartCoroutine(EnableMove(n));
    }
    IEnumerator EnableMove(int n)
    {
        yield return new WaitForSeconds(1);
        isMoving[n] = true;
        charACs[n].enabled = true;
        // CancelInvoke with no name stops every repeating call on this component, including
        // ChooseGaterToAnim.
        if (count >= maxCount)
        {
            print("Finish");
            loader.SetActive(false);
            CancelInvoke();
            for (int i = 0; i < charACs.Length; i++)
            {
                charACs[i].enabled = false;
                charBtns[i].EnableDrag(false);
            }
            levelEnd();
        }
    }
    public void CharPillowAnimStart(int n)
    {
        // A character that has been hit throws no more pillows, and this pillow may use any sprite
        // in charPillowesSprs, not only the chosen shape's.
        if (!isCharHit[n])
        {
            int rand = Random.Range(0, charPillowesSprs.Length);
            print(n);
            print(charPillowes[n].GetScale());
            charPillowes[n].SetSprite(charPillowesSprs[rand], 100, true);
            // ResetCharPillow, named as this move's callback, hides the pillow and puts it back at
            // its start point.
            charPillowes[n].moveTo(charPillowes[n], endPos, 1, gameObject, "ResetCharPillow", n);
            charPillowes[n].scaleTo(1, 1, 1, 1);
        }

    }
    void ResetCharPillow(int n)
    {
        charPillowes[n].SetScale(0, 0, 0);
        iTween.Stop(charPillowes[n]);
        charPillowes[n].SetActive(false);
        charPillowes[n].SetPosition(charPillowPos[n]);
    }
    /// <summary>
    /// Works like ResetCharPillow for the player's pillow, sending it back to the character's
    /// pillow start point.
    /// </summary>
    void ResetPlayerPillow(int n)
    {
        playerPillowes[n].SetScale(0, 0, 0);
        iTween.Stop(playerPillowes[n]);
        playerPillowes[n].SetActive(false);
        playerPillowes[n].SetPosition(charPillowPos[n]);
    }
    void levelEnd()
    {
        nextBtn[0].SetActive(true);
        moreBtn.SetActive(true);

        if (hAd != null)
        {
            hAd.SetActive(true);
        }
        settingMngr.LevelFinishSnd();
    }
}
