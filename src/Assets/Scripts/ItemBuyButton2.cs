using UnityEngine;

public class ItemBuyButton2 : MonoBehaviour {
	public PopupItemBuy popupItemBuy;
	public Sprite spriteButtonEnabled;
	public Sprite spriteButtonDisabled;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnMouseUp() {
		// Never disables itself; the GameObject name is the item key.
		StartCoroutine(popupItemBuy.buyItem(name));
	}
}
