/*
 * Finds the listener and audio sources by object name in Awake and keeps the listener's object
 * alive across scene loads. It exposes calls to play the bite and background sounds and to check
 * whether the background music is playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public AudioSource biteAudio;
    public AudioSource backGroundAudio;
	public AudioListener listener;

	// Use this for initialization
	void Awake () {
		// GameObject.Find returns null for missing or inactive objects, so any of these lookups
		// then throws NullReferenceException when GetComponent is called.
		listener = GameObject.Find("Music").GetComponent<AudioListener>();

		DontDestroyOnLoad(listener.gameObject);

		backGroundAudio = GameObject.Find("Background Music").GetComponent<AudioSource>();
        biteAudio = GameObject.Find("Bite Sound").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update () {

    }

    public void PlayBiteSound() {
        biteAudio.Play();
    }

	public void PlayBackgroundMusic() {
		backGroundAudio.Play();
	}

	public bool isBackgroundMusicPlaying() {
		return backGroundAudio.isPlaying;
	}
}
