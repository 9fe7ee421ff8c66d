/*
 * Base class for board items, sharing a five-second idle animation timer, a match animation, and
 * removal from GameBoard's items list.
 */
using UnityEngine;
using System.Collections.Generic;
public class ItemObj : MonoBehaviour {
	public GameBoard gameBoard;
	public GroundObj activeGround;
	public bool isDestroy;
	public float counterSecond;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// The timer only resets once no animation is playing, so the idle animation never cuts
		// into another clip. Tags other than itemStar and itemCoin just reset the timer.
		if (counterSecond >= 5.0f && !GetComponent<Animation>().isPlaying) {
			if (tag.Equals("itemStar")) {
				GetComponent<Animation>().Play("animItemIdle");
			} else if (tag.Equals("itemCoin")) {
				GetComponent<Animation>().Play("animItemIdle");
			}
			counterSecond = 0;
		}
		counterSecond+=Time.deltaTime;
	}
	
	public void destroySelf() {
		// Removing the item from the list before Destroy stops the board from keeping a reference
		// to a destroyed object.
		gameBoard.items.Remove(this);
		Destroy (this.gameObject);
	}
	
	public void playMatchAnim() {
		// Rock items never play the match animation.
		if (tag.Equals("itemRock")) return;
		if (!GetComponent<Animation>().isPlaying) {
			GetComponent<Animation>().Play("animItemMatch");
		}
	}
}
