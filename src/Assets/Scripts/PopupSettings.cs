/*
 * Holds an editable copy of the game settings while the settings popup is open. Start copies
 * language, sound mute and vibration mute from mainBoard.gameSettings into public fields; Update
 * shows those fields each frame. saveSettings writes them back, saves, resumes, and reloads the
 * home scene so the choices take effect.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;




public class PopupSettings : MonoBehaviour {

	public MainPopups mainPopups;
	
	public Color colorActive;
	public Color colorInactive;

	/// <summary>
	/// Edits to these fields change only this popup's copy until saveSettings writes them back.
	/// </summary>
	public int langIndex;
	public bool muteSound;
	public bool muteVibration;

	/// <summary>
	/// Update indexes this array with langIndex, so langIndex must stay between 0 and the array
	/// length minus one.
	/// </summary>
	public GameObject[] langButtons = new GameObject[8];

	public GameObject activeLangSelecter;

	public TextMesh textMuteSound;
	public TextMesh textMuteVibration;

	// Use this for initialization
	void Start () {
		
		langIndex = mainPopups.mainBoard.gameSettings.langIndex;
		muteSound = mainPopups.mainBoard.gameSettings.muteSound;
		muteVibration = mainPopups.mainBoard.gameSettings.muteVibration;
		
	}
	
	void OnEnable() {
		Start ();
	}

	// Update is called once per frame
	void Update () {

		activeLangSelecter.transform.position = langButtons[langIndex].transform.position;
		
		if(!muteSound) {
			textMuteSound.text = "ON";
			// Rebuilding the colour from r, g and b sets alpha to 1 whatever alpha the configured
			// colour has.
			textMuteSound.color = new Color(colorActive.r, colorActive.g, colorActive.b);
		} else {
			textMuteSound.text = "OFF";
			textMuteSound.color = new Color(colorInactive.r, colorInactive.g, colorInactive.b);
		}

		if(!muteVibration) {
			textMuteVibration.text = "ON";
			textMuteVibration.color = new Color(colorActive.r, colorActive.g, colorActive.b);
		} else {
			textMuteVibration.text = "OFF";
			textMuteVibration.color = new Color(colorInactive.r, colorInactive.g, colorInactive.b);
		}
		
	}

	public void saveSettings() {

		mainPopups.mainBoard.gameSettings.langIndex = langIndex;
		mainPopups.mainBoard.gameSettings.muteSound = muteSound;
		mainPopups.mainBoard.gameSettings.muteVibration = muteVibration;
		mainPopups.mainBoard.saveGameSettings();

		// Settings are saved before the popup resumes and the home scene is loaded.
		mainPopups.clickButton("btnResume");

		mainPopups.mainBoard.loadScene("scene_home");
	}

}
