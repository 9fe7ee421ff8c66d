/*
 * Shows a popup that sells one mid-game boost (extra hearts, extra time or extra moves) for coins
 * or for watching a video ad. Start works out the price, the count label and the sprite from
 * buyItemName, and runs again on every OnEnable, so the popup can be reused for a different item.
 * Update redraws the labels each frame from the cached values and the player's live coin total.
 * The buyItem coroutine takes the payment, grants the boost through mainBoard, and hands the title
 * and count label to PopupItemUp, which shows the congratulation popup.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;

using System.Collections;

using System.Collections.Generic; 

using System;



public class PopupItemBuy : MonoBehaviour {

	

	private int itemBuyPrice1;

	

	/// <summary>
	/// Amount granted per purchase, used by buyItem only in the extraHeartUp case; time and move
	/// boosts ignore it.
	/// </summary>
	private int itemBuyCount_byCoin = 3;

	private int itemBuyCount_byAd  = 3;

	

	public MainPopups mainPopups;

	

	public string buyItemName;

	

	public TextMesh textItemDescription;



	public Sprite spriteHeart;

	public Sprite spriteExtraTime;

	public Sprite spriteExtraMove;

	

	public Sprite spriteBigHeart;

	public Sprite spriteBigExtraTime;

	public Sprite spriteBigExtraMove;

	

	public SpriteRenderer spriteBuySet1;		

	public TextMesh textBuyCount1;

	public TextMesh textBuyPrice1;

	public TextMesh textTotalCoins;

	

	/// <summary>
	/// Count label worked out in Start, such as "+3" or "20%"; it is shown again later by the
	/// congratulation popup.
	/// </summary>
	private string textBuyCount = string.Empty;

	

	// Use this for initialization

	void Start () {

		

		Sprite l_sprite = null;

		int l_price = 0;

		switch(buyItemName) {

			case "extraHeartUp":

				// Heart price scales with the number of hearts granted, e.g. priceHeart 10 and
				// extraHeartCount 3 give 30 and the label "+3".
				l_price = (mainPopups.mainBoard.priceHeart * mainPopups.mainBoard.extraHeartCount);
				textBuyCount = "+"+mainPopups.mainBoard.extraHeartCount;

				l_sprite = spriteHeart;

				break;

			case "extraTimeUp":

				l_price = mainPopups.mainBoard.priceExtraTime;
				// Retry multiplier applied to the base price, e.g. 50 * 1.5 gives 75; RoundToInt
				// rounds halves to the nearest even number.
				l_price = Mathf.RoundToInt(l_price * mainPopups.mainBoard.gameRetry_piceMultiplier);

				textBuyCount = mainPopups.mainBoard.extraTimePercent+"%";

				l_sprite = spriteExtraTime;

				break;

			case "extraMoveUp":

				l_price = mainPopups.mainBoard.priceExtraMove;
				l_price = Mathf.RoundToInt(l_price * mainPopups.mainBoard.gameRetry_piceMultiplier);

				textBuyCount = mainPopups.mainBoard.extraMovePercent+"%";

				l_sprite = spriteExtraMove;

				break;

		}
		
		itemBuyPrice1 = Mathf.FloorToInt(l_price);
		
		spriteBuySet1.sprite = l_sprite;
		textItemDescription.text = 
			mainPopups.mainBoard.GetComponent<TextDictionary>().translateNow("textDesc-"+buyItemName,"Item name");

	}
	
	/// <summary>
	/// Re-runs Start so the price and sprite match whatever buyItemName is set before the popup is
	/// activated again.
	/// </summary>
	void OnEnable() {
		Start ();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Only the heart boost shows a count on the buy button; time and move boosts leave it
		// blank.
		if(buyItemName.Equals ("extraHeartUp")) {
			textBuyCount1.text = itemBuyCount_byCoin+string.Empty;
		} else {
			textBuyCount1.text = string.Empty;
		}
		
		textBuyPrice1.text = itemBuyPrice1+string.Empty;
		
		textTotalCoins.text = "x "+mainPopups.mainBoard.playerData.totalCoin;
		
	}

	/// <summary>
	/// Iterator method, so it has to be started with StartCoroutine; calling it directly runs none
	/// of its body.
	/// </summary>
	public IEnumerator buyItem(string p_setName) {
		
		int l_buyCount = 0;
		int l_buyPrice = 0;
		
		switch(p_setName) {
		case "btn_buyItem_byCoin":
			
			l_buyCount = itemBuyCount_byCoin;
			l_buyPrice = itemBuyPrice1;
			
			// A price equal to the balance is allowed; a higher price opens the out-of-coin popup
			// and ends with no charge and no grant.
			if(l_buyPrice > mainPopups.mainBoard.playerData.totalCoin) {
				mainPopups.clickButton ("outOfCoin");
				yield break;
			} else {
				// Coins are taken and saved before the boost is granted below.
				mainPopups.mainBoard.addCoin(l_buyPrice*-1);
				mainPopups.mainBoard.startPlaySfx(mainPopups.mainBoard.audioSfxItemBuy);
				mainPopups.mainBoard.savePlayerData();
				
				mainPopups.mainBoard.gpgManager.sendEvent2GPG("BuyChance_byCoin");
			}
			
			break;
		case "btn_buyItem_byAd":
			
			l_buyCount = itemBuyCount_byAd;
			l_buyPrice = 0;
			
			// A second tap while a video is already playing ends at once, so no second ad is
			// requested.
			if(mainPopups.mainBoard.adManager.isWatchingVideo()) {
				
				yield break;
				
			} else {
				mainPopups.mainBoard.adManager.watchVideoAd();
				
				// If no video is playing right after the request, the coroutine ends silently with
				// no reward.
				if(mainPopups.mainBoard.adManager.isWatchingVideo()) {
					while(mainPopups.mainBoard.adManager.isWatchingVideo()) {
						
						yield return null;
					}
					
					// Waits frame by frame until the video closes; only a rewarded view goes on to
					// grant the boost, otherwise a warning is shown.
					if(mainPopups.mainBoard.adManager.isRewarded()) {
					} else {
						mainPopups.showWarning(string.Empty, "textNoReward");
						
						yield break;
					}
				} else {
					
					yield break;
				}
				
				
			}
			
			mainPopups.mainBoard.gpgManager.sendEvent2GPG("BuyChance_byAd");
			
			break;
		}
		
		// Stays as the untranslated key if buyItemName matches none of the cases below, and is
		// still passed to showCongrat.
		string l_title = "textItemUpCongratulations";
		
		switch(buyItemName) {
			case "extraHeartUp":
				
				mainPopups.mainBoard.addHealth(l_buyCount);
				l_title = mainPopups.mainBoard.GetComponent<TextDictionary>().translateNow("textItemUpExtraHeart","Item name");
				
				// Only the heart case saves player data after granting.
				mainPopups.mainBoard.savePlayerData ();
				
				break;
			case "extraTimeUp":
				
				mainPopups.mainBoard.addExtraTime();
				l_title = mainPopups.mainBoard.GetComponent<TextDictionary>().translateNow("textItemUpExtraTime","Item name");
				
				break;
			case "extraMoveUp":
				
				mainPopups.mainBoard.addExtraMove();
				l_title = mainPopups.mainBoard.GetComponent<TextDictionary>().translateNow("textItemUpExtraMove","Item name");
				
				break;
		}
		
		mainPopups.popupItemUp.GetComponent<PopupItemUp>().showCongrat(l_title,
																		buyItemName,
																		textBuyCount);

	}
}
