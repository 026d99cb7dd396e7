/*
 * Drives a loading screen for the additive load of the FirstPlayable scene, with tutorial slides
 * shown first until a PlayerPrefs key marks the tutorial finished. Start either skips the
 * tutorial, showing the loading canvases and destroying the slides, or shows the first slide with
 * the progress bar hidden; in both cases it starts the load coroutine. OnGUI copies the load's
 * progress into the bar and the percentage label. Once the load ends and no tutorial is running,
 * the code waits for GameController.Instance, sets its splashLoadingDone flag and destroys the
 * loading objects and itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadFirstPlayable : MonoBehaviour {
    public Text loadingProgressPercentage;
    /// <summary>
    /// Stays null until LoadALevel starts the load; OnGUI and WaitTutorialFinished both read it.
    /// </summary>
    AsyncOperation async = null;
    public EnergyBar loadingBar;
    public GameObject progressBarCanvas;
    public GameObject tutorialBackground;
    public GameObject eventSystem;
    public GameObject loadingCanvas;
    public GameObject[] tutorialSlides;
    bool tutorialStarted;

    void Start() {
		Application.targetFrameRate = 60;
        if (loadingBar != null) {
            loadingBar.animationEnabled = true;
        }
        if (PlayerPrefs.HasKey("FirstSceneTutorialFinished")) {
            progressBarCanvas.SetActive(true);
            loadingCanvas.SetActive(true);
            tutorialStarted = false;
            foreach (GameObject tutorialSlide in tutorialSlides) {
                Destroy(tutorialSlide);
            }
            Destroy(tutorialBackground);
        } else {
            tutorialStarted = true;
            progressBarCanvas.SetActive(false);
            // Tutorial Setup
            
            tutorialSlides[0].SetActive(true);
        }
        StartCoroutine("LoadALevel", "FirstPlayable");

    }

    IEnumerator LoadALevel(string levelName) {
		async=Application.LoadLevelAdditiveAsync(levelName);
		yield return async;
        // While the tutorial runs, teardown is left to WaitTutorialFinished, which waits on the
        // same operation.
        if (!tutorialStarted) {
            while (GameController.Instance == null) {
                yield return null;
            }
            GameController.Instance.splashLoadingDone = true;
            DestroyBufferLevelGameObjects(true);
        }
    }
	void OnGUI() {
        if (async != null && loadingBar != null) {
		    loadingBar.animValueF  = async.progress;
            // progress runs from 0 to 1, so 0.456 becomes 45.6 and prints as "46%".
            loadingProgressPercentage.text = (async.progress * 100).ToString("F0") + "%";
        }
	}

    void DestroyBufferLevelGameObjects(bool destroyLoadFirstPlayableScript) { 
        if (eventSystem != null) {
            Destroy(eventSystem);
        }
        if (progressBarCanvas.transform.root.gameObject != null) {
            Destroy(progressBarCanvas);
        }
        if (tutorialBackground != null) {
            Destroy(tutorialBackground);
        }
        // Slides already destroyed in Start compare equal to null under Unity's equality, so they
        // are skipped here.
        foreach (GameObject tutorialSlide in tutorialSlides) {
            if (tutorialSlide != null) {
                Destroy(tutorialSlide);
            }
        }
        if (destroyLoadFirstPlayableScript) {
            Destroy(gameObject);
            Destroy(loadingCanvas);
        }
    }

    public void TutorialFinished() {
        PlayerPrefs.SetInt("FirstSceneTutorialFinished", 1);
        StartCoroutine("WaitTutorialFinished");
    }

    IEnumerator WaitTutorialFinished() {
        progressBarCanvas.SetActive(true);
        loadingCanvas.SetActive(true);
        // Waits for the load started in Start; if it already completed during the tutorial, the
        // coroutine carries straight on to teardown.
        yield return async;
        while (GameController.Instance == null) {
            yield return null;
        }
        GameController.Instance.splashLoadingDone = true;
        DestroyBufferLevelGameObjects(true);
    }
}
