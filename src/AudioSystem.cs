/*
 * Plays looping menu music on one source and one-shot effects on another, under a single on/off
 * setting saved as "sounds". Start reads the setting into both volumes, and toggle flips it, saves
 * it and stops the music when switching off. While sound is on, Update fades the music out during
 * gameplay (isGame, set by setIsGame) and back in elsewhere, a small step per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioSystem : MonoBehaviour {

	public AudioSource audio;
	public AudioSource bgaudio;
	public bool isEnabled;
	public GameManager gm;
	public AudioClip menu;

	public AudioClip _flip;
	public AudioClip _goodjob;
	public AudioClip _coin;
	public AudioClip _death;
	public AudioClip skinunlock;
	public AudioClip win;
	public AudioClip _click;
	public bool isGame;
	// The fade running and the direction it was started in, so that Update starts one only on a change.
	IEnumerator fade;
	bool fadeGame;

    public void setIsGame(bool value) {
        isGame = value;
        log("Audio: isGame: " + isGame);
    }

	void Start() {
		// This replaces any GameManager assigned in the Inspector with the one on this object.
		gm = transform.GetComponent<GameManager>();
		bgaudio.clip = menu;
		bgaudio.loop = true;
		// The default of 1 keeps sound on at first launch.
		isEnabled = (PlayerPrefs.GetInt("sounds", 1) == 1);
		log("Audio: isEnabled: " + isEnabled);
		if(isEnabled) {
            audio.volume = 1.0f;
            bgaudio.volume = 1.0f;
        }
        else {
            audio.volume = 0.0f;
            bgaudio.volume = 0.0f;
        }
	}

    /// <summary>
    /// While sound is on, a fade coroutine starts in the direction set by isGame whenever that
    /// direction changes, stopping the one before it.
    /// </summary>
    void Update() {
        if (isEnabled && (fade == null || fadeGame != isGame)) {
            if (fade != null) StopCoroutine(fade);
            fadeGame = isGame;
            if (isGame) {
                StartCoroutine(fade = bg_off());
            }
            else {
                StartCoroutine(fade = bg_on());
            }
        }
    }

    IEnumerator bg_on() {
        if (!bgaudio.isPlaying) {
            bgaudio.Play();
        }
        while (bgaudio.volume < 1.0f) {
            // At 0.0005 per frame, a fade from 0 to 1 takes 2000 frames, about 33 seconds at 60
            // fps.
            bgaudio.volume += 0.0005f;
            yield return null;
        }
    }

    IEnumerator bg_off() {
        while (bgaudio.volume > 0.0f) {
            bgaudio.volume -= 0.0005f;
            yield return null;
        }
        // The music stops only after the volume has reached zero.
        bgaudio.Stop();
    }

	public void click() {
        audio.PlayOneShot(_click);
    }

	public void flip() {
        audio.PlayOneShot(_flip);
    }

	public void coin() {
        audio.PlayOneShot(_coin);
    }

    public void hit() {
        audio.PlayOneShot(_death);
    }

    public void skinunlocked() {
        audio.PlayOneShot(skinunlock);
    }

    public void levelcomplete() {
        audio.PlayOneShot(win);
    }

    public void toggle() {
        isEnabled = !isEnabled;
        if (isEnabled) {
            audio.volume = 1;
            bgaudio.volume = 1;
            fade = null;
            PlayerPrefs.SetInt("sounds", 1);
        }
        else {
            audio.volume = 0;
            bgaudio.volume = 0;
            // Fades do not start while sound is off, so the music stays stopped until a toggle back
            // on lets a new bg_on restart it.
            bgaudio.Stop();
            PlayerPrefs.SetInt("sounds", 0);
        }
        PlayerPrefs.Save();
        log("Audio: isEnabled: " + isEnabled);
    }

    void log(string s) {
        Debug.Log(s);
    }

	public void goodjob() {
		audio.PlayOneShot(_goodjob);
	}
}
