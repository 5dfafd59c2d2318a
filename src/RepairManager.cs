/*
 * Runs a four-task repair level. Two seconds after Start, StartDamage shows the dust, swaps in the
 * broken chair, plays every burst particle and enables dragging; one second later BoardIn plays
 * the board's "In" animation and shows the arrows. openPopup opens a task panel, and each close
 * method marks its slot in isCleaned and calls checkEnd. Slots 0 to 3 are speaker, cut dust, floor
 * and chair, and Btns and Arrows must follow that order.
 */
using UnityEngine;

public class RepairManager : MonoBehaviour
{
    private SettingsManager settingsMngr;
    public GameObject[] popupPanels, Btns, Arrows;
    public ParticleSystem[] Bust;
    public GameObject AD, moreBtn, nextBtn;
    public GameObject speakerDust,Board, cutDust,floorDust,chairBroken,chairNew;
    private bool[] isCleaned= new bool[4];
    // Start is called before the first frame update
    void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        // Invoke finds the method by its name, so renaming StartDamage or BoardIn without changing
        // these strings means they are never called.
        Invoke("StartDamage",2f);
    }
    void StartDamage()
    {
        speakerDust.SetActive(true);
        cutDust.SetActive(true);
        floorDust.SetActive(true);
        Btns.EnableDrag(true);
        chairBroken.SetActive(true);
        chairNew.SetActive(false);
        for (int i = 0; i < Bust.Length; i++)
        {
            Bust[i].Play();
        }   
        Invoke("BoardIn",1f);      
    }
    void BoardIn()
    {
        Board.Play("In", true);
            for (int i = 0; i < Arrows.Length; i++)
                Arrows[i].SetActive(true);
    }
    public void openPopup(int n)
    {
        popupPanels[n].SetActive(true);
        // Dragging and arrows stay off while a popup is open; checkEnd turns them back on for
        // unfinished tasks once the popup's close method runs.
        Btns.EnableDrag(false); 
        for (int i = 0; i < Arrows.Length; i++)
            Arrows[i].SetActive(false);
    }
    public void closeSpeaker()
    {
        isCleaned[0] = true;
        Btns[0].SetActive(false);
        speakerDust.SetActive(false); 
        checkEnd();
    }
    public void closeUmberlla()
    {
        isCleaned[1] = true;
        Btns[1].SetActive(false);
        cutDust.SetActive(false);
        checkEnd();
    }
    public void closeFloor()
    {
        isCleaned[2] = true;
        Btns[2].SetActive(false);
        floorDust.SetActive(false);
        checkEnd();
    }
    public void closeChair()
    {
        isCleaned[3] = true;
        Btns[3].SetActive(false);
        chairBroken.SetActive(false);
        chairNew.SetActive(true);
        checkEnd();
    }
    private void checkEnd()
    {
        int t = 0;
        // isCleaned has 4 entries and the level ends only once t counts them all, so Arrows needs
        // exactly 4 entries for the level to finish.
        for (int i = 0; i < Arrows.Length; i++)
        {
            if (isCleaned[i] == false)
            {
                Arrows[i].SetActive(true);
                Btns[i].EnableDrag(true);
            }
            else
                t++;
        }
        // Example: with slots 0, 1 and 3 cleaned, t is 3 and slot 2 gets its arrow and drag back;
        // only the fourth close reaches 4.
        if(t>= isCleaned.Length)
        {
            Board.Play("Out", true);
            LevelEnd();
        }
    }
    public void LevelEnd()
    {
        if (AD != null)
            AD.SetActive(true);
        if (moreBtn != null)
            moreBtn.SetActive(true);
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
    }
}
