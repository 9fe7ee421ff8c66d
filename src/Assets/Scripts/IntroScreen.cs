using UnityEngine;
public class IntroScreen : MonoBehaviour {
	public PanelLoading panelLoading;
	private bool isFirst;
	// Use this for initialization
	void Start () {
		isFirst = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void LateUpdate () {
		// Cleared before loading so scene_starter is requested only on the first LateUpdate.
		if (isFirst) {
			isFirst = false;
			Application.LoadLevel ("scene_starter");
		}
	}
}
