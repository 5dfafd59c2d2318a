using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Opens the more-games list on click when a MoreGamesManager exists in the scene.
/// </summary>
public class MoreButtonClick : EventTrigger {
	// More Game Script Attacher
	private MoreGamesManager moreManager;

	void Start(){
		if(GameObject.Find("MoreGamesManager") != null){
			moreManager = GameObject.Find("MoreGamesManager").GetComponent<MoreGamesManager>();
		}
	}

	// On More Grame Key Pressed
	public override void OnPointerClick (PointerEventData data)	{
		// Show More Games List
		if(moreManager != null){
			moreManager.Show();
		}
	}
}
