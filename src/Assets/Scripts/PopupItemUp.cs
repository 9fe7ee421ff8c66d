/*
 * Fills and opens the congratulation popup that follows a boost purchase. showCongrat picks the
 * large sprite for the item, sets the given title and count label, plays a matching sound and asks
 * MainPopups to show the popup.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;



using System;

public class PopupItemUp : MonoBehaviour {


	public MainPopups mainPopups;
	
	public SpriteRenderer spriteItemUp;
	
	public TextMesh textItemUp_description;
	public TextMesh textItemUp_count;

	public Sprite spriteBigHeart;
	public Sprite spriteBigExtraTime;
	public Sprite spriteBigExtraMove;
	public Sprite spriteBigExtraCoin;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	void OnEnable() {
		Start ();
	}

	/// <summary>
	/// p_itemUpCount is shown exactly as passed, e.g. "+3" or "20%" from PopupItemBuy.
	/// </summary>
	public void showCongrat(string p_title,
							string p_itemName,
							string p_itemUpCount) {
		
		Sprite l_sprite = null;
		// An unknown item name leaves the sprite empty, but the texts, sound and popup still
		// appear.
		switch(p_itemName) {
			case "extraHeartUp":
				
				l_sprite = spriteBigHeart;
				
				break;
			case "extraTimeUp":
				
				l_sprite = spriteBigExtraTime;
				
				break;
			case "extraMoveUp":
				
				l_sprite = spriteBigExtraMove;
				
				break;
			case "extraCoinUp":
				
				l_sprite = spriteBigExtraCoin;
				
				break;
		}
		
		spriteItemUp.sprite = l_sprite;
		
		textItemUp_count.text = p_itemUpCount;
		textItemUp_description.text = p_title;

		// The coin boost plays the coin sound; every other name, unknown ones included, plays the
		// health sound.
		if(p_itemName.Equals ("extraCoinUp")) {
			mainPopups.mainBoard.startPlaySfx(mainPopups.mainBoard.audioSfxCoinUp);
		} else {
			mainPopups.mainBoard.startPlaySfx(mainPopups.mainBoard.audioSfxHealthUp);
		}
		
		// Called last, so the popup opens only after its contents are set.
		mainPopups.clickButton("showItemUp");
		
	}
}
