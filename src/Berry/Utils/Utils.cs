using MEC;
using System;
using System.Collections.Generic;

namespace Berry.Utils
{
    public static class Utils
    {
        // Ends once the condition holds, checked every delay seconds.
        public static IEnumerator<float> WaitForAction(Func<bool> action, float delay)
        {
            while (!action())
            {
                yield return Timing.WaitForSeconds(delay);
            }
        }
    }
}
