// Stand-in for the Firebase SDK's Firebase.InstanceId.FirebaseInstanceId (instance token): not the real SDK.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.InstanceId
{
    /// <summary>
    /// The app instance's id; its token is made on first use and kept until the host resets.
    /// </summary>
    public sealed class FirebaseInstanceId
    {
        private static readonly FirebaseInstanceId defaultInstance = new FirebaseInstanceId();

        /// <summary>
        /// Host side: the token handed out, null before the first request.
        /// </summary>
        public static string Token { get; private set; }

        public static FirebaseInstanceId DefaultInstance
        {
            get { return defaultInstance; }
        }

#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void SubscribeReset()
        {
            EngineHost.OnReset += () => Token = null;
        }
#pragma warning restore CA2255

        /// <summary>
        /// A finished task holding the token.
        /// </summary>
        public Task<string> GetTokenAsync()
        {
            if (Token == null)
            {
                Token = Guid.NewGuid().ToString("N");
                Debug.Log("FirebaseInstanceId: new token " + Token);
            }
            return Task.FromResult(Token);
        }
    }
}
