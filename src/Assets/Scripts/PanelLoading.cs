/*
 * Animates the loading label by adding a dot every half second and going back to the original text
 * after the fourth dot.
 */
using UnityEngine;

public class PanelLoading : MonoBehaviour {
	public TextMesh textLoading;
	public TextMesh textProgress;
	public string textLoadingString;
	public float counterSec;
	public int dotCounter;
	public ProgressBar progressBar;	
	void Awake() {
		enabled = true;
	}
	// Use this for initialization
	void Start () {
		counterSec = 0;
		// The text captured here is the base that each dot cycle goes back to.
		textLoadingString = textLoading.text;
	}	
	// Update is called once per frame
	void Update () {
		if (!enabled) {
			return;
		}
		if (counterSec >= 0.5f) {
			textLoading.text = textLoading.text + ".";
			counterSec = 0f;
			dotCounter++;
		}
		// The fourth dot is added and cleared in the same frame, so at most three dots are ever
		// seen.
		if (dotCounter >= 4) {
			textLoading.text = textLoadingString;
			dotCounter = 0;
		}
		counterSec += Time.deltaTime;
	}
}
