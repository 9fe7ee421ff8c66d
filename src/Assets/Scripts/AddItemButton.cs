/*
 * Runs a HUD counter button whose role comes from its GameObject name: "infoHealth" shows lives
 * and "infoCoin" shows coins, both read from mainBoard's player data each frame. Tapping health
 * opens the heart purchase; tapping coins starts the rewarded-video coin flow.
 */
using UnityEngine;

public class AddItemButton : MonoBehaviour {
	public MainPopups mainPopups;
	public TextMesh textItemCount;
	
	public GameObject spriteAddIcon;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (name.Equals ("infoHealth")) 
		{
			spriteAddIcon.SetActive (mainPopups.mainBoard.playerData.totalLife <= 0);
			textItemCount.text = "x "+mainPopups.mainBoard.playerData.totalLife;
			
			// The collider is on only when lives are 0 or below, so the heart purchase can be
			// tapped only then.
			GetComponent<CircleCollider2D> ().enabled = mainPopups.mainBoard.playerData.totalLife <= 0;
		}
		
		if (name.Equals ("infoCoin")) 
		{
			spriteAddIcon.SetActive (true);
			textItemCount.text = "x "+mainPopups.mainBoard.playerData.totalCoin;
		}
	}
	
	void OnMouseUp ()
	{
		if (name.Equals ("infoHealth")) 
		{
			mainPopups.buyItemSet("heartUp");
		}
		
		if (name.Equals ("infoCoin")) 
		{
			StartCoroutine (mainPopups.mainBoard.adManager.openOfferWall());
		}
	}
}
