// Stands in for the Google Play games service's achievements (Android.Gms.Games): records and
// reports each unlocked achievement id.
using System;
using System.Collections.Generic;

namespace Android.Gms.Games
{
    public static class Achievements
    {
        public static readonly List<string> Unlocked = new List<string>();

        public static void Unlock(string id)
        {
            Unlocked.Add(id);
            Console.WriteLine("Achievement unlocked: " + id);
        }
    }
}
