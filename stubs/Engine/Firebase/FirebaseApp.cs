// Stand-in for the Firebase SDK's FirebaseApp (the SDK is not available here): the dependencies are always there.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public sealed class FirebaseApp : IDisposable
    {
        public static DependencyStatus CheckDependencies()
        {
            return DependencyStatus.Available;
        }

        public static Task FixDependenciesAsync()
        {
            return Task.CompletedTask;
        }

        public void Dispose()
        {
        }
    }
}
