// Stands in for the Google Play games service's achievements (Android.Gms.Games): reports each
// unlocked achievement id.
using System;

namespace Android.Gms.Games
{
    public static class Achievements
    {
        public static void Unlock(string id)
        {
            Console.WriteLine("Achievement unlocked: " + id);
        }
    }
}
