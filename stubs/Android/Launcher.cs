// Stands in for Android's start of the app: it creates the launcher activity and calls its OnCreate.
namespace Android
{
    static class Launcher
    {
        static void Main()
        {
            var activity = new Toy_Blast.Activity1();
            activity.PerformCreate(null);
        }
    }
}
