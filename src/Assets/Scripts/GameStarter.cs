using UnityEngine;

public class GameStarter : MonoBehaviour {
	public MainBoard mainBoard;
	public GameObject levelSlide;
	public GameObject levelNumber;
	public GameObject rankName;
	public int curLevel;
	private float counter;
	private bool isFirst;
	private int startAt = 3;
	void Awake () { 
		
	}
	// Use this for initialization
	void Start () {
		isFirst = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void LateUpdate () {
		// Loads scene_home once, on the first LateUpdate after Start has set isFirst; every later
		// frame skips it.
		if (isFirst) {
			mainBoard.loadScene("scene_home");
			isFirst = false;
		}
	}
}
