namespace Core.Events
{
    public struct PlayerSpawnedEvent
    {
        public Player player;
    }
}
