/*
 * Destroys its own object once startTimer seconds of frame time have passed, first taking it out
 * of mainBoard.coinList when the board lists it.
 */
using UnityEngine;

public class EffectExplode : MonoBehaviour {
	public MainBoard mainBoard;
	public float startTimer = 1f;
	public ParticleSystem particleExplode;
	private float counterSec;
	
	// Update is called once per frame
	void Update () {
		counterSec += Time.deltaTime;
		if (counterSec >= startTimer) {
			if (mainBoard != null && mainBoard.coinList.Contains(gameObject)) {
				mainBoard.coinList.Remove(gameObject);
			}
			Destroy(gameObject);
		}
	}
}
