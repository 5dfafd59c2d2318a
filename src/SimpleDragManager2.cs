/*
 * Runs a drag-and-drop activity in which the player drags items onto targets. BeginDrag must be
 * called first: it records the item, reads a target index (and an optional group) from the item's
 * name, and shows runObj with the item's sprite, rotation and scale as the dragged copy. Drag
 * moves runObj. One of three drop handlers then compares the distance from runObj to a target with
 * hitValue: EndDrag uses one fixed target per item, GroupEndDrag uses any free slot in the item's
 * group, and PillowEndDrag uses the model. EndDrag and GroupEndDrag hits go through EndCheck,
 * which adds to the shared count and fires OnComplete once every target is filled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SimpleDragManager2 : MonoBehaviour {

	public SettingsManager settingMngr;
	public GameObject arrow;
	public GameObject hand;
	public GameObject runObj;
	public GameObject closeBtn;
	public GameObject dragObjsParent;
	public GameObject model;
	public Sprite[] modelSprs;
	public ParticleSystem rewP;
	public float hitValue;
	public string stepMode;

	public GameObject[] endObjs;

	public GameObject[] dragObjs;

	public GameObject[] group0EndObjs;
	public GameObject[] group1EndObjs;
	public GameObject[] group2EndObjs;
	public GameObject[] group3EndObjs;

	public bool[] isGroup0ObjPlaced;
	public bool[] isGroup1ObjPlaced;
	public bool[] isGroup2ObjPlaced;
	public bool[] isGroup3ObjPlaced;

	public int curId;
	public int curGId;

	public int count;

	public int pillowId;
	public int pillowCount;
	public int cCount;

	private float dist;
	private Vector3 startPos;

	public int dragObjsCount;

	private Sprite curSpr;
	private GameObject curObj;

	public GameObject[] curGroupEndObjs;
	bool[] isCurGroupObjPlaced;

	public UnityEvent OnComplete;

	void Start () {
		// The per-group placed flags are only allocated here, so they stay set for the life of
		// this component even if the activity is shown again.
		isGroup0ObjPlaced = new bool[group0EndObjs.Length];
		isGroup1ObjPlaced = new bool[group1EndObjs.Length];
		isGroup2ObjPlaced = new bool[group2EndObjs.Length];
		isGroup3ObjPlaced = new bool[group3EndObjs.Length];

		if (dragObjsParent != null) {
			// The array is sized from the parent's child count before getObjectsFromGroup fills
			// it.
			dragObjsCount = dragObjsParent.transform.childCount;

			dragObjs = new GameObject[dragObjsCount];
			
			dragObjs.getObjectsFromGroup(dragObjsParent);
		}
	}
	
	void Update () {
		
	}

	public void StartDrag(){
		gameObject.SetActive (true);
		gameObject.VisibleObj (true);
	}

	public void BeginDrag(GameObject obj){
			hand.HideHand ();
		curObj = obj;
		curObj.setAlpha (0f);

		curSpr = obj.GetSprite ();

		// A name longer than one character is read as "group-index", e.g. "2-5" gives curGId 2 and
		// curId 5. A one-character name such as "3" gives curId 3 and leaves curGId unchanged.
		if (obj.name.Length > 1) {
			curGId = int.Parse (obj.name.Split ('-')[0]);
			curId = int.Parse (obj.name.Split ('-')[1]);

			if (curGId == 0) {
				curGroupEndObjs = group0EndObjs;
				// This is a copy of the group's flags. GroupEndDrag sets both the copy and the
				// group's own array so that they agree.
				isCurGroupObjPlaced = new bool[group0EndObjs.Length];
				for (int i = 0; i < isCurGroupObjPlaced.Length; i++) {
					isCurGroupObjPlaced [i] = isGroup0ObjPlaced [i];
				}
			} else if (curGId == 1) {
				curGroupEndObjs = group1EndObjs;
				isCurGroupObjPlaced = new bool[group1EndObjs.Length];
				for (int i = 0; i < isCurGroupObjPlaced.Length; i++) {
					isCurGroupObjPlaced [i] = isGroup1ObjPlaced [i];
				}
			} else if (curGId == 2) {
				curGroupEndObjs = group2EndObjs;
				isCurGroupObjPlaced = new bool[group2EndObjs.Length];
				for (int i = 0; i < isCurGroupObjPlaced.Length; i++) {
					isCurGroupObjPlaced [i] = isGroup2ObjPlaced [i];
				}
			} else if (curGId == 3) {
				curGroupEndObjs = group3EndObjs;
				isCurGroupObjPlaced = new bool[group3EndObjs.Length];
				for (int i = 0; i < isCurGroupObjPlaced.Length; i++) {
					isCurGroupObjPlaced [i] = isGroup3ObjPlaced [i];
				}
			}
		} else {
			curId = int.Parse (obj.name);
		}
			
		startPos = obj.transform.position;
		// The original's alpha was set to 0 above, so runObj stands in for it on screen until the
		// drop.
		runObj.SetRotation(obj);
		runObj.SetScale(obj);
		runObj.SetSprite (curSpr, 100f);
		runObj.SetActive (true);

	}

	public void Drag(){
		runObj.getMousePosition ();
	}

	public void EndDrag(){
		// curId must be a valid index into endObjs. A hit needs the distance to be strictly less
		// than hitValue.
		dist = runObj.getDistance (endObjs [curId]);
		if (dist < hitValue) {
			HitActivity ();
		} else {
			// On a miss the original is shown again at full alpha. runObj is hidden whether or not
			// the drop hit.
			curObj.setAlpha (1f);
		}
		runObj.SetActive (false);
	}

	void HitActivity(){
		curObj.SetActive (false);
		rewP.gameObject.SetPosition (endObjs [curId]);
		EndCheck ();
	}

	public void GroupEndDrag(){
		bool isPlaced = false;
		// Slots are checked in array order and the first free slot within range takes the item.
		// The break means one drop fills at most one slot.
		for (int i = 0; i < curGroupEndObjs.Length; i++) {
			dist = runObj.getDistance (curGroupEndObjs [i]);
			if (dist < hitValue && !isCurGroupObjPlaced [i]) {
				isPlaced = true;
				isCurGroupObjPlaced [i] = true;
				if (curGId == 0) {
					isGroup0ObjPlaced [i] = true;
				} else if (curGId == 1) {
					isGroup1ObjPlaced [i] = true;
				} else if (curGId == 2) {
					isGroup2ObjPlaced [i] = true;
				} else if (curGId == 3) {
					isGroup3ObjPlaced [i] = true;
				}
				curObj.SetActive (false);
				// Only in "Pin" mode is the dragged sprite copied onto the slot and the slot
				// shown.
				if (stepMode == "Pin") {
					curGroupEndObjs [i].SetSprite (curSpr, 100f);
					curGroupEndObjs [i].SetActive (true);
				}
				rewP.gameObject.SetPosition (curGroupEndObjs [i]);
				EndCheck ();
				break;
			}
		}
		if (!isPlaced) {
			curObj.setAlpha (1f);
		}
		runObj.SetActive (false);
	}

	public void PillowEndDrag(){
		// The key is read again on every drop. PlayerPrefs.GetInt returns 0 when the key is
		// missing.
		pillowId = PlayerPrefs.GetInt ("PillowId");
		dist = runObj.getDistance (model);
		if (dist < hitValue) {
			count++;
			curObj.SetActive (false);

			rewP.gameObject.SetPosition (model);

			rewP.Play ();
			settingMngr.RevealSnd ();

			// Every third hit shows the next model sprite, at index pillowId*3 + cCount. For
			// example, pillowId 1 shows modelSprs[3], then [4], then [5].
			if (count == 3) {
				int c = pillowId * 3 + cCount;
				model.SetSprite (modelSprs[c], 100f);
				cCount++;
				count = 0;
				print ("Count: " + count);
			}

			pillowCount++;

			// The count of nine hits is fixed. OnComplete fires at once and the object is hidden
			// one second later.
			if (pillowCount >= 9) {
				Invoke ("hideThisObj", 1f);
				OnComplete.Invoke ();
			}
		} else {
			curObj.setAlpha (1f);
		}
		runObj.SetActive (false);
	}

	void EndCheck(){
		rewP.Play ();
		settingMngr.RevealSnd ();

		count++;
		// The goal is the total of all target arrays. For example, 3 single targets plus 4 in
		// group0 means the 7th hit completes. count is also incremented by PillowEndDrag.
		if (count >= endObjs.Length + group0EndObjs.Length + group1EndObjs.Length + group2EndObjs.Length + group3EndObjs.Length) {
			// "Pin" mode completes at once without resetting count. Any other mode resets count
			// and closes after one second.
			if (stepMode == "Pin") {
				gameObject.VisibleObj (false);
				OnComplete.Invoke ();
			} else {
				count = 0;
				EndLevelActivity ();
			}
		}
	}

	void EndLevelActivity(){
		// Invoke looks up the method by its name, so renaming CloseAndGoNext would stop this call
		// from finding it.
		Invoke ("CloseAndGoNext", 1f);
	}

	public void CloseAndGoNext(){
		print ("Visi balse");
		gameObject.SetActive (false);
		OnComplete.Invoke ();
		closeBtn.SetActive (false);
	}

	public void hideThisObj(){
		// PillowEndDrag calls this through Invoke by its name.
		gameObject.VisibleObj (false);
	}
}
