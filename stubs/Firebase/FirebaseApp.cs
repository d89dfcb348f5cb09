// Stand-in for the Firebase SDK's Firebase.FirebaseApp and DependencyStatus (dependency check): not the real SDK.
using System.Threading.Tasks;

namespace Firebase
{
    /// <summary>
    /// The outcome of the dependency check. Only Available is ever given.
    /// </summary>
    public enum DependencyStatus
    {
        Available
    }

    /// <summary>
    /// The app object; here only its dependency check, which always finds everything available.
    /// </summary>
    public sealed class FirebaseApp
    {
        /// <summary>
        /// A finished task whose result is Available.
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
