/*
 * Fills the unlock popup with the sprite and translated description of the item named in itemName,
 * and refreshes both on every OnEnable so it can be reused for another item.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;




public class PopupItemUnlock : MonoBehaviour {


	public MainPopups mainPopups;

	public string itemName;
	
	public SpriteRenderer spriteItemUp;
	
	public TextMesh textItemUp_count;
	public TextMesh textItemUp_description;
	
	public Sprite spriteBombAround;
	public Sprite spriteBombAll;
	public Sprite spriteBombSame;
	public Sprite spriteSideChanger;
	
	// Use this for initialization
	void Start () {
		
		Sprite l_sprite = null;
		
		// Names matching no case, heartUp among them, leave the sprite empty; the description
		// lookup still runs using the name.
		switch(itemName) {
		case "swapSideUp":
			
			l_sprite = spriteSideChanger;
			
			break;
		case "bombUp":
			
			l_sprite = spriteBombAround;
			
			break;
		case "bombSameUp":
			
			l_sprite = spriteBombSame;
			
			break;
		case "bombAllUp":
			
			l_sprite = spriteBombAll;
			
			break;
		}
		
		spriteItemUp.sprite = l_sprite;
		textItemUp_description.text = 
			mainPopups.mainBoard.GetComponent<TextDictionary>().translateNow("textDesc-"+itemName,"Item name");
	}
	
	void Update () {
		
	}
	
	void OnEnable() {
		Start ();
	}


}
