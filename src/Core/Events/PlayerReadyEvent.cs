namespace Core.Events
{
    public struct PlayerReadyEvent
    {
        public bool isReady;
        public int playerId;
        public int controllerId;
    }
}
