/*
 * Runs a shopping level in which items are asked for one at a time through the dream popup. The
 * asked item must be dragged onto the trolley. A correct drop puts a copy in the trolley, adds its
 * stored price and either asks for the next item or, after NoOfItemsToBuy, enables the machine and
 * fires onFinishedPurchase. Prices are kept in PlayerPrefs under ItemName, "Price" and the item
 * index. If CommonManager.isPaid is already true at Start, shopping is skipped. The printer bill
 * must then be dragged to Girl, which sends her out and shows the end buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PurchaseManager : MonoBehaviour {
	private SettingsManager settingsMngr;
	public List<GameObject> purchaseItems = new List<GameObject>();

	//Variables
	public float  HitValue = 2f;
	public float  TrolleyItemSize = 30f;
	public bool isBgMove = true;
	public bool PurchaseInitOnStart = true;
	public bool isCharAvailable = true;
	public bool withPriceTag = true;
	public bool isPopupPurchase = true;

	public float minValue;
	public float MaxValue;

	public string exception;
	public string ItemName = "Dress";

	public GameObject AD;
	public GameObject moreBtn;
	public GameObject nextBtn;
	public GameObject basket;
	public GameObject arrow1;
	public GameObject machine;
	public GameObject printer;
	public GameObject hand;

	public GameObject BG;
	public GameObject leftBtn;
	public GameObject rightBtn;
	public GameObject Trolley;
	public GameObject Girl;

	public GameObject charStartPos;
	public GameObject charMidPos;
	public GameObject charEndPos;

	public GameObject PurchaseItemsGroup;
	public GameObject dreamPopup;
	public GameObject dreamItem;
	public GameObject priceTagPrefab;
	public GameObject purchaseParent;
	public GameObject trolleyParent;

	public ParticleSystem StarParticle;

	public int NoOfItemsToBuy;

	private Vector3 Pos;
	private bool isLeft;
	private bool isRight;

	public GameObject curObj;
    int curDragID;
    public UnityEngine.Events.UnityEvent onFinishedPurchase;
	private float moveSpeed = 0.05f;

    public int[] ranArr;

	int curIndex;

    public int TotalItems;
    public int PurchasedItem;
    public int curAskItem;
    public int TotalPrice;

    public Vector2 priceTagOffset;
    public int minPrice;
    public int maxPrice;

	void Start () {
        basket.SetActive(false);

        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();

        for (int i = 0; i < PurchaseItemsGroup.transform.childCount; i++)
        {
			// Only children not named like exception are kept, and TotalItems counts just those,
			// so indices in purchaseItems, names and prices stay aligned.
			if(PurchaseItemsGroup.transform.GetChild (i).name != exception){
	            TotalItems++;
	            purchaseItems.Add(PurchaseItemsGroup.transform.GetChild(i).gameObject);
			}
        }

        if(isBgMove){
	    	leftBtn.SetActive(true);
	        rightBtn.SetActive(true);
	    	PurchaseItemsGroup.transform.SetParent(purchaseParent.transform);
        }

        for (int i = 0; i < purchaseItems.Count; i++)
        {
            checkCanvasGroup(purchaseItems[i]);
		    purchaseItems[i].EnableDrag (false);
			// The "-i" suffix is read back by beginDragItems with Split('-')[1], so ItemName must
			// not contain '-'.
			purchaseItems[i].name = ItemName + "-" + i;
        }

		// showNextItem indexes ranArr by PurchasedItem, so NoOfItemsToBuy must not exceed
		// TotalItems.
		ranArr = new int[TotalItems];
		ranArr.GenerateRandArray(TotalItems);

        if(withPriceTag)
		    fixPriceAndTag();

        if (!CommonManager.isPaid)
        {
            InitLevel();
        }
        else
        {
			// With payment already done, Girl is placed at the middle point directly and the bill
			// step starts.
			Girl.SetPosition(charMidPos);
            startPrint();
        }
    }

    public void InitLevel()
    {
        if (isCharAvailable)
        {
            Girl.moveTo(charStartPos, charMidPos, 1.5f);
        }
        for (int i = 0; i < purchaseItems.Count; i++)
        {
            purchaseItems[i].EnableDrag(true);
        }
        
        // Without the popup, showNextItem is not invoked here and curAskItem keeps its current
        // value.
        if(isPopupPurchase){
			basket.SetActive (true);
			basket.popUp (0f, 1f, 0.75f);
			Invoke("showNextItem", 2f);
		}
    }

	public void beginDragItems(GameObject obj){
        curObj = obj;
		Pos = curObj.GetPosition();

        string[] splitStr = obj.name.Split('-');

        curDragID = int.Parse(splitStr[1]);
		// The sibling index is saved so EndDragItems can put the item back at the same place in
		// the group's order.
		curIndex = curObj.transform.GetSiblingIndex();
        print(curIndex);

		curObj.transform.SetParent(Girl.transform);
	}

	public void onDragItems(){
        curObj.getMousePosition();
	}

	public void EndDragItems(){
		float dist = curObj.getDistance(Trolley);
		// A drop counts only within HitValue of the trolley and only for the item currently asked.
		if(dist < HitValue && curDragID == curAskItem){
			curObj.SetActive(false);

            Vector3 getPos = trolleyParent.GetPosition();
            getPos.x += Random.Range(-0.4f, 0.4f);
            getPos.y += Random.Range(-0.1f, 0.1f);
            // The trolley copy is placed at trolleyParent plus a random offset of up to 0.4 in x
            // and 0.1 in y, so stacked items don't overlap exactly.
            CommonManager.CreateGameObject(purchaseItems[curDragID], purchaseItems[curDragID].GetSprite(), getPos, trolleyParent.transform, 0, TrolleyItemSize, 0);
            PurchasedItem++;

		    // With ItemName "Dress" and item 3, the key is "DressPrice3", as written by
		    // fixPriceAndTag. If no price was stored, the added amount is 0.
		    TotalPrice += PlayerPrefs.GetInt(ItemName + "Price" + curDragID);
            
            StarParticle.gameObject.SetPosition(getPos);
			StarParticle.Play();

			dreamPopup.scaleTo(0f, 0f, 0f, 0.3f);

			checkPurchaseEnd();

            curObj.SetPosition(Pos);
			settingsMngr.RevealSnd();
		}

		// Every drop, hit or miss, returns the item to its group slot and drag start position. A
		// hit item also stays inactive.
		curObj.transform.SetParent(PurchaseItemsGroup.transform);
        curObj.transform.SetSiblingIndex(curIndex);
		curObj.SetPosition(Pos);
	}

	void checkPurchaseEnd(){
		if(PurchasedItem >= NoOfItemsToBuy){
            machine.EnableDrag(true);
            arrow1.SetActive(true);

			Debug.Log ("Finished Purchase");

            // GetPersistentEventCount counts only listeners set in the Inspector, so listeners
            // added from code alone do not cause this call.
            if (onFinishedPurchase.GetPersistentEventCount() > 0)
            {
                onFinishedPurchase.Invoke();
            }

            for (int i = 0; i < purchaseItems.Count; i++)
            {
                purchaseItems[i].EnableDrag(false);
            }
        }
        else
        {
            Invoke("showNextItem", 1f);
        }
	}

	void showNextItem(){
        // PurchasedItem counts accepted drops, so it walks through ranArr: ranArr[0] is asked
        // first, then ranArr[1] after one purchase.
        curAskItem = ranArr[PurchasedItem];

        dreamItem.SetSprite(purchaseItems[curAskItem].GetSprite(), 100f, true);
        resizeItem();
        dreamPopup.scaleTo(1f, 1f, 1f, 0.3f);
    }

	void fixPriceAndTag(){
		string getStr = ItemName + "Price";
        int price = 0;
		for(int i = 0; i < TotalItems; i++){
			// A stored 0 counts as unset. Integer Random.Range gives minPrice to maxPrice - 1, and
			// a drawn 0 is drawn again on the next run.
			if(PlayerPrefs.GetInt(getStr + i) == 0){
				int p = Mathf.FloorToInt(Random.Range(minPrice, maxPrice));
				PlayerPrefs.SetInt (getStr + i, p);
			}

            price = PlayerPrefs.GetInt(getStr + i);

            // The tag is made a child of the item at the item's position and then shifted by
            // priceTagOffset, right by x and down by y. An offset of (0.5, 0.3) moves it +0.5 in x
            // and -0.3 in y.
            GameObject getTag = CommonManager.CreateGameObject(priceTagPrefab, priceTagPrefab.GetSprite(), purchaseItems[i].GetPosition(), purchaseItems[i].transform, 0, 100f, 0);
            getTag.transform.GetChild(0).GetComponent<Text>().text = "$" + price.ToString();

            Vector3 getPos = getTag.GetPosition();
            getPos.x += priceTagOffset.x;
            getPos.y -= priceTagOffset.y;
            getTag.SetPosition(getPos);
        }
	}

	void Update(){
		// While a button flag is set, the background moves 0.05 world units each frame. It moves
		// right while its local x is at most minValue, and left while its local x is at least
		// MaxValue.
		if(isBgMove){
			if(isRight){
				if(BG.transform.localPosition.x <= minValue){
					BG.SetPosition(BG.transform.position.x + moveSpeed, BG.transform.position.y, BG.transform.position.z);
				}
			}

			if(isLeft){
				if(BG.transform.localPosition.x >= MaxValue){
					BG.SetPosition(BG.transform.position.x - moveSpeed, BG.transform.position.y, BG.transform.position.z);
				}
			}
		}
	}

	public void goRight(){
		isRight = true;
	}

	public void goLeft(){
		isLeft = true;
	}

	/// <summary>
	/// goRight and goLeft can both be set at once, and then both moves apply in the same frame.
	/// Only this call clears them.
	/// </summary>
	public void stopMove(){
		isRight = false;
		isLeft =false;
	}

	void checkCanvasGroup(GameObject obj){
        if (obj.GetComponent<CanvasGroup>() == null)
        {
            obj.AddComponent<CanvasGroup>();
        }
	}

    void resizeItem(){
        Sprite getSpr = dreamItem.GetSprite();

        // The factor of 100 cancels out in the ratio. A 2:1 sprite gets 100 by 50, and a 1:3
        // sprite would be 100 by 300, capped to 120.
        float width = getSpr.bounds.size.x * 100f;
        float height = getSpr.bounds.size.y * 100f;

        float ratio = width/height;

        width = 100;

        height = width/ratio;

        height = Mathf.Floor(height);

        height = Mathf.Min(height, 120);

        dreamItem.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
    }

	public void LevelEnd(){
		if(AD != null){
			AD.SetActive(true);
		}
		if(moreBtn != null){
			moreBtn.SetActive(true);
		}
		nextBtn.SetActive (true);
		settingsMngr.LevelFinishSnd();
	}

	//Girl OuT 
	void girlOut(){
        if (isCharAvailable)
        {
            Girl.moveTo(charMidPos, charEndPos, 3f);
        }
	}

	//Start Printing Process
	void startPrint(){
		printer.SetActive(true);
		Invoke("enableBill", 1f);
	}

    void enableBill(){
        // Called 1 second after the printer appears. It makes the bill draggable and points the
        // hand from the printer to Girl.
        printer.EnableDrag(true);
		hand.arrowhandAnim(printer, Girl, 1f);
    }

	public void beginDragBill(){
		hand.HideHand();
		Pos = printer.GetPosition();
	}

	public void onDragBill(){
        printer.getMousePosition();
	}

	public void dropBill(){
		float dist = printer.getDistance(Girl);
		// Within 3 units of Girl the bill is accepted: the basket shrinks away, Girl walks out and
		// the end buttons show.
		if(dist < 3f){
			printer.SetActive(false);

			basket.popUp(1f, 0f, 0.75f);

			girlOut();
			LevelEnd();
			settingsMngr.RevealSnd();
		}
		printer.SetPosition(Pos);
	}
}
