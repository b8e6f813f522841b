/*
 * Plays menu and in-game music on the attached audio source, fading between clips. The set methods
 * only pick the next clip and raise the fade-out flag. Update then lowers the volume to zero over
 * about one second, swaps in that clip and plays it. It fades the clip back up only if sound is
 * enabled in Configuration.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

	[SerializeField]
	private AudioClip MenuMusic;
	[SerializeField]
	private AudioClip[] IngameMusic;

	private int indiceIngameMusic;
	private bool _inGame;
	private bool _inMenu;
	
	private bool _fadeOut;
	private bool _fadeIn;

	private AudioClip _nextClip;

	private void Start(){
		indiceIngameMusic = 0;
		if(!Configuration.Instance.getSound()) {
			audio.volume = 0.0f;
		} else {
			audio.volume = 1.0f;
		}
	}
	// Update is called once per frame
	private void Update () {
		if(_fadeOut) {
			audio.volume -= 1.0f * Time.deltaTime;
			if(audio.volume <= 0) {
				audio.volume = 0;
				_fadeOut = false;
				if(Configuration.Instance.getSound()) {
					_fadeIn = true;
				}
				audio.clip = _nextClip;
				audio.Play ();
			}
		} else if(_fadeIn) {
			audio.volume += 1.0f * Time.deltaTime;
			if(audio.volume >= 1.0f) {
				audio.volume = 1.0f;
				_fadeIn = false;
			}
		}
	}

	public void setFadeInInGameMusic(){
		_fadeIn = Configuration.Instance.getSound();
		audio.volume = 0;
	}

	public void setInGameMusic() {
		if(!_inGame) {
			_inGame = true;
			_inMenu = false;
			_fadeOut = true;
			// Clips rotate: with three clips the index runs 0, 1, 2, then wraps back to 0.
			_nextClip = IngameMusic[indiceIngameMusic];
			indiceIngameMusic ++;
			
			if(indiceIngameMusic == IngameMusic.Length) {
				indiceIngameMusic = 0;
			}
		}
	}

	public void setMenuMusic() {
		if(!_inMenu) {
			_inMenu = true;
			_inGame = false;
			_fadeOut = true;
			_nextClip = MenuMusic;
		}
	}

	public void setEnabled(bool pValue) {
		if(pValue) {
			audio.volume = 1.0f;
		}
		else {
			audio.volume = 0.0f;
			// Stops Update from raising the muted volume again.
			_fadeIn = false;
		}
	}
}
