/*
 * Scrolls the map camera up and down by mouse drag, keeping it between gameMap's bottomBound and
 * topBound.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour {
	public GameMap gameMap;
	
	private Vector3 dragOrigin;
	public float dragSpeed = 2f;
	
	// Use this for initialization
	void Start () {
		// Starts the camera level with the current map button, clamped to the bounds.
		if (gameMap.currentMapButton != null) {
			Vector3 pos = new Vector3 (0, gameMap.currentMapButton.transform.position.y, transform.position.z);
			
			pos.y = Mathf.Clamp (pos.y, gameMap.bottomBound, gameMap.topBound);
			
			transform.position = pos;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void LateUpdate ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			dragOrigin = Input.mousePosition;
			return;
		}
		
		if(!Input.GetMouseButton(0)) return;
		
		// The offset is measured from the press point, not the last frame, so holding still away
		// from it keeps scrolling: with a full-screen camera, a drag of 10% of screen height
		// upward moves the camera -0.2 units per frame at dragSpeed 2.
		Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - dragOrigin);
		Vector3 move = new Vector3(0, pos.y * -1 * dragSpeed, 0);
		
		Vector3 newCamPos = transform.position + move;
		
		newCamPos.y = Mathf.Clamp (newCamPos.y, gameMap.bottomBound, gameMap.topBound);
		
		transform.position = newCamPos;
	}
}
