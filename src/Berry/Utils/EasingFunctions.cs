/*
 * Cubic ease-out: 0 gives 0, 1 gives 1, and 0.5 gives 0.875.
 */
namespace Berry.Utils
{
    public static class EasingFunctions
    {
        public static float easeOutCubic(float t)
        {
            t--;
            return t * t * t + 1;
        }
    }
}
