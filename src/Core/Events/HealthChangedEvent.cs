namespace Core.Events
{
    public struct HealthChangedEvent
    {
        public Health instance;
        public float maxHealth;
        public float oldValue;
        public float newValue;
    }
}
