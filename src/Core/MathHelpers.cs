namespace Core
{
    public static class MathHelpers
    {
        /// <summary>
        /// Linear remap of value from [fromMin, fromMax] to [toMin, toMax], not clamped.
        /// </summary>
        public static float Map(float value, float fromMin, float fromMax, float toMin, float toMax)
        {
            return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
        }
    }
}
