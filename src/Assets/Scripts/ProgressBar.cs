/*
 * Draws a bar by scaling newProgress along x to the share of maxValue reached; redefineProgress
 * sets the range and drawProgress the current value.
 */
using UnityEngine;

using UnityEngine.UI;


[ RequireComponent (typeof(RectTransform)) ]
public class ProgressBar : MonoBehaviour {

	public GameObject newProgress;

	public float progressPrecent; 
	
	public float curProgress;
	
	public float maxValue = 100f;
	
	// Use this for initialization
	void Start () {
		
				
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void redefineProgress(float p_maxValue) {
		maxValue = p_maxValue;
		
		// Percent per unit; until this is called progressPrecent is 0, and drawProgress then
		// always draws an empty bar.
		progressPrecent = 100f / p_maxValue; 

	}

	public void drawProgress(float p_progress) {

		curProgress = p_progress;

		// Works out progress divided by max, e.g. max 200 and progress 50 give 0.5*50/100 = 0.25.
		float l_newPercent = progressPrecent * curProgress / 100f; 
		
		l_newPercent = Mathf.Clamp(l_newPercent,0,1);
		
		newProgress.transform.localScale = new Vector3 (l_newPercent, 1f, 1f);
	}

}
