using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;




/// <summary>
/// Holds only the title and description texts; it sets nothing itself.
/// </summary>
public class PopupWarning : MonoBehaviour {

	public TextMesh textTitle;
	public TextMesh textDescription;

	// Use this for initialization
	void Start () {


	}
		
	// Update is called once per frame
	void Update () {


	}

}
