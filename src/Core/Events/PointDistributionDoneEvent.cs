namespace Core.Events
{
    public struct PointDistributionDoneEvent
    {
    }
}
