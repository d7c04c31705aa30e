using UnityEngine;

public class ExplosionsAudioPlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Needs an AudioSource on the same object; the sound plays once when the object spawns.
        GetComponent<AudioSource>().Play();
	}
}
