// Stand-in for UnityEngine.SceneManagement (Unity engine): only named in a using, so the namespace holds one empty type.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
