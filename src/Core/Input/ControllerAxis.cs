namespace Core.Input
{
    public enum ControllerAxis
    {
        LeftHorizontal,
        LeftVertical,
        RightHorizontal,
        RightVertical
    }
}
