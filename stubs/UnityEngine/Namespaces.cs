// Stand-in for the Unity engine: scene loading and UI text.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.next = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}
