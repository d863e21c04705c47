namespace Core
{
    public class ControllerConfiguration
    {
        public ControllerConfiguration(int playerId, int controllerId)
        {
            PlayerId = playerId;
            ControllerId = controllerId;
        }

        public int PlayerId { get; }
        public int ControllerId { get; }
    }
}
