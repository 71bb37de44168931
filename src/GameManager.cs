/*
 * Holds the scene's UI and scene actions. Its public methods show or hide the game-over, win and
 * help panels, and they restart the level, load the menu or quit, mostly with a sound. Scene
 * changes go through the SceneController on sceneManager.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{   
    public GameObject gameOverUI, winUI, helpUI, sceneManager;
    SoundEffectsManager soundEffectsManager;
    public GameObject character;

    void Awake()
    {
        // Resolves the clip holder once; every method below reads clips from it and plays them
        // through the static instance.
        soundEffectsManager = GameObject.FindGameObjectWithTag("SFX").GetComponent<SoundEffectsManager>();
    }

    public void GameOver()
    {
        gameOverUI.SetActive(true);
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.gameOver);
    }

    public void Help()
    {
        helpUI.SetActive(true);
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.select);
    }

    public void Close()
    {
        helpUI.SetActive(false);
    }
    
    public void Win()
    {   
        winUI.SetActive(true);
        // The coroutine runs on this manager rather than on the character, so deactivating the
        // character below does not cancel the delayed sound.
        StartCoroutine(SFXAfterSeconds());
        // The win music starts at once, and the win sound follows three seconds later.
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.winBGM);
        character.SetActive(false);
    }

    public void Restart()
    {
        // RestartScene is called before the select sound is requested.
        sceneManager.GetComponent<SceneController>().RestartScene();
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.select);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void MainMenu()
    {
        // The scene is loaded by its name, which must match a scene available to the build.
        sceneManager.GetComponent<SceneController>().LoadScene("Main Menu");
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.select);
    }

    IEnumerator SFXAfterSeconds()
    {
        yield return new WaitForSeconds(3f);
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.win);
    }
}
