/*
 * Decorates one map section for its rank: it loads the path tile sprite, gives every paired
 * decorative object the rank's special sprite and, for any rank other than 8, turns each pair by
 * the same random angle.
 */
using UnityEngine;

public class MapTile : MonoBehaviour {
	public GameMap gameMap;
	public int rankNumber;
	public SpriteRenderer tileSprite;
	public MapButton[] mapButtons = new MapButton[8];
	public GameObject[] flyObjects1 = new GameObject[6];
	public GameObject[] flyObjects2 = new GameObject[6];

	// Use this for initialization
	void Start () {
		tileSprite.sprite = Resources.Load<Sprite>("Sprites/map/path_tile_lvl"+rankNumber);

		// The loop runs to flyObjects1.Length and also indexes flyObjects2, so flyObjects2 needs
		// at least as many entries.
		for (int i = 0; i < flyObjects1.Length; i++) {
			flyObjects1[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/map/special_for_lvl" + rankNumber);
			flyObjects2[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/map/special_for_lvl" + rankNumber);
			if (rankNumber != 8) {
				// Random.Range with ints excludes its maximum, so r is 0 to 15 and the angle is a
				// multiple of 22.5 from 0 to 337.5 degrees.
				int r = Random.Range(0,16);
				Vector3 v = new Vector3(0, 0, r * 22.5f);
				flyObjects1[i].transform.Rotate(v);
				flyObjects2[i].transform.Rotate(v);
			}
		}
	}	
	// Update is called once per frame
	void Update () {
	}
}
