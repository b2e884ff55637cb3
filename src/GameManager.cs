/*
 * Keeps a static instance set in Awake so other scripts can call NextLevel and RestartLevel. Each
 * of these fades the UI overlay to opaque, then loads the next or the same scene through Invoke
 * just after the fade. Start begins looping the first song after one second at zero volume. Update
 * then raises the volume while the song plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    public static GameManager instance;
    public Image overlay;
    private AudioSource audio;
    public AudioClip[] songs;
    private IEnumerator coroutine;
    private float fadeTime = 0.5f;
    IEnumerator PlayMusic(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        audio.Play();
    }
    void Start() {
        audio = GetComponent<AudioSource>();
        audio.loop = true;
        audio.volume = 0;
        audio.clip = songs[0];
        coroutine = PlayMusic(1);
        StartCoroutine(coroutine);
    }
    void Awake() {
        instance = this;
        // Fades the overlay out over fadeTime as the scene opens.
        overlay.CrossFadeAlpha(0, fadeTime, false);
    }
    void fadeIn() {
        if (audio.volume < 1 && audio.isPlaying) {
            // Starting from 0 at 0.1 per second, full volume is reached after about ten seconds of
            // playback.
            audio.volume += 0.1f * Time.deltaTime;
        }
    }
    void Update(){
        fadeIn();
    }
    public void NextLevel() {
        overlay.CrossFadeAlpha(1, 1, false);
        Invoke("LoadNextLevel", 1.2f);
    }
    void LoadNextLevel() {
        // Build index 4 wraps to scene 0. For example, index 2 loads 3, while index 4 loads 0.
        if(SceneManager.GetActiveScene().buildIndex+1==5) {
            SceneManager.LoadScene(0);
        }else {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
    public void RestartLevel() {
        overlay.CrossFadeAlpha(1, 2, false);
        Invoke("LoadSameLevel", 2.2f);
    }
    void LoadSameLevel() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
