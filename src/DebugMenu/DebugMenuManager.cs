using System.Linq;
using System.Reflection;
using UnityEngine;

namespace DebugMenu
{
    /// <summary>
    /// Calls the [DebugMethod] methods of the live objects by name.
    /// </summary>
    public class DebugMenuManager : Singleton<DebugMenuManager>
    {
        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad();
        }

        /// <summary>
        /// Calls the method on every live object that has it; returns false when none has.
        /// </summary>
        public bool Invoke(string methodName)
        {
            var calls = FindObjectsOfType<MonoBehaviour>()
                .SelectMany(behaviour => behaviour.GetType().GetMethods()
                    .Where(method => method.Name == methodName && method.IsDefined(typeof(DebugMethodAttribute)))
                    .Select(method => (behaviour, method)))
                .ToArray();

            foreach (var (behaviour, method) in calls)
            {
                Debug.Log($"Debug menu: {behaviour.GetType().Name}.{methodName}");
                method.Invoke(behaviour, null);
            }

            if (calls.Length == 0)
            {
                Debug.Log($"Debug menu: no live object has a debug method \"{methodName}\"");
            }
            return calls.Length > 0;
        }
    }
}
