namespace Core.Input
{
    /// <summary>
    /// Up and Down are face buttons.
    /// </summary>
    public enum ControllerButton
    {
        Up,
        Down,
        LeftShoulder,
        RightShoulder
    }
}
