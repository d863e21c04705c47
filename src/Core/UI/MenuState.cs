using UnityEngine;
using UnityEngine.UI;

namespace Core.UI
{
    /// <summary>
    /// One screen of a menu, shown while it is the state in use.
    /// </summary>
    public class MenuState : MonoBehaviour
    {
        public string key;
        /// <summary>
        /// The state Cancel goes back to; blank for none.
        /// </summary>
        public string returnStateKey;
        public GameObject lastSelected;
        public bool forceFirstSelection;
        public Selectable firstSelectable;

        public void Enable()
        {
            gameObject.SetActive(true);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

        public void Enter()
        {
            Enable();
        }

        public void Exit()
        {
            Disable();
        }
    }
}
