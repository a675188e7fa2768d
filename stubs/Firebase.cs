// Stand-in for the Firebase SDK (not its code): the dependencies are available, the analytics
// flag is kept, nothing is sent.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        public static DependencyStatus CheckDependencies() => DependencyStatus.Available;
        public static Task<DependencyStatus> FixDependenciesAsync() => Task.FromResult(CheckDependencies());
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static bool AnalyticsCollectionEnabled { get; private set; }
        public static void SetAnalyticsCollectionEnabled(bool enabled) => AnalyticsCollectionEnabled = enabled;
    }
}
