/*
 * A persistent singleton that plays short sound effects. Each Play method uses the first
 * AudioSource when it is idle and otherwise a second one added in Start, so two effects can
 * overlap. Update keeps both sources muted while Settings.GameSound is false.
 */
using StockExchange;
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;
	AudioSource Source1;        // the Source
	AudioSource Source2;		// Second Audio Source to be able to play 2 Sounds at Once
	public AudioClip Chance;
	public AudioClip Click;
	public AudioClip MoneyEarned;
	public AudioClip ErrorSound;
	public AudioClip XpEarned;
	
	void Awake(){
		// A later copy, for example one from a reloaded scene, destroys itself so that only the
		// first instance survives.
		if (Instance != null) {
			Destroy (gameObject);
		} else {
			Instance = this;
		}
	}


	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (gameObject);
		Source1 = GetComponent<AudioSource> ();
		// Both sources are assigned only here, so Play calls made before Start runs find them
		// unset.
		Source2 = this.gameObject.AddComponent<AudioSource> ();
	}
	
	/*		Music Players
	 *	
	 */


	public void PlayClickSound()
	{
		if (!Source1.isPlaying) {
			Source1.PlayOneShot (Click);
		} else {
			Source2.PlayOneShot (Click);
		}
	}

	public void PlayChanceSound()
	{
		if (!Source1.isPlaying) {
			Source1.PlayOneShot (Chance);
		} else {
			Source2.PlayOneShot (Chance);
		}	
	}

	public void PlayMoneyEarnedSound()
	{
		if (!Source1.isPlaying) {
			Source1.PlayOneShot (MoneyEarned);
		} else {
			Source2.PlayOneShot (MoneyEarned);
		}
	}

	public void PlayErrorSound()
	{
		if (!Source1.isPlaying) {
			Source1.PlayOneShot (ErrorSound);
		} else {
			Source2.PlayOneShot (ErrorSound);
		}
	}

	public void PlayXpEarnedSound(){
		if (!Source1.isPlaying) {
			Source1.PlayOneShot (XpEarned);
		} else {
			Source2.PlayOneShot (XpEarned);
		}

	}
	
	void Update () {
		Source1.mute = !Settings.GameSound;
		Source2.mute = !Settings.GameSound;
	}
}
