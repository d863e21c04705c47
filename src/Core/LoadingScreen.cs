using System;
using UnityEngine.SceneManagement;

namespace Core
{
    public class LoadingScreen : Singleton<LoadingScreen>
    {
        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad();
        }

        /// <summary>
        /// onLoaded, which may be null, is called once the scene has loaded.
        /// </summary>
        public void LoadScene(string sceneName, Action onLoaded)
        {
            void OnSceneLoaded(Scene scene, LoadSceneMode mode)
            {
                SceneManager.sceneLoaded -= OnSceneLoaded;
                onLoaded?.Invoke();
            }

            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.LoadScene(sceneName);
        }
    }
}
