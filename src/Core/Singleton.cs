using UnityEngine;
using UnityEngine.SceneManagement;

namespace Core
{
    /// <summary>
    /// One live instance per type. A later copy, such as the one a reloaded scene brings, destroys
    /// its own object in Awake.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this as T;
        }

        protected void DontDestroyOnLoad()
        {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Destroys this object as soon as a scene of another name is loaded.
        /// </summary>
        protected void SetExclusiveScene(string sceneName)
        {
            void OnSceneLoaded(Scene scene, LoadSceneMode mode)
            {
                if (this != null && scene.name == sceneName) return;

                SceneManager.sceneLoaded -= OnSceneLoaded;
                if (this != null) Destroy(gameObject);
            }

            SceneManager.sceneLoaded += OnSceneLoaded;
        }
    }
}
