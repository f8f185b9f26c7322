/*
 * Shows a loading screen for the scene named by the loader: enabling it turns on the camera blur,
 * hides every object outside this object's branch of the hierarchy, then starts the asynchronous
 * load and drives the bar's horizontal scale from its progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class LoadSceneAsync : MonoBehaviour
{
    public DelaySceneLoader loader;
    public Image ImageLoad;
    public BlurOptimized cameraBlur;

    void OnEnable()
    {
        if(cameraBlur != null)
            cameraBlur.enabled = true;
        
        DisableAllRecursively(transform);

        StartCoroutine(launchLevel());
    }

    IEnumerator launchLevel()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(loader.GetSceneName());


        while (!async.isDone)
        {
            // The clamp keeps the bar at least a tenth wide, so a progress of 0.05 still shows as
            // 0.1.
            ImageLoad.rectTransform.localScale = new Vector2(Mathf.Clamp(async.progress, 0.1f, 1.0f), ImageLoad.rectTransform.localScale.y);
            yield return true;
        }
    }

    IEnumerator launchLevelFake()
    {
        // Fills the bar over a fixed five seconds instead of load progress; at 2.5 seconds the
        // scale is 0.5.
        float t = Time.time;
        float duration = 5;
        while (Time.time - t <= duration)
        {
            float value = (Time.time - t) / duration;

            ImageLoad.rectTransform.localScale = new Vector2(Mathf.Clamp(value, 0.1f, 1.0f), ImageLoad.rectTransform.localScale.y);
            yield return true;
        }
    }

    /// <summary>
    /// Climbs one parent at a time, hiding every sibling of the branch that leads back to this
    /// object.
    /// </summary>
    void DisableAllRecursively(Transform lastTr)
    {
        Transform curTr = lastTr.parent;

        if (curTr == null)
            return;

        for (int i = 0; i < curTr.childCount; i++)
        {
            Transform tr = curTr.GetChild(i);
            if (tr != lastTr)
            {
                tr.gameObject.SetActive(false);
            }
        }

        // Stops below the scene root, so other root-level objects stay active.
        if(curTr.parent != null)
        {
            DisableAllRecursively(curTr);
        }
    }
}
