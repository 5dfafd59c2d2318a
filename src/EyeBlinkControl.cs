/*
 * Plays a blink on a UI Image. After a random 2–3 s wait it shows sprites 0, 1, 2, 1, 0 of the
 * chosen set, hides the image again and repeats. myId picks one of four sprite sets and, when
 * positions are given, where the object sits; ids outside 0–3 keep curSprs as it is. The loop runs
 * only when isScriptControl is set, starting in OnEnable and stopping in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EyeBlinkControl : MonoBehaviour
{
    public bool isScriptControl;
    public int myId;
    public GameObject[] myPos;
    public Sprite[] curSprs, sprs1, sprs2, sprs3, sprs4;

    Image myImg;
    // Start is called before the first frame update
    void Start()
    {
        myImg = GetComponent<Image>();

        if (myId == 0) { curSprs = sprs1; }
        else if(myId == 1) { curSprs = sprs2; }
        else if(myId == 2) { curSprs = sprs3; }
        else if(myId == 3) { curSprs = sprs4; }

        if(myPos.Length > 0)
        {
            gameObject.SetPosition(myPos[myId]);
        }
    }

    /// <summary>
    /// One blink lasts 0.55 s after the delay (0.1+0.1+0.2+0.1+0.05), and each set needs at least
    /// three sprites. It restarts itself until OnDisable stops it.
    /// </summary>
    IEnumerator StartEyeBlink(float delay)
    {
        yield return new WaitForSeconds(delay);
        myImg.enabled = true;
        myImg.gameObject.SetSprite(curSprs[0]);
        yield return new WaitForSeconds(0.1f);
        myImg.gameObject.SetSprite(curSprs[1]);
        yield return new WaitForSeconds(0.1f);
        myImg.gameObject.SetSprite(curSprs[2]);
        yield return new WaitForSeconds(0.2f);
        myImg.gameObject.SetSprite(curSprs[1]);
        yield return new WaitForSeconds(0.1f);
        myImg.gameObject.SetSprite(curSprs[0]);
        yield return new WaitForSeconds(0.05f);
        myImg.enabled = false;

        StartCoroutine(StartEyeBlink(Random.Range(2f, 3f)));
    }

    private void OnEnable()
    {
        if (isScriptControl)
        {
            // OnEnable runs before Start, but the first sprite change waits at least 2 s, by which
            // time Start has set myImg.
            StartCoroutine(StartEyeBlink(Random.Range(2f, 3f)));
        }
    }

    private void OnDisable()
    {
        if (isScriptControl)
        {
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Changes only the sprite set, which takes effect on the next blink; the position set in Start
    /// is not moved.
    /// </summary>
    public void setSprite(int n) {
        myId = n;
        if(myId == 0) { curSprs = sprs1; }
        else if(myId == 1) { curSprs = sprs2; }
        else if(myId == 2) { curSprs = sprs3; }
        else if(myId == 3) { curSprs = sprs4; }
    }
}
