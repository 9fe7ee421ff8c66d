/*
 * A rock item that takes three hits. crackNow plays the animation and sound for the current
 * crackStep, and setCrackStep swaps the sprite and advances the step.
 */
using UnityEngine;
public class ItemRock : ItemObj {
	public SpriteRenderer spriteRock;
	public Sprite rockCrack1;
	public Sprite rockCrack2;
	public Sprite rockCrack3;
	
	public int crackStep = 1;
	// Use this for initialization
	void Start () {
		// A rock not wired to a board finds gameBoard by name and adds itself to its items once.
		if (gameBoard == null) {
			gameBoard = GameObject.Find("gameBoard").GetComponent<GameBoard>();
			if (gameBoard.items.IndexOf(this) < 0) {
				gameBoard.items.Add (this);
			}
		}
		// Starts every rock at step 1, whatever value was set in the Inspector.
		crackStep = 1;
		GetComponent<Animation>().Play("animItemCreate");
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
	}
	
	
	public void setCrackStep(int p_step) {
		// p_step 1 shows rockCrack2 and p_step 2 shows rockCrack3. Any other value leaves the
		// sprite unchanged, but crackStep still increases.
		switch (p_step) {
		case 1:
			spriteRock.sprite = rockCrack2;
		break;
		
		case 2:
			spriteRock.sprite = rockCrack3;
		break;
		}
		crackStep++;
	}
	
	public void crackNow() {
		if (crackStep == 1) {
			GetComponent<Animation>().Play("animItemRockCrack1");
			gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxRockCrack1);	
		} else if (crackStep == 2) {
			GetComponent<Animation>().Play("animItemRockCrack2");
			gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxRockCrack2);
		} else if (crackStep == 3) {
			// The third step plays the destroy clip and explodes in the rock colour. The
			// three-argument Color constructor sets alpha to 1.
			GetComponent<Animation>().Play("animItemDestroy");
			gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxRockCrack3);
			Color explodeColor = new Color(gameBoard.mainBoard.rockColor.r, gameBoard.mainBoard.rockColor.g,gameBoard.mainBoard.rockColor.b);
			gameBoard.addExplodeTo (transform.position,explodeColor);
		}
	}
	
	void LateUpdate() {
	}
}
