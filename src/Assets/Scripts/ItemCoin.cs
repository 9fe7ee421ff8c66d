/*
 * A coin item that collects positions through setCoinPosition and then, in the same frame's
 * LateUpdate, spawns one staggered coin effect per position before playing its destroy animation.
 */
using UnityEngine;
using System.Collections.Generic;
public class ItemCoin : ItemObj {
	public List<Vector3> coinPositions = new List<Vector3>();
	// Use this for initialization
	void Start () {
		GetComponent<Animation>().Play("animItemCreate");
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
	}
	
	void LateUpdate() {
		if (isDestroy) {
			float i = 0.5f;
			// Each effect starts 0.35 s after the previous one: 0.5, 0.85, 1.2 and so on.
			for (int index = 0; index < coinPositions.Count; index ++) {	
				Vector3 coinPosition = coinPositions[index];
				gameBoard.mainBoard.addEffectBonusUp(coinPosition, "coinUp", i);
				i+=0.35f;
			}
			// Clearing the list and the flag makes each batch play once. Positions added later
			// start a new batch.
			coinPositions.Clear ();
			isDestroy = false;
			Vector3 position = new Vector3(transform.position.x, transform.position.y, (-5.0f));
			transform.position = position;
			GetComponent<Animation>().Play("animItemDestroy");
		}
	}
	
	public void setCoinPosition(Vector3 p_position) {
		coinPositions.Add (p_position);
		isDestroy = true;
	}
}
