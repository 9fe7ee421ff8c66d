/*
 * A purchase button inside an item-buy popup that locks itself while any bonus is pending.
 */
using UnityEngine;

public class ItemBuyButton : MonoBehaviour {
	public PopupItemBuySet popupItemBuySet;
	public Sprite spriteButtonEnabled;
	public Sprite spriteButtonDisabled;
		
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Any pending entry in MainBoard's bonusList disables the button until the list empties.
		if (popupItemBuySet.mainPopups.mainBoard.bonusList.Count > 0) {
			GetComponent<SpriteRenderer>().sprite = spriteButtonDisabled;
			GetComponent<BoxCollider2D>().enabled = false;
		} else {
			GetComponent<SpriteRenderer>().sprite = spriteButtonEnabled;
			GetComponent<BoxCollider2D>().enabled = true;
		} 
	}
		
	void OnMouseUp() {
		// The GameObject's name is passed as the item key, so renaming the object changes what
		// gets bought.
		StartCoroutine(popupItemBuySet.buyItem(name));
	}
}
