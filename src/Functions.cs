using System;

namespace sh
{
    public class Functions
    {
        public static int getARnd(int max)
        {
            Random r = new Random();
            // Yields 0 to max - 1; Next excludes its upper bound.
            return r.Next(0, max);
        }
    }
}
