/*
 * Checks reachability forever. It pings pingAddress, waits up to pingWait seconds for a reply,
 * records whether one came, then sleeps a random 3 to 7 seconds before the next check.
 */
using System.Collections;
using UnityEngine;

public sealed class ConnectionManager : MonoBehaviour
{
    public string pingAddress = "8.8.8.8";
    public float pingWait = 5f;

    public bool isConnected = false;
    public bool IsConnected => isConnected;

    void Start()
    {
        StartCoroutine(CheckLoop());
    }

    IEnumerator CheckLoop()
    {
        while (true)
        {
            yield return StartCoroutine(CheckConnection());

            float waitTime = Random.Range(3f, 7f);
            yield return new WaitForSeconds(waitTime);
        }
    }

    IEnumerator CheckConnection()
    {
        float startTime = Time.time;
        Ping ping = new Ping(pingAddress);

        while (true)
        {
            float elapsed = Time.time - startTime;

            if (ping.isDone || elapsed >= pingWait)
                break;

            yield return null;
        }

        // A ping that has not finished within pingWait counts as disconnected. While a check is
        // still running, isConnected keeps its previous value.
        isConnected = ping.isDone;
    }
}
