/*
 * Plays a 2D animation in place of a dice's 3D model. Each frame the sprite follows the dice's x
 * and y at z -1 with no rotation. startAnim picks the clip by the dice's active number and hides
 * the model, and stopAnim undoes both.
 */
using UnityEngine;

public class AnimSprite : MonoBehaviour {
	public DiceObj diceObj;
	
	// Use this for initialization
	void Awake () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (diceObj != null)
		{
			transform.rotation = Quaternion.identity;	
			transform.position = new Vector3 (diceObj.transform.position.x, diceObj.transform.position.y, -1f);
		}
	}
	
	// ------------------------------
	public void startAnim () 
	{
		GetComponent<Animator> ().SetInteger ("activeNumber", diceObj.getActiveNumber ());
		diceObj.dice3D.SetActive (false);
	}
	
	void stopAnim ()
	{
		diceObj.dice3D.SetActive (true);
		gameObject.SetActive (false);
	}
}
