namespace Core.Events
{
    public struct RoundFinishedEvent
    {
        public int roundsLeft;
        public int[] deathSequence;
    }
}
