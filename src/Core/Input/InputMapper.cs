namespace Core.Input
{
    /// <summary>
    /// Reads one input axis or button per controller (1 to 4), named like "LeftHorizontal 1".
    /// </summary>
    public static class InputMapper
    {
        public static float GetAxis(ControllerAxis axis, int controllerId)
        {
            return UnityEngine.Input.GetAxis(GetName(axis, controllerId));
        }

        public static bool GetButton(ControllerButton button, int controllerId)
        {
            return UnityEngine.Input.GetButton(GetName(button, controllerId));
        }

        public static bool GetButtonDown(ControllerButton button, int controllerId)
        {
            return UnityEngine.Input.GetButtonDown(GetName(button, controllerId));
        }

        private static string GetName(object input, int controllerId)
        {
            return $"{input} {controllerId}";
        }
    }
}
