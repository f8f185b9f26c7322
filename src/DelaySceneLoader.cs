/*
 * Shows the loading screen delay seconds after its first active frame, and hands out the scene to
 * load.
 */
using UnityEngine;

public class DelaySceneLoader : MonoBehaviour
{
    public string sceneName;
    public float delay;
    public GameObject loadingScreen;

    void Start()
    {
        Invoke("ShowLoadingScreen", delay);
    }

    void ShowLoadingScreen()
    {
        loadingScreen.SetActive(true);
    }

    public string GetSceneName()
    {
        return sceneName;
    }
}
