using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the drag-into-bowl recipe: items must be dropped in index order, optionally in sets whose
/// sizes come from ItemSeperator.
/// </summary>
public class DonutMixing : MonoBehaviour {
	public int MixingToolID = 5;
	public bool isOnStart = true;
	private SettingsManager settingMngr;
	public GameObject[] TableItems;
	public GameObject[] BowlItems;
	public GameObject[] BowlItemsAnim;
	public GameObject[] DragItems;
	public GameObject[] Arrow;
	public GameObject AD;
	public GameObject nextBtn;
	public GameObject moreBtn;
	public GameObject MixPart;
	public GameObject Bowl;
	public GameObject HandArrow;
	public GameObject curObj;
	public GameObject Panel;

	public string skipObjects;
	public int[] ItemSeperator;
	public int curDragID;
	public int askID;
	public int endIndx;
	public int setCount;
	public int startIndx;

	public float[] AnimTime;

	public bool isWorking;
	public bool isSkipped;
	public bool isCustomMode;

	public Sprite[] whiskSpr;

	private Vector3 Pos;
	private float dist;
	private float popSpeed = 1f;
	public UnityEngine.Events.UnityEvent CustomEvent;

	private int curCount;

	/// <summary>
	/// Items are named by index so drag handlers can recover the slot with int.Parse on the name.
	/// </summary>
	void Start () {
		settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
		for(int i = 0; i < TableItems.Length; i++){
			TableItems[i].name = i.ToString();
			TableItems[i].SetScale(0);
			TableItems[i].EnableDrag(false);
			BowlItems[i].SetActive(false);
			BowlItemsAnim[i].SetActive(false);
		}
		if(isOnStart){
			Invoke("InitLevel", 1);
		}
	}

	/// <summary>
	/// With set sizes {3,4}, the first pass shows items 0..2 and endIndx is 3; otherwise every
	/// table item is shown at once.
	/// </summary>
	void InitLevel(){
		endIndx = TableItems.Length;
		if(ItemSeperator.Length > 0){
			endIndx = ItemSeperator[setCount];
		}
		for(int i = 0; i < endIndx; i++){
			TableItems[i].popUp(0f, 1f, popSpeed);
		}
		ShowNextItem();
	}

	/// <summary>
	/// skipObjects holds one digit per skipped index, so only indices 0 to 9 can be listed there.
	/// </summary>
	void ShowNextItem(){
		isSkipped = false;
		if(curCount < endIndx){
			TableItems[curCount].EnableDrag(true);
			HandArrow.arrowhandAnim(TableItems[curCount], Bowl, 1f);
			askID = curCount;
			for(int i = 0; i < skipObjects.Length; i++){
				if(askID == int.Parse(skipObjects[i].ToString())){
					isSkipped = true;
				}
			}
		} else {
			checkLevelEnd();
		}
	}

	/// <summary>
	/// When DragItems has an entry for this index, that object is moved instead of the table item
	/// itself.
	/// </summary>
	public void BeginDragItems(GameObject obj){
		HandArrow.HideHand();
		curDragID = int.Parse(obj.name);
		if(DragItems[curDragID] != null){
			curObj = DragItems[curDragID];
		} else {
			curObj = obj;
		}
		curObj.transform.SetAsLastSibling();
        Pos = curObj.GetPosition();
	}

	public void onDragItems(){
		curObj.getMousePosition();
	}

	/// <summary>
	/// A drop counts only near the bowl and only for the currently asked item, which can then be
	/// dragged no more; in every case the object returns to its drag start position.
	/// </summary>
	public void DropItems(){
		dist = curObj.getDistance(Bowl);

		if(dist < 2f && askID == curDragID){
			curCount++;

			curObj.EnableDrag(false);
			TableItems[curDragID].EnableDrag(false);
			curObj.SetActive(false);

			DoRequiredAnim(curDragID);
		}

		curObj.SetPosition(Pos);
	}

	/// <summary>
	/// resetTool and ShowNextItem both wait AnimTime[n], so the next item appears once the bowl
	/// animation ends.
	/// </summary>
	void DoRequiredAnim(int n){
		if(!isSkipped){
			BowlItems[n].SetActive(true);
			BowlItems[n].FadeTo(0f, 1f, AnimTime[n]);
		}
		BowlItemsAnim[n].SetActive(true);
		Invoke("resetTool", AnimTime[n]);
		Invoke("ShowNextItem", AnimTime[n]);

		if(MixingToolID == n){
			StartMixing();
		}

		if(n == 0){
			settingMngr.PlayParticleSnd(3);
		} else if(n == 1 || n == 4){
			settingMngr.PlayParticleSnd(10);
		} else if(n == 3){
			settingMngr.PlayParticleSnd(0);
		}
	}

	/// <summary>
	/// Resets the dropped item: askID still holds it, as ShowNextItem, invoked after this call for
	/// the same time, has not run yet. A drag begun meanwhile changes curDragID, not askID.
	/// </summary>
	void resetTool(){
		settingMngr.StopSounds();
		BowlItems[askID].SetActive(true);
		TableItems[askID].SetActive(true);
		BowlItemsAnim[askID].SetActive(false);
	}

	/// <summary>
	/// Hides the set just finished and pops up the next one. With sets {3,4}, after the first set
	/// items 3..6 appear and endIndx becomes 7. Without custom mode item 3 is asked at once.
	/// </summary>
	void checkLevelEnd(){
		setCount++;
		if(setCount < ItemSeperator.Length){
			if(isCustomMode){
				CustomEvent.Invoke();
			}
			for(int i = endIndx - ItemSeperator[setCount - 1]; i < endIndx; i++){
				print("For" + i);

				TableItems[i].popUp(1f, 0f, popSpeed);
			}
			for(int i = endIndx; i < endIndx + ItemSeperator[setCount]; i++){
				if(isCustomMode){
					TableItems[i].SetActive(false);
				}
				TableItems[i].popUp(0f, 1f,  popSpeed);
			}
			startIndx = endIndx;

			endIndx += ItemSeperator[setCount];
			if(!isCustomMode){
				ShowNextItem();
			}
		} else {
			for(int i = startIndx; i < endIndx; i++){
				TableItems[i].popUp(1f, 0f, popSpeed);
			}
			LevelEnd();
		}
	}

	public void hideObjAndShowPanel(){
		print("hi");
		Panel.SetActive(true);
	}

	/// <summary>
	/// Index 5 is the whisk slot; the chosen sprite is applied both to the table item and to its
	/// bowl animation.
	/// </summary>
	public void selectWhisk(int n){
		TableItems[5].SetSprite(whiskSpr[n], 100f, true);
		BowlItemsAnim[5].SetSprite(whiskSpr[n], 100f, false);

		Panel.Play("PanelOut", true);

		ShowNextItem();
	}

	/// <summary>
	/// Fades out every bowl item placed before the mixing tool, so the mix effect replaces them.
	/// </summary>
	void StartMixing(){
		settingMngr.PlayParticleSnd(11);
		for(int i = 0; i < MixingToolID; i++){
			BowlItems[i].FadeTo(1f, 0f, 3f);
		}
		MixPart.SetActive(true);
	}

	void LevelEnd(){
		if(AD != null){
			AD.SetActive(true);
		}
		if(moreBtn != null){
			moreBtn.SetActive(true);
		}
		nextBtn.SetActive(true);
		settingMngr.LevelFinishSnd();
	}
}
