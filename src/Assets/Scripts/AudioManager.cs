/*
 * Keeps background music playing or stopped across scene loads, following a sound setting saved in
 * PlayerPrefs under "PlaySound" (1 on, 0 off). Start loads the saved value, or 1 when none exists,
 * into b_playSound. Update then starts or stops the attached AudioSource every frame to match it.
 * AudioButton flips the flag, plays a click when sound is turned on, and saves the new value.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {
    private Button audioButton;
    private Text audioButtonText;
    private bool b_playSound;
    // Use this for initialization
    void Awake() {
        // Keeps this object, and its music, alive when a new scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start() {
        // Writing back the saved value, or 1 if none, makes sure the key exists before it is read.
        PlayerPrefs.SetInt("PlaySound", PlayerPrefs.GetInt("PlaySound", 1));
        PlayerPrefs.Save();
        
        if (PlayerPrefs.HasKey("PlaySound")) {
            if (PlayerPrefs.GetInt("PlaySound") == 0) {
                b_playSound = false;
            }
            else {
                b_playSound = true;
            }
        }
        else {
            PlayerPrefs.SetInt("PlaySound", 1);
            PlayerPrefs.Save();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (b_playSound) {
            if (!GetComponent<AudioSource>().isPlaying) {
                GetComponent<AudioSource>().Play();
            }
        }
        else {
            GetComponent<AudioSource>().Stop();
        }
    }

    public void AudioButton() {
        b_playSound = !b_playSound;
        if (b_playSound) {
            ClickSound();
            PlayerPrefs.SetInt("PlaySound", 1);

        } else {
            PlayerPrefs.SetInt("PlaySound", 0);
        }
        PlayerPrefs.Save();
    }

    public bool GetSound() {
        return b_playSound;
    }
    
    private void ClickSound() {
        // Requires a scene object named SFXManager that carries an SFXManager component.
        SFXManager sfxManager = GameObject.Find("SFXManager").GetComponent<SFXManager>();
        sfxManager.PlayClick();
    }
}
