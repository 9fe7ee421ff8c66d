using UnityEngine;

public class GroundObj : MonoBehaviour {
	public GameBoard gameBoard;
	public DiceObj activeDice;
	public ItemObj activeItem;
	public GroundObj groundLeft;
	public GroundObj groundRight;
	public GroundObj groundTop;
	public GroundObj groundBottom;
	private bool isFirst;
	void Awake () { 
		// Registers in Awake, so gameBoard must already be assigned in the scene, or this throws.
		gameBoard.grounds.Add(this);
	}
	// Use this for initialization
	void Start () {
		isFirst = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
