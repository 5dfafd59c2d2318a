/*
 * Holds data for a draggable piece; Start records its local position so a missed drop can return
 * it there.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjManager : MonoBehaviour {
	public GameObject obj;
	public GameObject btn;
	public Image myImg;
	public Animator myAC;
	public int myID;
	public int myGroup;
	public ParticleSystem myParticle;
	public Vector3 myStartPos;
	public bool isDragable;
	public GameObject[] myParts;

	void Start(){
		myStartPos = this.transform.localPosition;
	}

	void Update(){

	}
}
