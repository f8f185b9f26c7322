/*
 * Opens the given link through Application.OpenURL, for calling from UI events.
 */
using UnityEngine;


public class OpenInternetLink : MonoBehaviour
{
    public void OpenLink(string link)
    {
        Application.OpenURL(link);
    }
}
