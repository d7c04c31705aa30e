/*
 * Restores and saves two mute settings, stored in PlayerPrefs as the strings "true" and "false".
 * Music is muted through the background AudioSource, and all other sound through the global
 * AudioListener volume. The update methods mute on mode 1, unmute on any other value, and save the
 * choice.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

    public AudioSource backGroundMusic;
    public GameObject muteSprite;
    public GameObject soundSprite;

    void Awake() {
        // The music ignores listener volume, so muting sound by setting the listener volume to 0
        // leaves the music audible.
        backGroundMusic.ignoreListenerVolume = true;
        if(PlayerPrefs.HasKey("isMusicSetToMute")) {
            if(PlayerPrefs.GetString("isMusicSetToMute") == "true") {
                backGroundMusic.mute = true;
                muteSprite.SetActive(true);
            }
            else {
                backGroundMusic.mute = false;
                backGroundMusic.playOnAwake = true;
                backGroundMusic.Play();
                muteSprite.SetActive(false);
            }
        }
        else {
            // On first run the music defaults to unmuted and that choice is saved. The mute sprite
            // is left as it is in this branch.
            PlayerPrefs.SetString("isMusicSetToMute", "false");
            backGroundMusic.Play();
        }

        if(PlayerPrefs.HasKey("isSoundSetToMute")) {
            if(PlayerPrefs.GetString("isSoundSetToMute") == "true") {
                AudioListener.volume = 0;
                soundSprite.SetActive(true);
            }
            else {
                AudioListener.volume = 1;
                soundSprite.SetActive(false);
            }
        }
        else {
            AudioListener.volume = 1;
            soundSprite.SetActive(false);
            PlayerPrefs.SetString("isSoundSetToMute", "false");
        }
    }

    public void UpdateMusicMode(int mode) {

        backGroundMusic.ignoreListenerVolume = true;

        if(mode == 1) {
            backGroundMusic.mute = true;
            muteSprite.SetActive(true);
            PlayerPrefs.SetString("isMusicSetToMute", "true");
        }
        else {
            // Any mode other than 1, for example 0, unmutes the music. Play starts the clip again
            // from its start.
            backGroundMusic.mute = false;
            backGroundMusic.Play();
            muteSprite.SetActive(false);
            PlayerPrefs.SetString("isMusicSetToMute", "false");
        }
    }

    public void UpdateSoundMode(int mode) {

        backGroundMusic.ignoreListenerVolume = true;

        // Mode 1 silences everything that follows listener volume, which is all audio except this
        // music.
        if(mode == 1) {
            AudioListener.volume = 0;
            soundSprite.SetActive(true);
            PlayerPrefs.SetString("isSoundSetToMute", "true");
        }
        else {
            AudioListener.volume = 1;
            soundSprite.SetActive(false);
            PlayerPrefs.SetString("isSoundSetToMute", "false");
        }
    }

    void AnalyticsEvent(string type, string status) {
    }
}
