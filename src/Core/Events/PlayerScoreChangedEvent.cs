namespace Core.Events
{
    public struct PlayerScoreChangedEvent
    {
        public int oldScore;
        public int newScore;
        public int playerId;
    }
}
