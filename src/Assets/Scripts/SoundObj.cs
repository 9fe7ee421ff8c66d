/*
 * Plays one clip on this object's AudioSource and destroys its own GameObject once playback ends.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;




public class SoundObj : MonoBehaviour {
	
	/// <summary>
	/// Stops LateUpdate from destroying the object before LoadAndPlay has started a clip.
	/// </summary>
	private bool startPlaying = false;

	// Use this for initialization
	void Start () {
	
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	public void LoadAndPlay(AudioClip p_audio, bool is_mute) {
		
		GetComponent<AudioSource>().clip = p_audio;
		GetComponent<AudioSource>().mute = is_mute;
		GetComponent<AudioSource>().Play();
		
		startPlaying = true;
	}
	
	void LateUpdate() {
		
		if(startPlaying && !GetComponent<AudioSource>().isPlaying) {
			startPlaying = false;
			
			GameObject.Destroy(this.gameObject);
		}
		
	}
	
}
