// Stand-in for the game's analytics service: each reported event is printed.
namespace com.ralvetro.services.Analytics
{
    public static class AnalyticsService
    {
        public static void Report(string name) => System.Console.WriteLine("Analytics: " + name);
    }
}
