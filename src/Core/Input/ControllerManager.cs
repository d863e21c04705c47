using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Input
{
    /// <summary>
    /// Polls the engine's joystick names each frame; an empty name is a free place.
    /// </summary>
    public class ControllerManager : Singleton<ControllerManager>
    {
        private static readonly List<Controller> connectedControllers = new();

        public static IEnumerable<Controller> ConnectedControllers => connectedControllers;

        public event EventHandler<ControllerChangedEventArgs> ControllerChanged;

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad();
        }

        private void Update()
        {
            var names = UnityEngine.Input.GetJoystickNames();

            foreach (var controller in connectedControllers.ToArray())
            {
                if (controller.Id > names.Length || names[controller.Id - 1] != controller.Name)
                {
                    connectedControllers.Remove(controller);
                    ControllerChanged?.Invoke(this, new ControllerChangedEventArgs(controller, false));
                }
            }

            for (var i = 0; i < names.Length; i++)
            {
                if (string.IsNullOrEmpty(names[i]) || connectedControllers.Any(controller => controller.Id == i + 1)) continue;

                var controller = new Controller(i + 1, names[i]);
                connectedControllers.Add(controller);
                ControllerChanged?.Invoke(this, new ControllerChangedEventArgs(controller, true));
            }
        }
    }
}
