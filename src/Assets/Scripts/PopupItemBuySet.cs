/*
 * Sells a booster in three bundles: six for coins, three for coins, and three for watching a video
 * ad. Start looks up the unit price and sprite for buyItemName and works out the two coin prices
 * with mainBoard's discounts. buyItem charges or runs the ad, then queues one bonus effect per
 * item, starting from the bought bundle's sprite. isBought links buyItem to LateUpdate, which
 * closes the popup once mainBoard.bonusList is empty.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;

using System.Collections;

using System.Collections.Generic; 

using System;



public class PopupItemBuySet : MonoBehaviour {
	
	public MainPopups mainPopups;
	
	/// <summary>
	/// Item counts for the three bundles; bundle 3 costs no coins and is paid for with an ad.
	/// </summary>
	private int itemBuyCount1 = 6;
	private int itemBuyCount2 = 3;
	private int itemBuyCount3 = 3;
	
	private int itemBuyPrice1;
	private int itemBuyPrice2;
	private int itemBuyPrice3;
	
	public string buyItemName;
	
	public TextMesh textItemName;
	public TextMesh textItemDescription;
	
	public Sprite spriteHeart;
	public Sprite spriteCoin;
	public Sprite spriteBombAround;
	public Sprite spriteBombAll;
	public Sprite spriteBombSame;
	public Sprite spriteSideChanger;
	
	public SpriteRenderer spriteBuySet1;
	public SpriteRenderer spriteBuySet2;
	public SpriteRenderer spriteBuySet3;
	
	public TextMesh textBuyCount1;
	public TextMesh textBuyCount2;
	public TextMesh textBuyCount3;
	public TextMesh textBuyPrice1;
	public TextMesh textBuyPrice2;
	public TextMesh textBuyPrice3;
	public TextMesh textTotalCoins;
	
	
	/// <summary>
	/// Set by buyItem after the effects are queued; LateUpdate clears it and closes the popup.
	/// </summary>
	private bool isBought;
	
	// Use this for initialization
	void Start () {
		
		Sprite l_sprite = null;
		int l_price = 0;
		switch(buyItemName) {
		case "heartUp":
			
			l_price = mainPopups.mainBoard.priceHeart;
			l_sprite = spriteHeart;

			break;
		case "swapSideUp":
			
			l_price = mainPopups.mainBoard.priceSideChanger;
			l_sprite = spriteSideChanger;
			
			break;
		case "bombUp":
			
			l_price = mainPopups.mainBoard.priceBombAround;
			l_sprite = spriteBombAround;
			
			break;
		case "bombSameUp":
			
			l_price = mainPopups.mainBoard.priceBombSame;
			l_sprite = spriteBombSame;
			
			break;
		case "bombAllUp":
			
			l_price = mainPopups.mainBoard.priceBombAll;
			l_sprite = spriteBombAll;
			
			break;
		}
		
		// Bundle price is unit price times count times discount, floored, e.g. priceHeart 10 with
		// discountSet2 0.8 gives floor(10*6*0.8) = 48.
		itemBuyPrice1 = Mathf.FloorToInt(l_price * itemBuyCount1 * mainPopups.mainBoard.discountSet2);
		// Same formula with discountSet3, e.g. 10*3*0.9 = 27.
		itemBuyPrice2 = Mathf.FloorToInt(l_price * itemBuyCount2 * mainPopups.mainBoard.discountSet3);
		itemBuyPrice3 = 0;
		
		spriteBuySet1.sprite = l_sprite;
		spriteBuySet2.sprite = l_sprite;
		spriteBuySet3.sprite = l_sprite;
		textItemName.text = mainPopups.mainBoard.GetComponent<TextDictionary>().translateNow("text-"+buyItemName,"Item name");
		textItemDescription.text = 
			mainPopups.mainBoard.GetComponent<TextDictionary>().translateNow("textDesc-"+buyItemName,"Item name");
		
	}
	
	/// <summary>
	/// Recomputes prices and texts each time the popup is shown, because buyItemName may have
	/// changed since the last time.
	/// </summary>
	void OnEnable() {
		
		Start ();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		textBuyCount1.text = "x"+itemBuyCount1;
		textBuyCount2.text = "x"+itemBuyCount2;
		textBuyCount3.text = "x"+itemBuyCount3;
		
		textBuyPrice1.text = itemBuyPrice1+string.Empty;
		textBuyPrice2.text = itemBuyPrice2+string.Empty;
		textBuyPrice3.text = itemBuyPrice3+string.Empty;
		
		textTotalCoins.text = "x "+mainPopups.mainBoard.playerData.totalCoin;
		
	}
	
	void LateUpdate () {
		
		// Waits until the queued bonus effects have left mainBoard.bonusList before going back, so
		// the popup stays open while they play.
		if(isBought && mainPopups.mainBoard.bonusList.Count <= 0) {
			isBought = false;
			
			mainPopups.clickButton("backButton");
		}
		
	}
	
	/// <summary>
	/// Coroutine: it must be run with StartCoroutine, and it yields only while waiting for an ad in
	/// bundle 3.
	/// </summary>
	public IEnumerator buyItem(string p_setName) {
		
		int l_buyCount = 0;
		int l_buyPrice = 0;
		
		// Stays at the origin if p_setName matches no bundle; in that case l_buyCount is 0 and no
		// effects are queued.
		Vector3 l_startPosition = new Vector3(0f,0f,0f);
		
		switch(p_setName) {
			case "btn_buyItemSet1":
				
				l_buyCount = itemBuyCount1;
				l_buyPrice = itemBuyPrice1;
				
				l_startPosition = spriteBuySet1.transform.position;
				
				break;
			case "btn_buyItemSet2":
				
				l_buyCount = itemBuyCount2;
				l_buyPrice = itemBuyPrice2;
				
				l_startPosition = spriteBuySet2.transform.position;
				
				break;
			case "btn_buyItemSet3":
				
				l_buyCount = itemBuyCount3;
				l_buyPrice = itemBuyPrice3;
				
				l_startPosition = spriteBuySet3.transform.position;
				
				// A tap while a video is already playing is ignored, so two ads cannot overlap.
				if(mainPopups.mainBoard.adManager.isWatchingVideo()) {
					
					yield break;
					
				} else {
					
					mainPopups.mainBoard.adManager.watchVideoAd();
					
					// The ad has to start and finish with a reward; a failed start ends silently,
					// and an unrewarded view shows a warning.
					if(mainPopups.mainBoard.adManager.isWatchingVideo()) {
						while(mainPopups.mainBoard.adManager.isWatchingVideo()) {
							
							yield return null;
						}
						
						if(mainPopups.mainBoard.adManager.isRewarded()) {

						} else {
							mainPopups.showWarning(string.Empty, "textNoReward");
							
							yield break;
						}
					} else {
						
						yield break;
					}
					
					
				}
				
				break;
		}
		
		// Ad bundle skips the coin check; it has already been paid for by the rewarded video
		// above.
		if(p_setName.Equals ("btn_buyItemSet3")) {
			mainPopups.mainBoard.gpgManager.sendEvent2GPG("BuyItem_byAd");
		} else {
			// Paying exactly the whole balance is allowed; a shortfall opens the out-of-coin popup
			// and nothing is granted.
			if(l_buyPrice > mainPopups.mainBoard.playerData.totalCoin) {
				mainPopups.clickButton ("outOfCoin");
				yield break;
			} else {
				mainPopups.mainBoard.addCoin(l_buyPrice*-1);
				mainPopups.mainBoard.startPlaySfx(mainPopups.mainBoard.audioSfxItemBuy);
				
				mainPopups.mainBoard.gpgManager.sendEvent2GPG("BuyItem_byCoin");
			}
		}
		
		// Effects are staggered by 0.15s, e.g. six items start at 0.5, 0.65, 0.8, 0.95, 1.1 and
		// 1.25 seconds.
		float l_startTimer = 0.5f;
		for(int i=0;i<l_buyCount;i++) {
			
			mainPopups.mainBoard.addEffectBonusUp(l_startPosition, 
				buyItemName,
				l_startTimer);
			
			l_startTimer += 0.15f;
			
		}
		
		isBought = true;
		
	}
	
	
	
}
