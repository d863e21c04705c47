namespace Core.Events
{
    public struct PlayerSpawningDoneEvent
    {
        public Player[] players;
    }
}
