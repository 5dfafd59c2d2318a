/*
 * Runs a three-stage floor repair in which the player drills out broken tiles, fills cement spots
 * with plaster, then drops replacement tiles onto their floor slots. checkDrillEnd hands the
 * driller's stage to the plaster, and checkPlasterEnd hands that stage to the tiles. The begin,
 * drag and drop methods share curObj, its start position Pos and curDragID. After three tiles
 * land, ClosePopup raises closePopup one second later and deactivates this object.
 */
using UnityEngine;
using UnityEngine.Events;

public class FloorRepair : MonoBehaviour
{
    public GameObject[] brokenTile;
    public GameObject[] cementTitle;
    public GameObject[] tiles;
    public GameObject[] tilesOnFloor;
    public GameObject driller;
    public GameObject dHit;
    public GameObject hand;
    public GameObject tileBreak;
    public GameObject plaster;
    public GameObject pHit;
    public ParticleSystem[] burstTitle;
    /// <summary>
    /// Scratch distance reused by every drag check; curObj and Pos are set by the begin methods and
    /// restored by the drop and end checks.
    /// </summary>
    float dist;
    GameObject curObj;
    Vector3 Pos;
    int curDragID;
    int tileCount;

    SettingsManager settingsMngr;
    public UnityEvent closePopup;
    void Start()
    {
        // GameObject.Find returns null when no object is named "SettingPanel", so GetComponent
        // then throws and Start stops.
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();

        // Replacement tiles and plaster get scale 0 here, and only the driller is offered, until
        // their stages start.
        for (int i=0;i<tiles.Length;i++)
        {
            tiles[i].SetScale(0);
        }
        plaster.SetScale(0);
        driller.popUp(0, 1, 0.75f);
        driller.EnableDrag(true);
        hand.arrowhandAnim(driller, brokenTile[0], 1.5f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void beginDriller(GameObject obj)
    {
        hand.HideHand();
        // The ID is the integer before the first '-' in the name, so "0-Drill" gives 0; a name
        // without a leading integer makes int.Parse throw.
        curDragID = int.Parse(obj.name.Split('-')[0]);
        curObj = obj;
        Pos = curObj.GetPosition();
        if (curDragID == 0)
        {
            settingsMngr.PlayParticleSnd(7);
        }
       
    }
    public void dragDriller()
    {
        curObj.getMousePosition();

        // This runs on every drag call, so one stroke can break several tiles; the activeSelf
        // check keeps a tile from breaking twice.
        for (int i = 0; i < brokenTile.Length; i++)
        {
            dist = brokenTile[i].getDistance(dHit);
            if (dist < 0.5f && brokenTile[i].activeSelf)
            {
               
                settingsMngr.PlayAtOnce(8);
                brokenTile[i].SetActive(false);
                tileBreak.SetPosition(brokenTile[i]);
                burstTitle[0].Emit(1);
                burstTitle[1].Emit(1);
                burstTitle[2].Emit(1);
                
                // The end check runs on every break, so the stage finishes in the middle of the
                // drag that breaks the last tile.
                checkDrillEnd();
                
            }
           
        }
        
    }
    public void dropDriller()
    {
       
        settingsMngr.StopSounds();

        // Dropping never leaves the driller where it was released; it snaps back to where the drag
        // began.
        curObj.SetPosition(Pos);
       
    }
    void checkDrillEnd()
    {
        int val = 0;
        // Counts broken tiles; the stage ends once eight are broken, whatever the array length.
        for (int i = 0; i < brokenTile.Length; i++)
        {
            if (!brokenTile[i].activeSelf)
            {
                val++;
            }
        }
       
        if (val >= 8)
        {
            
            curObj.SetPosition(Pos);
            // Dragging is turned off so later drag events cannot keep breaking tiles or re-trigger
            // this stage change.
            driller.EnableDrag(false);
            
          
            hand.arrowhandAnim(plaster, brokenTile[0], 1.5f);

            driller.popUp(1, 0, 0.75f);
            plaster.popUp(0, 1, 0.75f);
            plaster.EnableDrag(true);
        }
    }
    public void dragPlaster()
    {
        curObj.getMousePosition();
      
        for (int i = 0; i < cementTitle.Length; i++)
        {
            dist = cementTitle[i].getDistance(pHit);
            // Only hidden cement spots within 0.7 of pHit are revealed, so each spot is counted
            // once by checkPlasterEnd.
            if (dist < 0.7f && cementTitle[i].activeSelf == false)
            {

                settingsMngr.DropSnd();
                cementTitle[i].SetActive(true);
                cementTitle[i].popUp(0, 1, 1f);
                checkPlasterEnd();
            }

        }
    }
    public void dropPlaster()
    {
        curObj.SetPosition(Pos);
    }
    void checkPlasterEnd()
    {
        int val = 0;
        // Counts visible cement spots; eight are needed before the tiles are offered.
        for (int i = 0; i < cementTitle.Length; i++)
        {
            if (cementTitle[i].activeSelf)
            {
                val++;
            }
        }
        if (val >= 8)
        {
            curObj.SetPosition(Pos);
            plaster.EnableDrag(false);
           
            plaster.popUp(1, 0, 0.75f);

            for (int i=0;i<tiles.Length;i++)
            {
                // Tiles are popped up to 0.6 rather than 1.
                tiles[i].popUp(0,0.6f,0.75f);
            }
            hand.arrowhandAnim(tiles[0], brokenTile[1], 1.5f);

        }
    }
    public void beginTile(GameObject obj)
    {
        hand.HideHand();
        // curDragID indexes tilesOnFloor in dropTile and selects which cement spots the tile
        // covers.
        curDragID = int.Parse(obj.name.Split('-')[0]);
        curObj = obj;
        Pos = curObj.GetPosition();
    }
    public void dragTile()
    {
        curObj.getMousePosition();
    }
    public void dropTile()
    {
        // A tile lands only within 2 units of its own slot; for ID 1 that slot shows and cement
        // spots 3, 4 and 5 hide.
        dist = curObj.getDistance(tilesOnFloor[curDragID]);
        if (dist < 2f)
        {
            tilesOnFloor[curDragID].SetActive(true);

            tileCount++;
            settingsMngr.RevealSnd();
            curObj.SetActive(false);

            if (curDragID == 0)
            {
                cementTitle[0].SetActive(false);
                cementTitle[1].SetActive(false);
                cementTitle[2].SetActive(false);
            }
            else if (curDragID == 1)
            {
                cementTitle[3].SetActive(false);
                cementTitle[4].SetActive(false);
                cementTitle[5].SetActive(false);
            }
            else if (curDragID == 2)
            {
                cementTitle[6].SetActive(false);
                cementTitle[7].SetActive(false);
            }
        }

        // The dragged object returns to its start position even after a successful drop, where it
        // is already hidden.
        curObj.SetPosition(Pos);

        if (tileCount >= 3)
        {
            // Resetting the count keeps a later drop from scheduling ClosePopup a second time;
            // Invoke finds the method by its string name.
            tileCount = 0;
            Invoke("ClosePopup", 1f);
        }
    }
    void ClosePopup()
    {
        settingsMngr.RevealSnd();
        closePopup.Invoke();
        this.gameObject.SetActive(false);
    }
}
