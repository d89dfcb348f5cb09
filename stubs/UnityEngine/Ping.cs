// Stand-in for Unity's UnityEngine.Ping (ICMP echo to an address): not the real engine.
using System;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// One echo request, sent in the background by System.Net.NetworkInformation.Ping.
    /// isDone is true once the address has answered. A failed or timed-out request never
    /// becomes done, so the caller's own time limit decides.
    /// </summary>
    public sealed class Ping
    {
        private const int TimeoutMs = 1000;

        private readonly Task<long> reply;

        public Ping(string address)
        {
            reply = Task.Run(() => Send(address));
        }

        /// <summary>
        /// True once the address has answered. The first reads wait (at most 1.5 s) for
        /// the request to finish: the host runs frames faster than real time, and a loopback answer
        /// must not lose a race against game time.
        /// </summary>
        public bool isDone
        {
            get
            {
                reply.Wait(TimeoutMs + 500);
                return reply.IsCompletedSuccessfully && reply.Result >= 0;
            }
        }

        private static async Task<long> Send(string address)
        {
            try
            {
                using (var ping = new System.Net.NetworkInformation.Ping())
                {
                    var answer = await ping.SendPingAsync(address, TimeoutMs).ConfigureAwait(false);
                    return answer.Status == System.Net.NetworkInformation.IPStatus.Success ? answer.RoundtripTime : -1;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
