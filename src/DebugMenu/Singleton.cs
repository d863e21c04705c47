namespace DebugMenu
{
    /// <summary>
    /// Core.Singleton under the debug menu's name.
    /// </summary>
    public class Singleton<T> : Core.Singleton<T> where T : UnityEngine.MonoBehaviour
    {
    }
}
