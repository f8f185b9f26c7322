// Stand-in for the Unity engine's UI, scene loading and image effects, as in UnityEngine.cs.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour { public RectTransform rectTransform { get; } = new(); }

    public class Slider : MonoBehaviour { public float value; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { public static AsyncOperation LoadSceneAsync(string sceneName) => new(sceneName); }
}

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : UnityEngine.MonoBehaviour;
}
