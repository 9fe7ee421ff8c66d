using UnityEngine;

public class TextLanguage : MonoBehaviour
{
	public MainBoard mainBoard;
	//Default Text
	private string[] text_value = new string[100];
	//Translate Text
	private string[] text_translation = new string[100];
	private string[] text_english = new string[100];

	// Use this for initialization
	void Awake ()
	{
		if (mainBoard == null) {
			mainBoard = GameObject.Find ("mainBoard").GetComponent<MainBoard> ();
		}
	}
	// Use this for initialization
	void Start ()
	{
		// The object's name is the lookup key, and its current text is the default.
		GetComponent<TextMesh> ().text = mainBoard.GetComponent<TextDictionary> ().translateNow (this.name, GetComponent<TextMesh> ().text);


	}
	/// <summary>
	/// This re-translates on every enable, so a changed langIndex appears once the object is
	/// enabled again. If this runs before TextDictionary.Awake, the later Start call fills the
	/// text.
	/// </summary>
	void OnEnable(){
		Start ();
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
