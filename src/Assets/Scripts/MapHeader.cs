using UnityEngine;

public class MapHeader : MonoBehaviour {
	public int rankNumber;
	public SpriteRenderer headerSprite;
	// Use this for initialization
	void Start () {
		// Rank 3 loads Sprites/map/lvl_header3.
		headerSprite.sprite = Resources.Load<Sprite>("Sprites/map/lvl_header"+rankNumber);
	}	
	// Update is called once per frame
	void Update () {
	}
}
