/*
 * Runs the main menu: it syncs three settings sliders with PlayerPrefs, switches between the menu
 * and settings panels, and on start shows the loading object, begins spawning a prefab and loads
 * the "Prolog" scene asynchronously. Settings are saved only when leaving the settings panel, and
 * reloaded into the sliders when opening it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class Menu : MonoBehaviour
{
    public Image ImageLoad;

    public GameObject PrefabLadon;

    public GameObject LoadObject;

    public GameObject MenuObject;
    public GameObject SettingParent;

    [Space(10f)]
    public Slider SliderSensitive;
    public Slider SliderSoundFX;
    public Slider SliderMusic;

    private int pRounded;

    private float spawnTimer;
    private float mode;

    private void Start()
    {
        // On the first run, the slider values become the stored defaults for any setting still at
        // 0; on later runs the stored values fill the sliders. A setting saved as exactly 0 is
        // treated as unset on the first run.
        if (PlayerPrefs.GetInt("FirstGame") == 0)
        {
            if (PlayerPrefs.GetFloat("Sensitive") == 0)
            {
                PlayerPrefs.SetFloat("Sensitive", SliderSensitive.value);
            }
            if (PlayerPrefs.GetFloat("SoundFX") == 0)
            {
                PlayerPrefs.SetFloat("SoundFX", SliderSoundFX.value);
            }
            if (PlayerPrefs.GetFloat("Music") == 0)
            {
                PlayerPrefs.SetFloat("Music", SliderMusic.value);
            }

            PlayerPrefs.SetInt("FirstGame", 1);
        }
        else
        {
            SliderSensitive.value = PlayerPrefs.GetFloat("Sensitive");
            SliderSoundFX.value = PlayerPrefs.GetFloat("SoundFX");
            SliderMusic.value = PlayerPrefs.GetFloat("Music");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Set only by OnStartGame; from then on a copy of the prefab appears at the origin every
        // 0.2 seconds.
        if(mode == 1)
        {
            spawnTimer += Time.deltaTime;
            if (spawnTimer >= 0.2f)
            {
                Instantiate(PrefabLadon, Vector3.zero, PrefabLadon.transform.rotation);
                spawnTimer = 0;
            }
        }
    }

    IEnumerator launchLevel()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("Prolog");


        while (!async.isDone)
        {
            pRounded = Mathf.RoundToInt(async.progress * 100);
            // Width grows by 12.02 per percent: progress 0.5 rounds to 50, giving a width of 601.
            ImageLoad.rectTransform.sizeDelta = new Vector2(12.02f * pRounded, ImageLoad.rectTransform.sizeDelta.y);
            yield return true;
        }
    }

    /// <summary>
    /// Panel 0 opens settings, panel 1 returns to the menu; any other value hides both panels and,
    /// like 0, reloads the sliders.
    /// </summary>
    public void OnSetting(int panel)
    {
        SettingParent.SetActive(panel == 0);
        MenuObject.SetActive(panel == 1);

        if (panel == 1)
        {
            PlayerPrefs.SetFloat("Sensitive", SliderSensitive.value);
            PlayerPrefs.SetFloat("SoundFX", SliderSoundFX.value);
            PlayerPrefs.SetFloat("Music", SliderMusic.value);
        }
        else
        {
            SliderSensitive.value = PlayerPrefs.GetFloat("Sensitive");
            SliderSoundFX.value = PlayerPrefs.GetFloat("SoundFX");
            SliderMusic.value = PlayerPrefs.GetFloat("Music");
        }
    }

    public void OnStartGame()
    {
        LoadObject.SetActive(true);
        mode = 1;
        // Started by name, so renaming launchLevel stops the load without a compile error.
        StartCoroutine("launchLevel");
    }

    public void OnCredits()
    {

    }
}
