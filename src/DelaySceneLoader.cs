using UnityEngine;

public class DelaySceneLoader : MonoBehaviour
{
    public string sceneName;
    public float delay;
    public GameObject loadingScreen;

    void Start()
    {
        // The loading screen's LoadSceneAsync loads the scene as soon as it is activated.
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
