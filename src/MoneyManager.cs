/*
 * Builds a random sum of money as draggable pieces on start and lets the player drag each piece
 * onto the slot that matches its name. A drop within 1 unit of that slot locks the piece there and
 * plays particles. A drop anywhere else sends the piece back to the start position stored by its
 * ObjManager. Each locked piece lowers coinCount by one. When the count reaches zero, the next
 * button appears, CommonManager.isPaid is set and the finish sound plays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MoneyManager : MonoBehaviour {
	public Camera myCamera;
	public SettingsManager settingsMngr;
	public GameObject[] moneyies;
	public GameObject moneyObj;
	public GameObject nextBtn;
	public GameObject flowerP;
	public Transform parentObj;

	public string levelMode;
	public Sprite[] moeneySprs;
	public int[] rsVals;
	public ParticleSystem partcle;

	public Text barTxt;

	private int coinCount;
	private ObjManager objMngr;

	void Start(){
		GenerateCorrency ();
	}

	void Update () {
	
	}

	void SetModelSprites(){
		if(levelMode == string.Empty){

		}
	}

	void SetSprites(Image[] imgs){
		for(int i = 0; i < imgs.Length; i++){
			
		}
	}

	public void Check(){
		print ("ClickCheck");
		SceneManager.GetSceneByName (string.Empty);
	}

	public void OnDrag(GameObject obj){
		// A z of 100 gives the depth from the camera at which the screen point is turned into a
		// world point.
		obj.transform.position = myCamera.ScreenToWorldPoint (new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
		obj.transform.SetAsLastSibling ();     
	}

	public void HitTest(GameObject obj){
		objMngr = obj.GetComponent<ObjManager> ();

		// The piece's name picks the slot, so "50" goes to moneyies[5] and "1" to moneyies[0]. Any
		// name not listed also falls back to slot 0.
		int getIndex = 0;
		if(obj.name == "50"){
			getIndex = 5;
		} else if(obj.name == "20"){
			getIndex = 4;
		} else  if(obj.name == "10"){
			getIndex = 3;
		} else  if(obj.name == "5"){
			getIndex = 2;
		} else  if(obj.name == "2"){
			getIndex = 1;
		} else  if(obj.name == "1"){
			getIndex = 0;
		}

		float dist = Vector3.Distance (moneyies [getIndex].transform.position, obj.transform.position);

		if(dist < 1f){ 
			obj.transform.position = moneyies [getIndex].transform.position;
			// Turning off interaction and raycasts stops a placed piece from being dragged again.
			obj.GetComponent<CanvasGroup> ().interactable = false;
			obj.GetComponent<CanvasGroup> ().blocksRaycasts = false;

			partcle.gameObject.transform.position = obj.transform.position;
			partcle.Emit (30);

			coinCount--;

			if(coinCount == 0){
				print ("Finished");
				nextBtn.SetActive (true);
				CommonManager.isPaid = true;
				settingsMngr.LevelFinishSnd ();
			}
		} else { 
			obj.transform.localPosition = objMngr.myStartPos;
		}
	}

	void GenerateCorrency(){
		// Random.Range with integers returns 50 to 99. coinCount is the number of objects
		// GenerateMoney returns, so every one of them must be dropped before the level ends.
		coinCount = CommonManager.GenerateMoney (Random.Range(50, 100), moneyObj, moeneySprs, rsVals, parentObj, 100f).Length;
		print (coinCount);
	}

	public void nextLevel(){
	}
}
